using UnityEngine;
using UnityEngine.UI;

public class CoinUI : MonoBehaviour
{
    Text OwningCoins;
    string padded;
    // Start is called before the first frame update
    void Start()
    {
        // Requires a Text object at the path "Canvas/Coin".
        OwningCoins = GameObject.Find("Canvas/Coin").GetComponent<Text>();
        padded = Player.coins.ToString();
        // Pads the count to four characters so the label keeps its width: 7 becomes "   7".
        padded = padded.PadLeft(4, ' ');
        OwningCoins.text = "Coins: " + padded;

    }

    // Update is called once per frame
    void Update()
    {
        padded = Player.coins.ToString();
        padded = padded.PadLeft(4, ' ');
        OwningCoins.text = "Coins: " + padded;
    }
}
