/*
 * Runs the guild shop list. Opening requests the goods list, draws the first page, starts a
 * countdown to the shop's RefreshTime and wires the refresh button, and only then completes the
 * base open. Rows call OnBuy, which checks stock and the user's contribution or gold before a
 * confirmation dialog leads to Buy. Each successful buy, paid refresh or countdown end takes
 * guildShopItem and goodsItems together from GuildDataManager, resets or keeps the page, and
 * redraws.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildShopMainUI : UIList {

	public UIBuyMessage buyMessage;

    public GGoodsItemUI showItem;

    public UIStopWatch timeCD;

    public UILabel userContribute;

    public GameObject refreshBtn;

    public UIGrid listShowGrid;

    private List<GGoodsItemUI> _showList = new List<GGoodsItemUI>();

    private List<BagItem> bagItems;

    private GuildShopItem guildShopItem;

    private List<GGoodsItem> goodsItems;

    public void OnBuy(GGoodsItem item) {
        // PriceType 0 is paid with personal guild contribution (MyGuildExp) and any other value
        // with gold. When IsExchange is false the item can no longer be bought, and only an alert
        // is shown.
        if (item.PriceType == 0) {
            if (item.IsExchange) {
				if(!Global.GetInstance().userGuild.CanDecGExp(item.Price)){
					UIAlter.ShowInfo("个人贡献不足");
					return;
				}
                buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + item.Price + " [-][4d2d09]个人贡献，是否确定购买[-]", delegate() {
                    Buy(item);
                    buyMessage.SetShow(false);

                }, true);
            } else {
                UIAlter.ShowInfo("商品已被兑换完");
            }
        } else {
            if (item.IsExchange) {
				if(!Global.GetInstance().user.CanDecGold(item.Price)){
					// Not enough gold closes the confirmation dialog and, once it is closed, opens
					// the gold purchase flow instead of buying.
					buyMessage.Close(delegate() {
						InfoUIHelper.BuyGlod(null);
					});
					return;
				}
                buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + item.Price + " [-][4d2d09]元宝，是否确定购买[-]", delegate() {
                    Buy(item);
                    buyMessage.SetShow(false);
                }, true);
            } else {
                UIAlter.ShowInfo("商品已被兑换完");
            }
        }
    }

    /// <summary>
    /// On success the returned bag items go to the reward UI and the shop data is reloaded.
    /// Contribution is deducted locally only for PriceType 0 purchases; this method deducts no
    /// gold.
    /// </summary>
    private void Buy(GGoodsItem item) {
        UIAlter.Open();
        GuildDataManager.BuyGoods(MonoMainScene.mono, item.ID, delegate(bool isSuccess) {
            if (isSuccess) {
                bagItems = GuildDataManager.bagItems;
                MonoMainScene.RewardUI.AddItems(bagItems);
                guildShopItem = GuildDataManager.guildShopItem;
                goodsItems = guildShopItem.goodsItems;
                if (item.PriceType == 0) {
                    Global.GetInstance().userGuild.MyGuildExp -= item.Price;
                }
                RefreshShowList();
                UIAlter.Close();
            } else {
                // On failure the shop data and contribution stay as they were.
                UIAlter.OpenFail();
            }
        });


    }

    public void Clear(){
    }
    /// <summary>
    /// Row objects are pooled. Existing rows are reused in order; new clones are added only when
    /// more are needed. Example: with a page size of 6, page 1 shows items 6 to 11.
    /// </summary>
    protected override void RefreshShowList() {
        // DestroyItem only deactivates rows, so the loop below reactivates pooled rows before
        // cloning new ones. Pooled rows beyond this page's item count stay inactive.
        int allCnt = goodsItems.Count;
        base.RefreshMaxPage(allCnt);
        DestroyItem();

        userContribute.text = Global.GetInstance().userGuild.MyGuildExp.ToString();
        showItem.gameObject.SetActive(true);
        int startIdx = curPage * Global.MAX_PAGE_SHOW;
        int end = startIdx + Global.MAX_PAGE_SHOW;
        int showIdx = 0;
        for (int i = startIdx; i < end; i++) {
            if (i >= allCnt) {
                break;
            }
            GGoodsItem it = goodsItems[i];
            GGoodsItemUI show;
            if (showIdx < _showList.Count) {
                show = _showList[showIdx];
                showIdx++;
                show.gameObject.SetActive(true);
            } else {
                GameObject obj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
                show = obj.GetComponent<GGoodsItemUI>();
                _showList.Add(show);
                showIdx++;
            }
            show.BeginMove(i);
            // Rows are named by absolute item index, so a row's name matches its position in
            // goodsItems on every page.
            show.name = i.ToString();
            show.SetInfo(it);
        }

        showItem.gameObject.SetActive(false);

        // The scroll content returns to its start, and the grid is flagged to lay out the changed
        // rows again.
        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
}

	protected override void OnDisable ()
	{
		// Rows are hidden before the base disable and kept for reuse by the next RefreshShowList.
		this.DestroyItem ();
		base.OnDisable ();
	}

	public override void DestroyItem ()
	{
		foreach (GGoodsItemUI item in _showList) {
			item.gameObject.SetActive(false);
		}
	}

	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		UIAlter.Open();
		GuildDataManager.GetGoodsList(MonoMainScene.mono, delegate(bool isSuccess) {
			if(isSuccess) {
				UIAlter.Close();
				this.guildShopItem = GuildDataManager.guildShopItem;
				this.goodsItems = this.guildShopItem.goodsItems;
				this.curPage = 0;
				this.RefreshShowList();
				// The countdown length is the shop's RefreshTime minus the current ServerTime; for
				// example, 3600 minus 3000 gives 600. When it ends, the list is redrawn from
				// GuildDataManager.guildShopItem as it stands, with no new request made here.
				timeCD.BeginToEasy(MonoMainScene.mono, guildShopItem.RefreshTime - GameHeartMgr.GetInstance().ServerTime,delegate() {
					this.guildShopItem = GuildDataManager.guildShopItem;
					this.goodsItems = this.guildShopItem.goodsItems;
					this.curPage = 0;
					this.RefreshShowList();
				});
                UIEventListener.Get(refreshBtn).onClick = delegate(GameObject obj) {
                    // Contribution equal to the price passes, since only a RefreshPrice greater
                    // than MyGuildExp is refused.
                    if (guildShopItem.RefreshPrice > Global.GetInstance().userGuild.MyGuildExp) {
                        UIAlter.ShowInfo("个人贡献不足");
                        return;
                    }
                    buyMessage.Load("[4d2d09]需要消耗[-] [ff3600]" + guildShopItem.RefreshPrice + " [-][4d2d09]个人贡献，是否确定刷新[-]", delegate() {
                        UIAlter.Open();
                        GuildDataManager.RefreshGoodsList(MonoMainScene.mono, delegate(bool issuccess) {
                            if (issuccess) {
                                UIAlter.Close();
                                guildShopItem = GuildDataManager.guildShopItem;
                                goodsItems = guildShopItem.goodsItems;
                                this.curPage = 0;
                                // This deduction reads RefreshPrice from the newly returned shop
                                // data, after guildShopItem has been replaced.
                                Global.GetInstance().userGuild.MyGuildExp -= guildShopItem.RefreshPrice;
                                this.RefreshShowList();
                                buyMessage.SetShow(false);
                            } else {
                                UIAlter.ShowInfo("刷新失败，请检查网络是否正常");
                            }
                        });

                    }, true);
				};

				base.OnTryOpen (objs, callback);
			}else{
				UIAlter.ShowInfo("加载失败，请检查网络是否正常");
			}
		});
	}

	public override void SetShow(bool bshow){
		// Visibility goes through MonoMainScene.AddSetActive instead of the base SetShow.
		MonoMainScene.AddSetActive(this.gameObject, bshow);
	}

}
