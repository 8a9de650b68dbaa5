/*
 * Prompt shown when the bag is full. It offers to buy more bag space from the gold shop or, when
 * the shop item has no purchases left, shows the limit message with a VIP hint. The sort button
 * calls onSort and the other button opens the card level-up screen; both are wired before the shop
 * lookup, so they work whatever the lookup returns.
 */
using UnityEngine;

public class UIBuyBagMessage : UIBuyMessage {

    public GameObject btnSort;
    public GameObject btnEat;
    /// <summary>
    /// {0} is the price and {1} the number of slots bought, both filled from the shop item.
    /// </summary>
    string _messageBagTips = "[4d2d09]背包空间不足，是否花费 [ff3600]{0}[-] 元宝扩充背包 [ff3600]{1}[-] 格[-]";
    string _messageNBagTips = "[4d2d09]背包空间不足，扩充空间已达上限[-]";
    string messageVBagTips = "\r\n[4d2d09]提升VIP等级可购买更多空间[-]";

    public void LoadBag(OnBack onBack, OnBack onSort, bool isShow)
    {
        UIEventListener.Get(btnSort).onClick = (GameObject obj) =>
        {
            if (onSort != null)
                onSort();
        };

        UIEventListener.Get(btnEat).onClick = obj =>
        {
            GameMainScene nowscene = MonoMainScene.GetNowScene<GameMainScene>();
            nowscene.SetCardLvUpShow(true, null);
            Close();
        };

        GoldShopMgr.GetInstance().GetShopItemByType(RewardType.AddBag, (item) =>
        {
            // With BuyCount above 0 the purchase is offered; a successful buy closes the prompt
            // before onBack runs.
            if (item.BuyCount > 0)
            {
                Load(string.Format(_messageBagTips, item.Price, item.BuyNum), () =>
                    {
                        GoldShopMgr.GetInstance().Buy(item, (isfinish) =>
                        {
                            if (isfinish)
                            {
                                Close();
                                if (onBack != null)
                                    onBack();
                            }
                            else
                            {
                                UIAlter.OpenFail();
                            }
                        });
                    }, isShow);
            }
            else
            {
                Restriction(_messageNBagTips, messageVBagTips, isShow);
            }
            // Centres the message text after either branch has loaded it.
            this.labMessage.pivot = UIWidget.Pivot.Center;
        });
    }

}
