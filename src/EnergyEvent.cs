/*
 * An energy pickup. On the physics step after the player enters it outside loading, it refills
 * energy, clears double jumping, marks its DeadEvent.EnergyPackState slot as taken and destroys
 * itself.
 */
using UnityEngine;

public class EnergyEvent : MonoBehaviour
{
    public Vector3 origin_position;
    public int idx;
    public bool enter;

    void Start()
    {
        origin_position = transform.position;
        // The sibling index under EnergyPacks is this pack's slot in DeadEvent's arrays.
        idx = transform.GetSiblingIndex();
    }
    
    void FixedUpdate()
    {
        if (enter)
        {
            CharacterEnergy.EnergyRecharge();
            Player.doubleJumping = false;
            DeadEvent.EnergyPackState[idx] = false;
            enter = false;
            Destroy(this.gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name == "Player" && Player.loading == false)
        {
            enter = true;
        }
    }
}
