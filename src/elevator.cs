/*
 * Moves this platform between the positions of from and to, only while touch or reset is set. The
 * player landing on it sets touch. Entering the trigger named to clears touch and, 2 seconds
 * later, aims back at start with reset set. Entering the trigger named from clears both flags and,
 * 1.5 seconds later, aims at end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class elevator : MonoBehaviour
{
    [SerializeField]
    private GameObject from;
    [SerializeField]
    private GameObject to;

    // Start is called before the first frame update
    private Vector3 start, end;
    public bool touch;
    public bool reset;
    private Vector3 target;
    /// <summary>
    /// v is SmoothDamp's running velocity and must persist between calls.
    /// </summary>
    private Vector3 v = Vector3.zero;
    void Start()
    {
        touch = false;
        reset = false;
        start = from.transform.position;
        end = to.transform.position;
        transform.position = start;
        target = start;
    }
    IEnumerator Timer()
    {
        //等兩秒
        yield return new WaitForSeconds(2);
        target = start;
        reset = true;
    }
    IEnumerator Timer2()
    {
        yield return new WaitForSeconds(1.5f);
        target = end;
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        if (touch || reset)
            transform.position = Vector3.SmoothDamp(transform.position, target, ref v, 0.4f);
    }
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name == "Player")
        {
            touch = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "to")
        {
            touch = false;
            StartCoroutine("Timer");
        }
        if (col.name == "from")
        {
            touch = false;
            reset = false;
            StartCoroutine("Timer2");
        }
    }
}
