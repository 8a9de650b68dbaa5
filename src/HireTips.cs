/*
 * Confirmation box that shows the hire cost, then loads with empty text and onBack.
 */
using UnityEngine;

public class HireTips : UIMessage
{
    public UILabel moneyText;

    public void LoadHireTips(int money, OnBack onBack)
    {
        moneyText.text = money.ToString();
        Load(string.Empty, onBack, true);
    }
}
