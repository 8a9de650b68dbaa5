/*
 * Shows one exchangeable chip or gem row. SetInfo stores the item and wires the exchange button
 * back to SShopExchangeUI.OnExchange. Refresh then fills the icon, the coloured name, the owned
 * count and a price scaled by the server's exchange multiplier.
 */
using UnityEngine;

/// <summary>
/// 
/// 碎片物品展示
/// </summary>
public class ChipsItemUI : UIListItemMove
{
    public SShopExchangeUI mainUI;

    public UICardICO ico;

    // 碎片名
    public UILabel itemname;

    // 碎片本数
    public UILabel num;

    // 价格
    public UILabel price;

    public GameObject exchangeBtn;

    private CardMaterial _item;
    private CardMaterialItem _chipItem;
    public void SetInfo(CardMaterial chipItem)
    {
        _item = chipItem;
        _chipItem = _item.Data;
        UIEventListener.Get(exchangeBtn).onClick = delegate (GameObject obj)
        {
            mainUI.OnExchange(_item);
        };
        Refresh();
    }

    private void Refresh()
    {
        ico.Load(_item);
        itemname.text = CardStyle.ToColorName(_item.GetBorderType(), _item.Name);
        num.text = _item.Count.ToString();
        // A multiplier of zero or below falls back to 1, and the product is truncated, so
        // ExchangePrice 7 with multiplier 1.5 shows 10; gems use DataGem.Dan_Count instead of
        // ExchangePrice.
        var mut = ServerNoteInfo.GetDanExchangeMult(_item.StaticID);
        if (mut <= 0)
            mut = 1f;
        if (_item.GetItemType() == RewardType.Gem)
        {
            var g = _item as Gem;
            price.text = ((int)(g.DataGem.Dan_Count * mut)).ToString();
        }
        else
        {
            price.text = ((int)(_chipItem.ExchangePrice * mut)).ToString();
        }
    }
}
