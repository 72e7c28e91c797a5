/*
 * Sets the Animator's speed parameter to -5 while A is held, 5 while D is held, and 0 otherwise; A
 * wins when both are held. It does not move the object.
 */
using UnityEngine;

public class sprite : MonoBehaviour {
    public float speed;
    private Animator anim;
    // Use this for initialization
    void Start () {
        anim = gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {

            if (Input.GetKey(KeyCode.A))
            {
                speed = -5f;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                speed = 5f;
            }
            else
            {
                speed = 0f;
            }

        anim.SetFloat("speed", speed);
    }
}
