/*
 * One shop grid entry for a special service such as renaming or changing job. Refresh fills the
 * icon, name, description and price. A click first checks the item's VIP level. For a rename it
 * opens UIChangeName with the price. For a job change it asks for confirmation, checks gold and,
 * if there is enough, records the change on MonoMainScene and loads the role-creation scene. Other
 * types do nothing.
 */
using UnityEngine;

/// <summary>
/// 特殊道具
/// </summary>
public class SServerItemCog : UIListItemMove
{
    #region//模块对象
    public UICardICO ico;
    public UILabel itemname;
    public UILabel info;
    public UILabel price;
    public UILabel disPrice;
    public UILabel disPriceTitle;
    public UILabel priceTitle;
    public UILabel buyLimit;
    #endregion

    #region//数据

    private SServerItem _item;
    //改名
    public UIMessage uiMessage;
    public UIChangeName uiChangeName;
    private static OnBack apk;
    #endregion

    void OnClick()
    {
        // Entries above the player's VIP level only show which VIP level unlocks them.
        if (_item.vipLv > Global.GetInstance().user.viplv)
        {
            UIAlter.ShowInfo("VIP" + _item.vipLv + " 开启“" + _item.Name + "”功能");
            return;
        }

        switch (_item.Type)
        {
            case SServerType.ChangeName://改名
                {
                    uiChangeName.Open(_item.Price);
                }
                break;
            case SServerType.TransJob://转职
                {
                    uiMessage.Load("[4d2d09]" + _item.Name + "后，[ff3600]主角技能[-]将被重置，神通点返还，并且[ff3600]武器[-]也会被转成新职业使用，是否继续?[-]", () =>
                    {
                        if (!Global.GetInstance().user.CanDecGold(_item.Price))
                        {
                            uiMessage.Close(() => { InfoUIHelper.BuyGlod(null); });
                            return;
                        }

                        // No gold is deducted here; the price is passed on through
                        // MonoMainScene.TransJobGold for the role-creation scene.
                        MonoMainScene.IsTransJob = true;
                        MonoMainScene.TransJobGold = _item.Price;
                        MonoMainScene.GetNowScene().LoadOpenSecenes(ScenesID.CreateRole);
                    }, true);
                }
                break;
            case SServerType.Custom:
            default:
                break;
        }
    }

    public void SetInfo(SServerItem item)
    {
        _item = item;
        Refresh();
    }

    private void Refresh()
    {
        ico.Load(_item.Ico, CardBorderType.Blue, RewardType.Material, true);
        itemname.text = _item.Name;
        info.text = _item.Intro;
        priceTitle.text = "价格";
        price.text = _item.Price.ToString();
        // A negative BuyCount shows as unlimited: -1 shows "∞", 3 shows "3".
        buyLimit.text = _item.BuyCount < 0 ? "∞" : _item.BuyCount.ToString();
    }
}
