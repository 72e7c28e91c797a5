using UnityEngine;

public class DoorSwitch : MonoBehaviour
{
    public GameObject theDoor;
    private BoxCollider2D doorCollider;
    public static GameObject thePlayer;
    // Start is called before the first frame update
    void Start()
    {
        doorCollider = theDoor.GetComponent<BoxCollider2D>();
        thePlayer = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (PlayerIsOnSwitch() && Input.GetKeyDown(KeyCode.UpArrow))
        {
            // Disabling only the collider lets the player pass while the door stays visible.
            doorCollider.enabled = false;
        }
    }

    private bool PlayerIsOnSwitch()
    {
        // The switch checks the player's BoxCollider2D, not the CircleCollider2D that the hazards
        // use.
        return GetComponent<BoxCollider2D>().IsTouching(thePlayer.GetComponent<BoxCollider2D>());
    }
}
