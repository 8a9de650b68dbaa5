/*
 * Shows one guild shop goods row. SetInfo stores the item and redraws its icon, name, intro and
 * price, and a click passes the stored item back to mainUI.OnBuy. The background turns grey when
 * IsExchange is false. PriceType 0 shows the contribution marker, and any other value shows the
 * gold marker.
 */
using UnityEngine;

public class GGoodsItemUI : UIListItemMove {
	public GuildShopMainUI mainUI;

	public UICardICO ico;

	public UILabel itemname;

	public UILabel info;

    public UILabel price;

    public UISprite bg;

	public GameObject contributeShow;

	public GameObject goldShow;

    private GGoodsItem _item;

    private void OnClick() {
        // A click before SetInfo does nothing, since _item is still null.
        if (_item != null) {
            mainUI.OnBuy(_item);
        }
    }
    public void SetInfo(GGoodsItem item) {
        _item = item;
        Refresh();
    }

    private void Refresh() {
		ico.Load(_item.GetICard(),_item.BuyNum);
		itemname.text = _item.ToColorName();
        info.text = _item.Intro;
        price.text = _item.Price.ToString();

        if (_item.IsExchange) {
            SetLockShow(false);
        } else {
            SetLockShow(true);
        }
        if (_item.PriceType == 0) {
            contributeShow.SetActive(true);
			goldShow.SetActive(false);
        } else {
			contributeShow.SetActive(false);
			goldShow.SetActive(true);
        }


    }

    private void SetLockShow(bool s) {
        bg.color = s ? Color.grey : Color.white;
    }

}
