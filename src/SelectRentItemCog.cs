/*
 * Row for picking a card to rent out in UIRentHire. It wraps a RoleCardSelect, shows the job,
 * icon, name, level and power, and on click toggles the wrapper's selected flag, then has the main
 * UI rebuild its selection list.
 */
using UnityEngine;

public class SelectRentItemCog : UIListItemMove
{
    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardPower;
    public GameObject rentingShow;
    public UISelectItem checkBox;
    public UIRentHire mainui;
    public UIJobICO jobico;

    RoleCardSelect _card;

    public RoleCard card
    {
        get { return _card.card; }
    }
    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    public void SetInfo(RoleCardSelect card)
    {
        _card = card;
        Refresh();
    }
    /// <summary>
    /// 选择
    /// </summary>
    void OnClick()
    {
        // The main card cannot be picked. Clicks on renting rows are ignored, and so are new picks
        // past the main UI's limit; unpicking is always allowed.
        if (card.isMainCard)
        {
            UIAlter.ShowInfo("主角无法出租");
            return;
        }
        if (IsRenting)
            return;
        if (!_card.selected && mainui.IsMaxSelect)
            return;
        _card.selected = !_card.selected;
        checkBox.SetSelected(_card.selected);
        mainui.RefreshSelectList();
    }

    void Refresh()
    {
        if (_card == null)
            return;
        jobico.Load(card);
        // The main card shows the user's icon instead of the card's.
        if (card.isMainCard)
            cardIcon.Load(Global.GetInstance().user);
        else
            cardIcon.Load(card);
        cardName.text = card.ToColorName();
        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.card.Level + "[-]";
        cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + _card.card.Force + "[-]";
        checkBox.SetSelected(_card.selected);
        // IsRenting reads this marker's active state, which Refresh always turns off.
        rentingShow.SetActive(false);
    }

    public bool IsRenting
    {
        get { return rentingShow.activeSelf; }
    }
    public bool selected
    {
        get { return _card.selected; }
    }
}
