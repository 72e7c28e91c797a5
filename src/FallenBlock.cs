using UnityEngine;

public class FallenBlock : MonoBehaviour
{
    public GameObject detectArea;
    private Vector3 originalPosition;
    private float resetTime;
    private float remainTime;
    public static bool killPlayer;
    private int touchGroundTime;

    public static GameObject thePlayer;

    // Start is called before the first frame update
    void Start()
    {
        killPlayer = false;
        // 0.1 s longer than the death pause, so the block returns only after the player has
        // reloaded.
        resetTime = DeadEvent.deadStopTime + 0.1f;
        remainTime = resetTime;

        thePlayer = GameObject.Find("Player");
        originalPosition = transform.position;
        touchGroundTime = 0;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // A block falls only before its second non-player collision. killPlayer is static and
        // shared, so after any death no block starts falling.
        if (PlayerGetIntoArea() && touchGroundTime < 2 && !killPlayer)
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        
        // Every FallenBlock starts counting down when killPlayer is set, and each one finishes its
        // own countdown even after another block has cleared the static flag.
        if(killPlayer || remainTime < resetTime)
        {
            remainTime -= Time.deltaTime;

            if(remainTime < 0)
            {
                killPlayer = false;
                GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                transform.position = originalPosition;
                touchGroundTime = 0;
                remainTime = resetTime;
            }
        }
    }

    private bool PlayerGetIntoArea()
    {
        return detectArea.GetComponent<BoxCollider2D>().IsTouching(thePlayer.GetComponent<BoxCollider2D>());
    }


    virtual public void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.name != "Player")
        {
            // Counts landings on anything but the player. After two, the block no longer reacts to
            // the detect area.
            touchGroundTime += 1;
        }
    }
}
