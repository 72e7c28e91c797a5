/*
 * Stays still until Drop is called. On the next physics step it adds a Rigidbody2D moving at
 * DropSpeed, then freezes as Static on its first collision with anything but the player.
 */
using UnityEngine;

public class ItemDrop : MonoBehaviour
{
    public Vector2 DropSpeed;
    Rigidbody2D rb2d;
    bool IsDrop;
    bool Trigger;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (Trigger == true && IsDrop == false)
        {
            Trigger = false;
            // IsDrop is never cleared, so repeated Drop calls add the body only once.
            IsDrop = true;
            rb2d = this.gameObject.AddComponent<Rigidbody2D>();
            rb2d.velocity = DropSpeed;
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Before the drop rb2d is null, so earlier collisions are ignored.
        if (col.collider.name != "Player" && rb2d != null)
        {
            rb2d.bodyType = RigidbodyType2D.Static;
        }
    }

    public void Drop()
    {
        Trigger = true;
    }
}
