/*
 * One pooled row in the equipment list. Refresh clears the click handler, fills the icon, name,
 * use level and both effect lines, and then branches on isidle. Equipped items hide the checkbox,
 * show the equipped marker and name the wearer when HeroCard is not null. Idle items get a toggle
 * handler that refuses main-character equipment below level 25.
 */
using UnityEngine;

public class UIBagEquipItem : UIListItemMove
{
    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardProperty1;
    public UILabel cardProperty2;
    public UILabel isEquipText;
    public GameObject sltCK;
    public GameObject unSltCK;
    public EquipCardSelect _card;
    public UILabel labEquipLv;
    public UISelectItem checkBox;
    public GameObject beEquip;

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

    public void SetInfo(EquipCardSelect card)
    {
        _card = card;
        Refresh();
    }

    private void Refresh()
    {
        if (_card == null)
        {
            return;
        }
        // The handler is cleared first because the row is reused and may hold the previous item's
        // handler.
        UIEventListener.Get(checkBox.gameObject).onClick = null;
        cardIcon.Load((ICard)_card.card);
        cardName.text = _card.card.ToNameString();
        cardLv.text = "[FFCC00]使用等级  [-][EEEEEE]" + _card.card.EquipLv + "[-]";
        cardProperty1.text = _card.card.firstEffectString;
        cardProperty2.text = _card.card.secondEffectString;
        // Both labels are cleared on each refresh, so a reused row never shows the previous
        // wearer.
        isEquipText.text = string.Empty;
        labEquipLv.text = string.Empty;
        beEquip.SetActive(false);
        if (!_card.card.isidle)
        {
            hideCK(true);
            beEquip.SetActive(true);
            RoleCard hero = _card.card.HeroCard;
            if (hero != null)
            {
                isEquipText.text = hero.ToNameString() + " 已装备";
            }
        }
        else
        {
            hideCK(false);
            UIEventListener.Get(checkBox.gameObject).onClick = go =>
            {
                // Below level 25, main-character equipment cannot be selected. This matches
                // FastSellList's level-above-24 rule.
                if (_card.card.IsMainCardUse && Global.GetInstance().user.lv < 25)
                {
                    UIAlter.ShowInfo("通天塔功能开放后才能出售主角装备");
                    return;
                }
                _card.selected = !_card.selected;
                checkBox.SetSelected(_card.selected);
            };
            // Restores the wrapper's selection so it survives paging and re-sorting.
            checkBox.SetSelected(_card.selected);
        }
    }

    private void hideCK(bool hide)
    {
        if (hide)
        {
            sltCK.SetActive(false);
            unSltCK.SetActive(false);
            checkBox.SetSelected(false);
        }
        else
        {
            sltCK.SetActive(true);
            unSltCK.SetActive(true);
        }
    }
}
