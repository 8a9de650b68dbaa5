/*
 * Shows the refunded upgrade silver, then opens the message with onBack as its callback.
 */
using UnityEngine;

public class CardETips : UIMessage
{

    public UILabel moneyText;

    public void LoadEvolution(int money, OnBack onBack)
    {
        moneyText.text = "[4D2D09]返还强化银两 [-][FF0000]" + money + "[-]";

        Load(string.Empty, onBack, true);
    }
}
