using UnityEngine;

public class FallenBreakBlock : MonoBehaviour
{
    public GameObject detectArea;
    public bool touchSth;

    public static GameObject thePlayer;
    // Start is called before the first frame update
    void Start()
    {
        touchSth = false;
        thePlayer = GameObject.Find("Player");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // There is no limit here. Respawn and BreakBlockBot decide when the block disappears.
        if (PlayerGetIntoArea()) 
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }

    private bool PlayerGetIntoArea()
    {
        // Requires the player to have a BoxCollider2D.
        return detectArea.GetComponent<BoxCollider2D>().IsTouching(thePlayer.GetComponent<BoxCollider2D>());
    }
}
