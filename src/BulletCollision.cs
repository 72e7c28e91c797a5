/*
 * Overrides DeadCollision's handler. Hitting the player kills it and removes the bullet after
 * DestroyDelay, and any other collision removes it at once.
 */
using UnityEngine;


//地面撞擊後消失

public class BulletCollision : DeadCollision
{
	public float DestroyDelay; //加個延遲，防止不如預期的消失

    void Start()
    {
       
    }

    void FixedUpdate()
    {
       
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name == "Player")
        {
            Player.Dead();
			Destroy(gameObject,DestroyDelay);
        }
        else
            Destroy(gameObject);
    }
}
