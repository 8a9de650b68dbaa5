/*
 * Shows one email attachment: its icon, its name coloured by the card's border type, its count,
 * and a received marker.
 */
using System;
using UnityEngine;

public class UIEmailAttach : UIBase
{
    public UICardICO cardIcon;
    public UILabel attachName;
    public UILabel labNumber;
    public GameObject tipReceive;
    public BagItem card;

    public void DelThis()
    {
        UnityEngine.Object.Destroy(base.gameObject);
        return;
    }

    private void Refresh()
    {
        // A null item leaves whatever was shown before.
        if (this.card != null)
        {
            this.cardIcon.Load(this.card.CardData);
            this.attachName.text = CardStyle.ToColorName(this.card.CardData.GetBorderType(), this.card.Name);
            this.labNumber.text = this.card.Count.ToString();
        }
        return;
    }

    public void SetInfo(BagItem card, bool isReceive)
    {
        // The received marker is set even when card is null.
        this.tipReceive.SetActive(isReceive);
        this.card = card;
        this.Refresh();
        return;
    }
}
