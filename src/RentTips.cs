/*
 * Confirmation box for renting a card out; it shows the given time text and price, then loads with
 * onBack.
 */
using UnityEngine;

public class RentTips : UIMessage
{
    public UILabel timeText;
    public UILabel moneyText;

    public void LoadRent(string time, int money, OnBack onBack)
    {
        this.timeText.text = time;
        this.moneyText.text = money.ToString();
        Load(string.Empty, onBack, true);
    }

}
