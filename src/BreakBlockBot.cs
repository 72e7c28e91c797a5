/*
 * Each physics step, checks whether this box touches the player's circle collider or fallEnd's
 * box. Either contact sets touchSth on theBlock's FallenBreakBlock, and only player contact also
 * calls Player.Dead.
 */
using UnityEngine;

public class BreakBlockBot : MonoBehaviour
{
    public static GameObject thePlayer;
    public GameObject fallEnd;
    public GameObject theBlock;
    private FallenBreakBlock blockScript;

    // Start is called before the first frame update
    void Start()
    {
        thePlayer = GameObject.Find("Player");
        blockScript = theBlock.GetComponent<FallenBreakBlock>();
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        // The player test runs first, so touching both at once counts as a player hit.
        if (GetComponent<BoxCollider2D>().IsTouching(thePlayer.GetComponent<CircleCollider2D>()))
        {
            blockScript.touchSth = true;
            Player.Dead();
        }
        else if (GetComponent<BoxCollider2D>().IsTouching(fallEnd.GetComponent<BoxCollider2D>()))
        {
            blockScript.touchSth = true;
        }
    }
}
