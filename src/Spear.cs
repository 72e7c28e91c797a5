/*
 * Moves a body at a set velocity, reversing it and pausing whenever it enters a trigger. When the
 * player dies, it returns to its start after 1.5 seconds and waits DeadEvent.deadStopTime before
 * moving again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Spear : MonoBehaviour
{
    [SerializeField]
    public Vector2 speed;
    public float startTime;

    [SerializeField]
    public float stopTime = 1;

    private float nextTime;
    private Rigidbody2D rb2d;

    Vector3 origin_position;
    Vector2 origin_speed;
    public bool reset;

    // Use this for initialization
    void Start()
    {
        origin_position = transform.position;
        origin_speed = speed;
        // The first move waits startTime plus stopTime after Start.
        nextTime = startTime + Time.time + stopTime;

        rb2d = GetComponent<Rigidbody2D>();
    }

    IEnumerator Timer2()
    {
        yield return new WaitForSeconds(1.5f);
        transform.position = origin_position;
        speed = origin_speed;
        reset = false;
    }

    void FixedUpdate()
    {
        if (Time.time > nextTime)
        {
            rb2d.velocity = speed;
          
        }
        // The reset flag starts the coroutine once per death. Timer2 clears it, so it starts again
        // if DeadStop is still true.
        if (Player.DeadStop&&!reset)
        {
            reset = true;
            StartCoroutine("Timer2");
            nextTime=Time.time+DeadEvent.deadStopTime;
        }
    }
    void OnTriggerEnter2D(Collider2D col)
    {
        // Flips the direction and stops the body. It moves again the other way after stopTime. For
        // example, (2, 0) becomes (-2, 0).
        speed *= -1;
        rb2d.velocity = Vector2.zero;

        nextTime = Time.time + stopTime;
    }
}
