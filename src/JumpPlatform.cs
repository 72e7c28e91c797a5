using UnityEngine;

public class JumpPlatform : MonoBehaviour
{
    public float Force;
    public Vector2 Force_direction;
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void FixedUpdate()
    {
       
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name == "Player")
        {
            // Landing on the pad keeps a double jump available, unless Z was held.
            Player.doubleJumping = false;
            if (Input.GetKey(KeyCode.Z))
            {
                // Holding Z gives full force but uses the double jump. Otherwise the bounce is
                // 60%: Force 10 gives a speed of 6 along Force_direction.
                col.rigidbody.velocity = Force_direction * Force;
                Player.doubleJumping = true;
            }
            else
                col.rigidbody.velocity = Force_direction * Force * 0.6f;   
        }
    }
}
