/*
 * Draws a beam toward Target's direction, taken once in Start, for FireExistTime seconds and then
 * hides it for StopTime seconds, repeating. The beam shows while nextStop is earlier than
 * nextFire, and whichever deadline passes is pushed one full cycle ahead.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    [Header("First time to fire")]
    public float nextFire;
     
    public float FireExistTime = 1.5f;
    public float StopTime = 1f;
    public float LaserScale = 0.65f;
    private LineRenderer line;
    private float nextStop;
    private Vector3 ray_direction;

    public Transform Target;

    // Start is called before the first frame update
    void Start()
    {
        line = this.gameObject.GetComponent<LineRenderer>();
        line.enabled = true;
        nextStop = nextFire + FireExistTime;
        ray_direction = Target.position - transform.position;
    }

    private void FixedUpdate()
    {
        FireLaser();
    }

    private void FireLaser()
    {
        if (Time.time > nextStop)
        {
            nextStop = Time.time + FireExistTime + StopTime;
            line.enabled = false;
        }
        else if (Time.time > nextFire)
        {
            nextFire = Time.time + FireExistTime + StopTime;
        }

        if (nextStop < nextFire)
        {
            line.enabled = true;
            Ray2D ray = new Ray2D(transform.position, ray_direction);
            // The width shrinks to zero as the on phase ends. With the defaults, just after
            // turning on, nextStop−t is 1.5 and nextFire−t is 2.5, so w is 1.5·0.65/2.5·2.2 ≈
            // 0.86.
            float w = ((nextStop - Time.time) * LaserScale) / (nextFire - Time.time) * 2.2f;
            line.startWidth = w;
            line.endWidth = w;
            line.startColor = Color.red;
            line.endColor = Color.black;
            RaycastHit2D hitInfo;
            int layerMask = LayerMask.GetMask("noRay");
            line.SetPosition(0, ray.origin);
            // ~layerMask hits every layer except noRay, out to 100 units. A collider named Player
            // at the first hit is killed.
            hitInfo = Physics2D.Raycast(transform.position, ray_direction, 100f, ~layerMask);
            if (hitInfo.collider != null)
            {
                line.SetPosition(1, hitInfo.point);
                if (hitInfo.collider.name == "Player")
                {
                    Player.Dead();
                }
            }
            else
            {
                line.SetPosition(1, ray.GetPoint(100));
            }
        }
    }
}
