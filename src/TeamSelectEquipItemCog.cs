/*
 * One row in the equipment selection list. It wraps an EquipCardSelect and shows the item's name,
 * use level, two effect lines and who wears it. Clicks are forwarded to
 * TeamSelectEquipUI.OnClickEquip with the opposite of the current selection, so the list decides
 * whether to equip or remove.
 */
using UnityEngine;

public class TeamSelectEquipItemCog : UIListItemMove
{
    public UICardICO cardIcon;//卡片图标
    public UILabel cardName;//卡片名称
    public UILabel cardLv;//卡片等级
    public UILabel cardProperty1;//卡片上的属性
    public UILabel cardProperty2;//卡片下属属性
    public UISelectItem checkBox;//单选
    public TeamSelectEquipUI mainui;
    public UILabel isEquipText;
    //已装备背景
    public GameObject usedShow;

    private EquipCardSelect _card;
    private bool _selected = false;

    public EquipCard card
    {
        get { return _card.card; }
    }

    public bool selected
    {
        get { return _selected; }
        // Writes the wrapper and the check box but, unlike the card rows, does not notify the
        // list.
        set { _selected = value; _card.selected = _selected; checkBox.SetSelected(_selected); }
    }

    public override void DelThis()
    {
        base.DelThis();
        Object.Destroy(gameObject);
    }

    public void SetInfo(EquipCardSelect card)
    {
        _card = card;
        Refresh();
    }

    void OnClick()
    {
        mainui.OnClickEquip(this, !selected);
    }

    private void Refresh()
    {
        if (_card == null)
            return;

        cardIcon.Load(_card.card);
        cardName.text = _card.card.ToNameString();
        cardLv.text = "[FFCC00]使用等级  [-][EEEEEE]" + _card.card.EquipLv + "[-]";
        cardProperty1.text = _card.card.firstEffectString;
        cardProperty2.text = _card.card.secondEffectString;

        selected = _card.selected;

        // A worn item shows the used background, and the wearer's name is written only when
        // HeroCard is found; an idle item clears both.
        if (!card.isidle)
        {
            RoleCard tempcard = card.HeroCard;
            if (tempcard != null)
            {
                isEquipText.text = tempcard.ToNameString(); ;
            }
            usedShow.SetActive(true);
        }
        else
        {
            isEquipText.text = string.Empty;
            usedShow.SetActive(false);
        }
    }
}
