using UnityEngine;

public class Coin : MonoBehaviour
{
    // Start is called before the first frame update
    private bool enter;

    void Start()
    {
        enter = false;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        // Destruction waits for the next physics step after the trigger.
        if (enter)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        // Pickups are ignored while Player.loading is true, so nothing is collected during a
        // reload.
        if (col.name == "Player" && Player.loading == false && !enter)
        {
            // Counted once, however many of the player's colliders enter before the coin goes.
            enter = true;
            Player.coins += 1;
        }
    }
}
