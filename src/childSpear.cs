/*
 * Makes a child object follow its parent's velocity each physics step. After the parent's Spear
 * sets reset, it snaps the child back to its start position after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class childSpear : MonoBehaviour
{
    private Rigidbody2D rb2d;
    GameObject parent;
    Spear sp;
    private float speed;
    Vector3 origin_position;

    // Use this for initialization
    void Start()
    {

        rb2d = GetComponent<Rigidbody2D>();
        parent = gameObject.transform.parent.gameObject;

        origin_position = transform.position;

        sp = parent.GetComponent<Spear>();
    }

    IEnumerator Timer2()
    {
        yield return new WaitForSeconds(1);
        transform.position = origin_position;

    }

    void FixedUpdate()
    {
        // While reset stays true, a new timer starts on every physics step, so several can be
        // running at once.
        if (sp.reset)
        {
            StartCoroutine("Timer2");
        }
        // Copies the parent's velocity so the child moves with it.
        rb2d.velocity = parent.GetComponent<Rigidbody2D>().velocity;
    }
}
