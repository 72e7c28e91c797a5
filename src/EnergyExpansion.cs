/*
 * A pickup that raises CharacterEnergy.MaxEnergy by one on the physics step after the player
 * enters it. It then refills energy to the new maximum and destroys itself.
 */
using UnityEngine;

public class EnergyExpansion : MonoBehaviour
{
    private bool enter;
    void Start()
    {
        enter = false;
    }

    void FixedUpdate()
    {
        if (enter)
        {
            CharacterEnergy.MaxEnergy += 1;
            CharacterEnergy.EnergyRecharge();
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
