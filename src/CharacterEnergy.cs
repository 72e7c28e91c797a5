/*
 * Keeps the player's energy in static fields that other scripts change through EnergyDecrease and
 * EnergyRecharge and read through EnergyLeft. Each frame it redraws a slider and a text from those
 * fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterEnergy : MonoBehaviour
{
    public static int MaxEnergy;
    private static int CurrentEnergy;
    private static int resetValue;

    public Slider EnergyBar;
    public Text Percentage;

    // Start is called before the first frame update
    void Start()
    {
        //restrict energy
        MaxEnergy = 2;
        CurrentEnergy = MaxEnergy;
        resetValue = CurrentEnergy;

        EnergyBar.value = CalculateEnergy();
        Percentage.text = "" + MaxEnergy;
    }

    // Update is called once per frame
    void Update()
    {
        EnergyBar.value = CalculateEnergy();
        Percentage.text = textupdate();
    }

    public static void EnergyDecrease(int cost)
    {
        // Nothing clamps the result here, so callers check EnergyLeft before spending.
        CurrentEnergy -= cost;
        return;
    }

    public static void EnergyRecharge()
    {
        CurrentEnergy = MaxEnergy;
        return;
    }

    private float CalculateEnergy()
    {
        // The float cast avoids integer division, so CurrentEnergy 1 with MaxEnergy 2 gives a bar
        // value of 0.5.
        return (float)CurrentEnergy / MaxEnergy;
    }

    public static int EnergyLeft()
    {
        return CurrentEnergy;
    }

    private string textupdate()
    {
        return "" + CurrentEnergy;
    }
}
