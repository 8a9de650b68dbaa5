/*
 * Shows one selectable role card as a list row: its icon, job icon, coloured name, level and
 * aptitude. The row holds a RoleCardSelect wrapper, and the selected flag lives on that shared
 * wrapper rather than only on the row. Clicks are passed up to the owning SelectRACardUI, which
 * decides what selection means.
 */
using UnityEngine;


public class CardRASelectItemCog : UIListItemMove
{
    public UICardICO cardIcon;

    public UILabel cardName;

    public UILabel cardLv;

    public UILabel cardPower;

    public SelectRACardUI mainui;

    public UIJobICO jobico;

    /// <summary>
    /// Wrapper set by SetInfo; Refresh does nothing until it is assigned.
    /// </summary>
    private RoleCardSelect _card;

    private bool _selected;

    /// <summary>
    /// 卡牌显示信息
    /// </summary>
    public RoleCard card
    {
        get
        {
            return _card.card;
        }
    }

    /// <summary>
    /// 选中时状态
    /// </summary>
    public bool selected
    {
        get
        {
            return _selected;
        }
        // Writing here also updates the wrapper, so the selection state survives the row being
        // destroyed or refilled.
        set
        {
            _selected = value;
            _card.selected = _selected;
        }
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

    private void OnClick()
    {
        mainui.OnSelectCard(_card.card);
    }

    /// <summary>
    /// Labels use NGUI colour tags: "[FFCC00]" for the caption and "[EEEEEE]" for the value, each
    /// closed by "[-]". Aptitude shows as current over maximum, for example 30/50.
    /// </summary>
    private void Refresh()
    {
        if (_card == null)
        {
            return;
        }

        jobico.Load(_card.card);

        cardIcon.Load(_card.card);

        cardName.text = _card.card.ToColorName();

        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.card.Level + "[-]";
        cardPower.text = "[FFCC00]成长  [-][EEEEEE]" + _card.card.Aptitude + "/" + _card.card.GetMaxAptitude() + "[-]";

        // Sets the row from the wrapper's stored state, which also writes the same value back to
        // it.
        selected = _card.selected;
    }
}
