using UnityEngine;


public class DeadCollision : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void FixedUpdate()
    {
       
    }

    /// <summary>
    /// Virtual, so subclasses such as BulletCollision can replace what happens on a hit.
    /// </summary>
    virtual public void OnCollisionEnter2D(Collision2D col) //標記為虛擬
    {
        if (col.collider.name == "Player")
        {
            Player.Dead();
        }
    }
}
