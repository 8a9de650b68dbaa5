/*
 * Displays one shop good and forwards clicks to SShopGoodsUI.OnBuy. SetInfo stores the item, and
 * Refresh draws the icon with its buy count, the name, intro and price, a grey background when the
 * good can no longer be exchanged, and the matching currency icon.
 */
using UnityEngine;

/// <summary>
/// 展示商品
/// </summary>
public class GoodsItemUI : UIListItemMove
{
    public SShopGoodsUI mainUI;

    public UICardICO ico;

    // 商品名
    public UILabel itemname;

    // 商品简介
    public UILabel info;

    // 价格
    public UILabel price;

    public UISprite bg;

    public GameObject yuandanShow;

    public GameObject goldShow;

    private GoodsItem _item;
    /// <summary>
    /// NGUI calls this by message when the row is clicked; nothing happens until SetInfo has stored
    /// an item.
    /// </summary>
    private void OnClick()
    {
        if (_item != null)
        {
            mainUI.OnBuy(_item);
        }
    }

    /// <summary>
    /// 设置内容
    /// </summary>
    public void SetInfo(GoodsItem item)
    {
        _item = item;
        Refresh();
    }

    private void Refresh()
    {
        ico.Load(_item.GetICard(), _item.BuyNum);
        itemname.text = _item.ToColorName();
        info.text = _item.Intro;
        price.text = _item.Price.ToString();

        if (_item.IsExchange)
        {
            SetLockShow(false);
        }
        else
        {
            SetLockShow(true);
        }

        // PriceType 0 shows the yuandan icon and any other value the gold icon, matching the
        // currency check in SShopGoodsUI.OnBuy.
        if (_item.PriceType == 0)
        {
            yuandanShow.SetActive(true);
            goldShow.SetActive(false);
        }
        else
        {
            yuandanShow.SetActive(false);
            goldShow.SetActive(true);
        }
    }

    void SetLockShow(bool s)
    {
        bg.color = s ? Color.grey : Color.white;
    }
}
