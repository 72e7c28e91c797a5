/*
 * Destroys this object DelayTime seconds after a collider named Player hits it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BrokenEvent : MonoBehaviour
{
	private float timer_f;
	private float timer_i;
    private bool enter;

    public float DelayTime;


    private void FixedUpdate()
    {
        if (enter)
        {
            StartCoroutine("broken_Timer");
        }
    }

    IEnumerator broken_Timer()
    {
        // Clearing enter before waiting means FixedUpdate starts one coroutine per collision, not
        // one every step.
        enter = false;
        yield return new WaitForSeconds(DelayTime);
        Destroy(gameObject);
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
		if(col.collider.name == "Player")
        {
            enter = true;
			timer_f = Time.time;
			timer_i = Mathf.FloorToInt(timer_f);
        }
    }
}
