/*
 * One row of a hire list: SetInfo stores a HireItem, fills the icon, job, name, level, price and
 * power labels from its card, and unchecks the box. DelThis also destroys the row's GameObject.
 */
using UnityEngine;

public class HireItemCog : UIListItemMove
{
    public UICardICO cardIcon;
    public UIJobICO cardJob;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardPower;
    public UILabel HirePrice;
    public UIToggle checkBox;

    HireItem _hireItem;

    void OnClick()
    {
        if (checkBox.value)
            return;
    }

    public void SetInfo(HireItem item)
    {
        _hireItem = item;
        Refresh();
    }

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    void Refresh()
    {
        // Every label reads through _hireItem.Card, so SetInfo needs a non-null item.
        cardIcon.Load(_hireItem.Card);
        cardJob.Load(_hireItem.Card);
        cardName.text = _hireItem.Card.ToColorName();
        cardLv.text = _hireItem.Card.Level.ToString();
        HirePrice.text = "[FFCC00]银两[-] [EEEEEE]" + _hireItem.Price.ToString() + "[-]";
        cardPower.text = "[FFCC00]战力[-] [EEEEEE]" + _hireItem.Card.Force.ToString() + "[-]";
        checkBox.value = false;
    }
}
