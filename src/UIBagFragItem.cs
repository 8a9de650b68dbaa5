/*
 * A row for a CardMaterial that shows its icon, quality-colored name, intro and owned count. Each
 * refresh hides both buttons. The use button comes back only for Chest-type materials and calls
 * the onUse callback stored by SetInfo. DelActive hides the row for reuse, while DelThis destroys
 * it.
 */
using UnityEngine;

public class UIBagFragItem : UIListItemMove
{
    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel labCount;
    public UILabel labInfo;
    public CardMaterial _card;
    public GameObject btnSell;
    public GameObject btnUse;
    private OnBack onUse;
    /// <summary>
    /// {0} is filled with the material's Count.
    /// </summary>
    public string strMaterial = "[ffcc00]拥有数量[-] {0}";

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    public void DelActive()
    {
        base.DelThis();
        gameObject.SetActive(false);
    }

    public void SetInfo(CardMaterial card, OnBack onSell, OnBack onUse)
    {
        _card = card;
        this.onUse = onUse;
        Refresh();
    }

    private void Refresh()
    {
        if (_card == null)
        {
            return;
        }
        cardIcon.Load((ICard)_card);
        cardName.text = CardStyle.ToColorName(_card.GetBorderType(), _card.Name);
        labInfo.text = _card.Intro;
        // Both buttons are hidden first, so a reused row does not keep the previous material's
        // buttons.
        btnUse.SetActive(false);
        btnSell.SetActive(false);
        Debug.LogWarning("_card 数量：" + _card.Count);
        labCount.text = string.Format(strMaterial, _card.Count);
        if (_card.Type == RewardType.Chest)
        {
            btnUse.SetActive(true);
            UIEventListener.Get(btnUse).onClick = go =>
            {
                // A null onUse makes the button do nothing.
                if (onUse != null)
                {
                    onUse();
                }
            };
        }
    }
}
