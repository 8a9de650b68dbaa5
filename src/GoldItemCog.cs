/*
 * One row of the gold shop list: it shows a ShopItem's icon, name, description, price and purchase
 * limit, and forwards clicks to GoldShopUI.OnBuy once SetInfo has assigned an item.
 */
using UnityEngine;

public class GoldItemCog : UIListItemMove {
    public GoldShopUI mainUI;
    public UICardICO ico;
    public UILabel itemname;
    public UILabel info;
    public UILabel price;  //单价
    public UILabel disPrice;
    public UILabel disPriceTitle;
    public UILabel priceTitle;//价格type
    public GameObject priceGO;
    public GameObject dispriceGO;
    public GameObject dispriceLine;
    public GameObject disGO;
    public UILabel buyLimit;
    
 
   
    
    private ShopItem _item;

    void OnClick()
    {
        // Clicks that come before SetInfo are ignored.
        if (_item != null)
        {
            mainUI.OnBuy(_item);
        }
    }

    public void SetInfo(ShopItem item)
    {
        _item = item;
        Refresh();
    }

    private void Refresh()
    {
        ico.Load(_item);

        itemname.text = _item.Name;
        info.text = _item.Intro;
        // A discounted item shows both original and current price with the price block at y 28;
        // otherwise only one price shows, at y 22.
        if(_item.hasDis())
        {
            disGO.SetActive(true);
            dispriceLine.SetActive(true);
            priceTitle.text = "原价";
            price.text = _item.OldPrice.ToString();

            disPriceTitle.text = "现价";
            disPrice.text = _item.Price.ToString();

            priceGO.transform.localPosition = new Vector3(-150f, 28, 0);
            dispriceGO.SetActive(true);
        }
        else
        {
            disGO.SetActive(false);
            dispriceLine.SetActive(false);
            priceTitle.text = "价格";
            price.text = _item.Price.ToString();

            priceGO.transform.localPosition = new Vector3(-150f, 22, 0);
            dispriceGO.SetActive(false);
        }
        
        // A negative BuyCount means no limit and shows ∞.
        buyLimit.text = _item.BuyCount < 0 ? "∞" : _item.BuyCount.ToString();
    }

}
