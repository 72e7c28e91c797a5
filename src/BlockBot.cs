using UnityEngine;

public class BlockBot : MonoBehaviour
{
    // Start is called before the first frame update
    public static GameObject thePlayer;

    void Start()
    {
        // The object must be named exactly "Player", or thePlayer stays null and FixedUpdate
        // fails.
        thePlayer = GameObject.Find("Player");
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Touching the player both kills them and sets the shared flag that makes every
        // FallenBlock return to its start position after the death pause.
        if (GetComponent<BoxCollider2D>().IsTouching(thePlayer.GetComponent<CircleCollider2D>()))
        {
            Player.Dead();
            FallenBlock.killPlayer = true;
        }
    }
}
