/*
 * Selectable row in SelectHireUI's hire list. SetInfo fills the row from one HireItem and checks
 * it when its card ID matches the current hire. A click toggles the check, unless a hire was
 * already made today or another row already uses up the limit, and then runs the list's callback.
 */
using UnityEngine;

public class SelectHireItemCog : UIListItemMove
{
    public UICardICO cardIcon;
    public UIJobICO cardJob;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardPower;
    public UILabel HirePrice;
    public UISelectItem checkBox;
    public UISprite bg;

    public SelectHireUI mainui;

    HireItem _hireItem;
    OnBack _onBack;

    public HireItem item
    {
        get { return _hireItem; }
    }

    /// <summary>
    /// 选择
    /// </summary>
    void OnClick()
    {
        if (BabelDataManager.HasHire())
        {
            UIAlter.ShowInfo("每天只能招募一次");
            return;
        }
        // Blocks checking another row once the list limit is reached, but still lets this row be
        // unchecked.
        if (mainui.IsMaxSelect && !selected)
        {
            UIAlter.ShowInfo("每次只能招募一个神将");
            return;
        }
        checkBox.SetSelected(!selected);
        if (_onBack != null)
            _onBack();
    }

    public void SetInfo(HireItem item, HireItem hireitem, OnBack onBack)
    {
        _hireItem = item;
        // A null current hire means unchecked; rows match by card ID, not by reference.
        checkBox.SetSelected(hireitem == null ? false : _hireItem.Card.ID == hireitem.Card.ID);
        _onBack = onBack;
        Refresh();
    }

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    void Refresh()
    {
        cardIcon.Load(_hireItem.Card);
        cardJob.Load(_hireItem.Card);
        cardName.text = _hireItem.Card.ToColorName();
        cardLv.text = _hireItem.Card.Level.ToString();
        HirePrice.text = "[FFCC00]银两[-] [EEEEEE]" + _hireItem.Price.ToString() + "[-]";
        cardPower.text = "[FFCC00]战力[-] [EEEEEE]" + _hireItem.Card.Force.ToString() + "[-]";
    }

    public bool selected
    {
        get { return checkBox.selected; }
    }

    public void SetLockShow(bool s)
    {
        // Grey marks rows that cannot be picked; SelectHireUI decides which rows are grey.
        bg.color = s ? Color.grey : Color.white;
    }
}
