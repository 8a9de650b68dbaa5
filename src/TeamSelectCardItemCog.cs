/*
 * One row in the card selection list. It wraps a RoleCardSelect whose selected flag is the state
 * TeamSelectCardUI reads. Setting selected writes the flag to the wrapper, updates the check box
 * and makes the list recount, so every change is reported upward. OnClick checks the selection
 * rules before toggling.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamSelectCardItemCog : UIListItemMove
{
    public UICardICO cardIcon;//卡片图标
    public UILabel cardName;//卡片名称
    public UILabel cardLv;//卡片等级
    public UILabel cardPower;//卡片战力
    public UISelectItem checkBox;//选中
    public GameObject checkShow;//被选中状态下的字段
    public TeamSelectCardUI mainui;

    public UIJobICO jobico;
    public GameObject mustShow;
    public GameObject RentingShow;
    public GameObject mustHide;

    private RoleCardSelect _card;
    private bool _selected = false;

    public RoleCard card
    {
        // Valid only after SetInfo has supplied the wrapper.
        get { return _card.card; }
    }

    public bool selected
    {
        get { return _selected; }
        set
        {
            _selected = value;
            _card.selected = _selected;
            checkBox.SetSelected(_selected);
            mainui.RefreshSelectNum();
        }
    }

    void OnClick()
    {
        // Checks run in order. The main card is forced to selected and cannot be removed. At the
        // team cap, an unselected row warns and a selected row is deselected. Otherwise, a card
        // sharing a TypeID with any selected card is refused.
        if (_card.card.isMainCard)
        {
            selected = true;

            UIAlter.ShowInfo("主角无法下阵");
            return;
        }
        if (mainui.isMaxSelected)
        {
            if (!selected)
                UIAlter.ShowInfo("上阵数已满,无法上阵");
            selected = false;
            return;
        }
        if (!selected)
        {
            List<RoleCard> selectlist = mainui.selectList;
            foreach (RoleCard card in selectlist)
            {
                if (card.TypeID == _card.card.TypeID)
                {
                    UIAlter.ShowInfo("相同神将不能重复上阵");
                    return;
                }
            }
        }
        // A newly selected card becomes lastSelect, which the list opens in the info panel after a
        // successful team change.
        selected = !selected;
        if (selected)
        {
            GuideMgr.GetInstance().SendGuideMsg("选择上阵神将");
            mainui.lastSelect = card;
        }
    }

    public override void DelThis()
    {
        base.DelThis();
        Object.Destroy(gameObject);
    }

    public void SetInfo(RoleCardSelect card)
    {
        _card = card;
        Refresh();
    }

    private void Refresh()
    {
        if (_card == null)
            return;

        jobico.Load(_card.card);

        if (_card.card.isMainCard)
        {
            // The main card's icon comes from the user record and shows mustShow; RentingShow is
            // hidden in both branches.
            cardIcon.Load(Global.GetInstance().user);
            mustShow.SetActive(true);
            mustHide.SetActive(false);
            RentingShow.SetActive(false);
        }
        else
        {
            cardIcon.Load(_card.card);
            mustShow.SetActive(false);
            mustHide.SetActive(true);
            RentingShow.SetActive(false);
        }

        cardName.text = _card.card.ToColorName();
        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.card.Level + "[-]";
        cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + _card.card.Force + "[-]";
        // Reapplying the stored flag goes through the setter, so every redraw also triggers
        // RefreshSelectNum on the list.
        selected = _card.selected;
    }
}
