/*
 * Turns this object to face the player while the player is within 50 units. It also fires the
 * bullet prefab at the player while within AttackRange, at most once per FireRate seconds. aim()
 * stores the direction in dir, and shoot() reuses it for the bullet's velocity.
 */
using UnityEngine;

public class Aim : MonoBehaviour
{
    public GameObject Player;
    private Transform tar;

    [Header("發射間隔時間")]
    public float FireRate = 0.5f;

    public GameObject bullet;
    public float BulletSpeed;
    public float AttackRange;

    private Rigidbody2D bulletRb;
    private Vector3 dir;
    private float angle;
    private float nextFire;

    void Start()
    {
        tar = this.Player.GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        if (Vector2.Distance(tar.position, this.transform.position) < 50)
        { 
            aim();
        }
        
        if (Vector2.Distance(tar.position, this.transform.position) < AttackRange)
        {
            shoot();
        }
    }

    private void aim()
    {
        dir = tar.position - this.transform.position;
        angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // Atan2 gives dir's angle from the +x axis. Subtracting 90 points the object's up axis at
        // the target, so a target straight above gives rotation 0.
        this.transform.rotation = Quaternion.AngleAxis(angle - 90, Vector3.forward);
    }

    private void shoot()
    {
        if (Time.time > nextFire)
        {
            // nextFire starts at 0, so the first shot is immediate. A shot at time 3.2 with
            // FireRate 0.5 blocks the next until after 3.7.
            nextFire = Time.time + FireRate;
            GameObject clone_bullet = Instantiate(bullet, transform.position, transform.rotation);
            // Normalizing makes bullet speed equal BulletSpeed whatever the distance.
            Vector2 dirNorm = new Vector2(dir.x, dir.y).normalized;
            bulletRb = clone_bullet.GetComponent<Rigidbody2D>();
            bulletRb.velocity = BulletSpeed * dirNorm;
        }
    }
}
