/*
 * Row for one chip stack in UIChip. SetInfo stores the chip and the universal chip count, and
 * Refresh shows the icon, the name, the merge progress and the usable universal chips, and wires
 * the merge button to the given callback.
 */
using UnityEngine;

public class UIChipItem : UIListItemMove {
    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel labCount;
    public UILabel labInfo;
    public CardMaterial _card;

    public GameObject btnMixture;

    public string strMixEq = "[ffcc00]碎片合成[-] {0}/{1}";
    public string strMixCard = "[ffcc00]魂魄合成[-] {0}/{1}";
    public string strMaterCard = "[cce198]可使用灵魂之晶 {0}[-]";
    public string strMaterEq = "[cce198]可使用天外陨铁 {0}[-]";

    int _univChipCount = 0;

    OnBack onSell;
    OnBack onMixture;
    OnBack onUse;
    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    /// <summary>
    /// Hides the row so the list can reuse it, instead of destroying it.
    /// </summary>
    public void DelActive()
    {
        base.DelThis();
        gameObject.SetActive(false);
    }

    public void SetInfo(CardMaterial card, int univChipCount, OnBack onMixture)
    {
        _card = card;
        _univChipCount = univChipCount;

        this.onMixture = onMixture;

        Refresh();
    }

    private void Refresh()
    {
        if (_card == null) return;
        cardIcon.Load(_card);
        cardName.text = CardStyle.ToColorName(_card.GetBorderType(), _card.Name);
        // The merge button is shown only when CanSynthe allows it with the given universal chip
        // count.
        btnMixture.SetActive(_card.CanSynthe(_univChipCount));
        UIEventListener.Get(btnMixture).onClick = (GameObject go) =>
        {
            if (onMixture != null) onMixture();
        };

        // Only card chips and equipment chips set the two text labels; other types leave them as
        // they were.
        if (_card.Type == RewardType.CardChip)
        {
            labInfo.text = string.Format(strMaterCard, _card.ChipMaxCount);
            // Shows owned against needed, with the owned number coloured by CardStyle.ToUserColor
            // from both values.
            labCount.text = string.Format(strMixCard, CardStyle.ToUserColor(_card.Count, _card.NeedNum), _card.NeedNum);
        }
        else if (_card.Type == RewardType.EquipChip)
        {
            labInfo.text = string.Format(strMaterEq, _card.ChipMaxCount);
            labCount.text = string.Format(strMixEq, CardStyle.ToUserColor(_card.Count, _card.NeedNum), _card.NeedNum);
        }
    }
}
