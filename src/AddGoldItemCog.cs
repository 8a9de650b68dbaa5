/*
 * One row of the recharge list, showing either a recharge pack or a month card depending on which
 * SetInfo overload filled it. Money, Gold and ItemID read from the recharge when it is set and
 * otherwise from the month card. A click on the row or on buyClick goes through ReadyBuy to the
 * owning AddGoldUI.
 */
using UnityEngine;

public class AddGoldItemCog : MonoBehaviour {

    public AddGoldUI mainUI;
    public UILabel rmbNum;
    public UILabel goldNum;
    public UILabel getGoldNum;
    public GameObject buyClick;
    public UILabel getGoldLab;
    public GameObject monthVipShow;
    public UILabel monthVipDay;
    public UILabel labActive;
    public UISprite uiHot;
    public GameObject goBug;

    private Recharge _recharge;
    public Recharge recharge
    {
        get { return _recharge; }
    }
    private MonthVipItem _monthvip;
    public MonthVipItem monthvip
    {
        get { return _monthvip; }
    }

    public int Money
    {
        get 
        {
            if (_recharge != null)
                return _recharge.Money;
            else
                return _monthvip.Money;
        }
    }
    public int Gold
    {
        get
        {
            if (_recharge != null)
                return (_recharge.AddGold + _recharge.Gold);
            else
                return _monthvip.Gold;
        }
    }

    public int ItemID
    {
        get
        {
            if (_recharge != null)
                return _recharge.ID;
            else
                return _monthvip.ID;
        }
    }

    void Awake()
    {
        UIEventListener.Get(buyClick).onClick = OnBuy;
    }

    /// <summary>
    /// NGUI sends this when the row's own collider is clicked; buyClick is wired separately in
    /// Awake.
    /// </summary>
    void OnClick()
    {
        ReadyBuy();
    }

    void OnBuy(GameObject obj)
    {
        ReadyBuy();
    }

    void ReadyBuy()
    {
        if (_monthvip != null)
        {
            // A month card with more than 960 remaining days is refused and never reaches OnBuy.
            if(_monthvip.LastDay >960)
            {
                UIAlter.ShowInfo("月卡已达购买上限");
                return;
            }

        }

        mainUI.OnBuy(this);
    }

    public void SetInfo(Recharge recharge)
    {
        _recharge = recharge;
        Refresh();
    }

    public void SetInfo(MonthVipItem monthvip)
    {
        _monthvip = monthvip;
        Refresh();
    }

    public void Refresh()
    {
        if (_recharge != null)
        {
            labActive.gameObject.SetActive(false);
            uiHot.gameObject.SetActive(false);
            rmbNum.text =  "充值 " + _recharge.Money +" 元";
            goldNum.text = _recharge.Gold.ToString();
            getGoldNum.text = _recharge.AddGold.ToString();
            getGoldLab.text = _recharge.firstAdd ? "首充赠送":"赠送";


            monthVipShow.SetActive(false);

            if (_recharge.AddGold > 299)  //元宝大于299热销
                uiHot.gameObject.SetActive(true);
            else
                uiHot.gameObject.SetActive(false);

        }
        else if (_monthvip != null)
        {
            // Month cards always show the hot badge.
            uiHot.gameObject.SetActive(true);
            rmbNum.text = _monthvip.Money + "元月卡";
            goldNum.text = _monthvip.Gold.ToString();
            getGoldNum.text = _monthvip.DayGold.ToString();
            getGoldLab.text = "每日返利";
            // An active card shows its remaining days and hides goBug; with LastDay at 0 or below,
            // goBug and the buy button show instead.
            if (_monthvip.LastDay > 0)
            {
                monthVipShow.SetActive(true);
                goBug.SetActive(false);
                monthVipDay.text = _monthvip.LastDay + "天";
                labActive.gameObject.SetActive(true);
            }
            else
            {
                monthVipShow.SetActive(false);
				goBug.SetActive(true);
                buyClick.SetActive(true);
                labActive.gameObject.SetActive(false);
            }
        }
    }
}
