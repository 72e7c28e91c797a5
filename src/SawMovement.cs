/*
 * Moves a Rigidbody2D back and forth by pushing it each physics step toward a midpoint set at
 * Init. The midpoint is length units from the start position in force_direction. The protected
 * setters and Recovery let other scripts configure it and put it back at its start.
 */
using UnityEngine;

public class SawMovement : MonoBehaviour {

    public float length;
    public Vector2 Force;
    [Header("右：1,左：-1")]
    public int force_direction;
    Rigidbody2D myRigidbody;
    Vector3 start, mid;
    [HideInInspector]
    public Vector3 origin_position;
    public int origin_direction;

    // Use this for initialization
    void Start () {
        SetLength(length);
        SetDirection(force_direction);
        SetForce(Force);
        Init();
	}
	
    void FixedUpdate() {
        Move();
	}

    protected void SetLength(float len)
    {
        length = len;
    }

    protected void SetDirection(int dir)
    {
        force_direction = dir;
    }

    protected void SetForce(Vector2 force)
    {
        Force = force;
    }

    protected void Init()
    {
        myRigidbody = GetComponent<Rigidbody2D>();
        start = transform.position;
        // For example, start x 0, length 3 and direction 1 give a midpoint at x 3.
        mid = new Vector3(start.x + length * force_direction, start.y, start.z);
        origin_position = transform.position;
        origin_direction = force_direction;
    }

    /// <summary>
    /// Restores the position and direction stored by Init. Velocity is left as it is.
    /// </summary>
    protected void Recovery()
    {
        transform.position = origin_position;
        force_direction = origin_direction;
    }

    protected void Move()
    {
        // Left of the midpoint pushes right; otherwise it pushes left. The body overshoots and
        // swings around the midpoint, so the stored direction is overwritten every step.
        if(transform.position.x < mid.x)
        {
            force_direction = 1;
        }
        else
        {
            force_direction = -1;
        }
        myRigidbody.AddForce(force_direction * Force);
    }
}
