/*
 * Runs the recharge store window. Opening waits for the background and for the shared pay info,
 * which is fetched only when a list is missing. It then draws VIP progress, gift slots and one row
 * per month card and recharge pack, and rechecks a saved App Store order. Buying a row asks the
 * server for an order, hands it to the platform payment, and routes the result to App Store, QQ or
 * automatic verification. Each of these paths ends in PayOver, which compares against the VIP
 * level captured in BaseLoad to detect an upgrade, and then refreshes the labels and the row.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Values match the integer "state" read from the server's verification replies.
/// </summary>
public enum PayState
{
    Fail = -1,//验证失败
    Check = 0,//正在验证
    Success = 1,//验证成功
}
/// <summary>
/// 商城充值
/// </summary>
public class AddGoldUI : UIBase
{
    const string strVIP = "[FFFF00]当前[-] [00FF00]VIP{0}[-] [FFFF00]再购[-] [EEEEEE]{1}[-] [FFFF00]元宝升[-] [00FF00]VIP{2}[-]";

    /// <summary>
    /// Read in OnBuy on the vivo platform, where they replace the order ID and server argument
    /// given to ShowPayment.
    /// </summary>
    public static string VivoTransNo;//存储VIVO支付流水
    public static string VivoAccessKey;//存储VIVO支付鉴权VIVOKEY

    public UILabel LabVipDes; //VIP来啊
    public int progresWidth;//进度条的最大宽度

    public GameObject btnSltVip;
    public UISprite uiProgres;
    public UISprite uiPackTitle;
    public UILabel LabPackDes;

    public UIGiftPack[] giftItems;

    public AddGoldItemCog showItem;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;

    public UIBuyMessage uiBuyMessage;
    public UIBackground uibg;

    /// <summary>
    /// Holds the order being paid or the saved App Store order being rechecked; AppPayCK removes
    /// this value from storage, not the one named by its arguments.
    /// </summary>
    public AppOrder nowAppOrder = new AppOrder();//记录未检查的appstor充值订单

    private bool isBGLoad;
    private bool isNetLoad;
    /// <summary>
    /// Set by PayOver when a payment raised the VIP level; OnDisable then reloads or clears the
    /// user copy data.
    /// </summary>
    public bool chgVipLv;//如果购买了导致VIP升级
    /// <summary>
    /// vipExp / Exp at the last BaseLoad, e.g. 50 / 200 = 0.25.
    /// </summary>
    private float OldRate;
    private VipItem nowVip; //当前VIP
    public GameObject items;
    /// <summary>
    /// Captured by BaseLoad before a payment so PayOver can spot a level change.
    /// </summary>
    private int OldLv;

    
    public UIUpLv uiUpLv;

    public UILabel gold;
    public UILabel money;



    /// <summary>
    /// The first enable leaves the scroll list as is; later enables reset it.
    /// </summary>
    private bool _firstopen = true;
    /// <summary>
    /// 使用的数据
    /// </summary>
    private PayInfo _payInfo
    {
        // The info lives on Global, so lists fetched once stay cached between openings.
        get { return Global.GetInstance().payInfo; }
    }

    private List<AddGoldItemCog> _showList = new List<AddGoldItemCog>();
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Both gates are reset because either source may finish first; LoadInfo proceeds only
        // after both.
        isBGLoad = false;
        isNetLoad = false;

        uibg.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            isBGLoad = true;
            LoadInfo(objs, callback);
        });

        // Fetches only when any of the three lists is missing; otherwise the cached info counts as
        // loaded at once.
        if(_payInfo.Prays == null || _payInfo.Packs == null || _payInfo.MonthVips == null)
        {
            NetManager.GetPayInfo(MonoMainScene.mono, _payInfo, (bool isfinish) =>
            {
                if (isfinish)
                {
                    isNetLoad = true;
                    LoadInfo(objs, callback);
                }
                else
                {
                    // On fetch failure the open callback receives null.
                    callback(null);
                }
            });
        }
        else
        {
            isNetLoad = true;
            LoadInfo(objs, callback);
        }
    }

    
    public void LoadInfo(object[] objs, opencallback callback)
    {
        if (!isNetLoad || !isBGLoad)
            return;

        // BaseLoad runs first so OldRate holds the current progress when uiUpLv.Load reads it.
        BaseLoad();

        uiUpLv.Load(OldRate);

        RefreshPays();

        // Only the first saved App Store order is rechecked per opening.
        OldAppPayCK(GameDataManager.GetAppOrder());

        base.OnTryOpen(objs, callback);
    }

    //基础资料的加载
    private void BaseLoad()
    {
        User user = Global.GetInstance().user;
        nowVip = Global.GetInstance().vipData[user.viplv];
        OldLv = user.viplv;

        //----VIP进度条显示-----
        if (Global.GetInstance().vipData.IsMax(user.viplv))
        {
            LabVipDes.text = "[FFFF00]当前 [00FF00]VIP" + user.viplv + "[-]，您已是最高级VIP [-]";//vip满将显示该语句
        }
        else
        {
            // nowVip.Exp serves as the experience for the next level: with viplv 2, Exp 1000 and
            // vipExp 400, the label asks for 600 more to reach VIP3.
            LabVipDes.text = string.Format(strVIP, user.viplv, nowVip.Exp - user.vipExp, user.viplv + 1);
        }
        uiProgres.width = progresWidth;
        OldRate = (float)user.vipExp / (float)nowVip.Exp;

        UIEventListener.Get(btnSltVip).onClick = (GameObject go) =>
        {
            InfoUIHelper.ShowVIPDes(user.viplv);
        };

        //----VIP礼包显示-----
        RefreshPacks();
        uiPackTitle.gameObject.SetActive(true);
        items.gameObject.SetActive(true);
        // Level 0 advertises the first-charge pack; higher levels advertise the next level's pack
        // only when nowVip lists VipItems, else the pack area hides.
        if (user.viplv == 0)
        {
            uiPackTitle.spriteName = "商城_首充礼包";
            LabPackDes.text = "充值即可获得";
        }
        else if (!string.IsNullOrEmpty(nowVip.VipItems))
        {
            uiPackTitle.spriteName = "商城_VIP礼包";
            LabPackDes.text = "升级 [00FF00]VIP" + (user.viplv + 1) + "[-] 即可获得";
        }
        else
        {
            uiPackTitle.gameObject.SetActive(false);
            LabPackDes.text = null;
            items.gameObject.SetActive(false);
        }

    }
    //初始化VIP礼包道具
    private void RefreshPacks()
    {
        try
        {
            if (_payInfo.Packs != null)
            {
                for (int i = 0; i < giftItems.Length; i++)
                {
                    // With 3 packs and 5 slots, slots 0 to 2 show and slots 3 and 4 hide.
                    if (i <= (_payInfo.Packs.Count - 1))
                    {
                        giftItems[i].SetShow(true);
                        giftItems[i].Load(_payInfo.Packs[i]);
                    }
                    else
                    {
                        giftItems[i].SetShow(false);
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    private void RefreshPays()
    {
        // Old rows are destroyed first so a reopening does not add duplicates.
        DestroyItem();
        // The template is activated so clones start active, then hidden again at the end; month
        // cards come before recharge packs.
        showItem.gameObject.SetActive(true);

        List<MonthVipItem> monthvips = _payInfo.MonthVips;
        MonthVipItem monthvipItem;
        GameObject itemGO;
        AddGoldItemCog cog;
        for (int i = 0; i < monthvips.Count; i++)
		{
			monthvipItem = monthvips[i];
            itemGO = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            cog = itemGO.GetComponent<AddGoldItemCog>();
            cog.SetInfo(monthvipItem);
            _showList.Add(cog);
		}

        List<Recharge> pays = _payInfo.Prays;
        Recharge payitem;
        for (int i = 0; i < pays.Count; i++)
        {
            payitem = pays[i];
			itemGO = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            cog = itemGO.GetComponent<AddGoldItemCog>();
            cog.SetInfo(payitem);
            _showList.Add(cog);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// 用户点击充值
    /// </summary>
    /// <param name="cog"></param>
    public void OnBuy(AddGoldItemCog cog)
    {
        // Everything below runs only after the player confirms in uiBuyMessage.
        uiBuyMessage.Load(()=>{
            UIAlter.Open();
            NetManager.Pay(MonoMainScene.mono, cog.ItemID, (NetReceive receive) =>
            {
                if (receive.isComplate)
                {
                    PlatformItem plat = Global.GetPlatform();
                    // Platforms without payment go through TestPay, whose completed reply goes
                    // straight to PayOver.
                    if (!plat.HasPayment)
                    {
                        NetManager.TestPay(MonoMainScene.mono, cog.ItemID, (NetReceive receive1) =>
                        {
                            if (receive1.isComplate)
                            {
                                PayOver(cog, receive1);
                            }
                            else
                            {
                                UIAlter.ShowInfo("目前无法购买元宝，请使用GM工具添加");
                            }

                        });
                    }
                    else
					{
						UIAlter.Open();

						string orderID =  receive.body.strData;
                        
                        NetManager.SendLog(MonoMainScene.mono, Global.GetInstance().platServerId.ToString(), delegate(NetReceive netRec) { });

                        Debug.LogWarning("platServerId:" + Global.GetInstance().platServerId + ";Money:" + cog.Money + ";orderID:" + orderID);

                        // The default product ID is the row's price label without spaces, e.g. "充值
                        // 6 元" becomes "充值6元"; the branches below replace it for some platforms.
                        string productID = cog.rmbNum.text.Replace(" ",string.Empty);

                        Global.GetInstance().cancelCheckRefresh = true;

                        if (Global.IsAppStore)
                        {
							UIAlter.IsAawys = true;

                            // Items 7 and 8 map to "test7" and "test8", any other ID to ID + 10,
                            // e.g. 3 becomes "13".
                            if (cog.ItemID == 7 || cog.ItemID == 8)
                                productID = "test" + cog.ItemID.ToString();
                            else
                                productID = (cog.ItemID + 10).ToString();
                        }
                        else if (Global.webPlatform == WebPlatform.HM)
                        {
                            productID = cog.ItemID.ToString();
                        }
                        
                        // The order is recorded before the vivo branch swaps orderID, so later
                        // verification uses the server's order ID.
                        nowAppOrder = new AppOrder(orderID, productID);
                        string server = Global.GetInstance().platServerId;
                        // Only one branch applies: LJ and QH pass the pay address as server, WP8
                        // uses the item ID as product ID, and vivo substitutes its stored
                        // transaction number and key.
                        if (Global.webPlatform == WebPlatform.LJ || Global.webPlatform == WebPlatform.QH)
                        {
                            server = Global.GetInstance().versionURL.User_pay_address;
                        }
                        else if (Global.webPlatform == WebPlatform.WP8)
                        {
                            productID = cog.ItemID.ToString();
                        }
                        else if (Global.webPlatform == WebPlatform.vivo)
                        {
                            orderID = VivoTransNo;//VIVO使用自己的支付流水
                            server  = VivoAccessKey;//VIVO使用自己的支付鉴权
                        }
						
						PhoneInfo.ShowPayment(orderID, cog.Money, productID, server, delegate(object obj)
						{
                            uiBuyMessage.Close();
							UIAlter.Close();
							string result = obj as string;
							
							// The App Store result is the receipt; it is saved with the order
							// before verification so a later opening can recheck it.
							if (Global.IsAppStore)
							{
								nowAppOrder.Receipt = result;//苹果返回了秘钥
								GameDataManager.AddAppOrder(nowAppOrder);//保存订单
								AppPayCK(cog, nowAppOrder.OrderID, result);
							}
                            else if (Global.webPlatform == WebPlatform.QQ && result.Length > 1)
                            {
                                PayAutoCKQQ(result, cog, nowAppOrder.OrderID);
                            }
							else if (result == "0")
							{
								UIAlter.ShowInfo("支付失败！");
							}
							else if (result == "1")
							{
								// On "1", verification starts only when the platform supports
								// automatic checks; otherwise nothing more is shown.
								if (plat.HasAutoVP)
								{
									PayAutoCK(cog, nowAppOrder.OrderID);
								}
								else
								{
								}
							}
							else
							{
								UIAlter.ShowInfo("支付取消！");
							}
						});
                    }
                }
                else
                {
                    UIAlter.OpenFail();
                }
            });
        },true);
    }

    /// <summary>
    /// QQ自动验证
    /// </summary>
    /// <param name="message"></param>
    /// <param name="cog"></param>
    /// <param name="orderID"></param>
    private void PayAutoCKQQ(string message, AddGoldItemCog cog, string orderID)
    {
        UIAlter.Open();
        // The record needs at least eight fields, and the eighth is parsed as an integer.
        string[] qqItems = message.Split('|');
        NetManager.PayCKQQ(MonoMainScene.mono, orderID, qqItems[0], qqItems[1], qqItems[2], qqItems[3], qqItems[4], qqItems[5], qqItems[6], int.Parse(qqItems[7]), delegate(NetReceive receive)
        {
            UIAlter.Close();
            if (receive.isComplate)
            {
                int qqState = (int)receive.body["qqstate"];
                if (qqState == 0)
                {
                    PayOver(cog, receive);
                }
                else
                {
                    Debug.LogWarning(qqState);
                    UIAlter.ShowInfo ("支付失败，如果您确定已付款，请联系客服查询订单");
                }

            }
            else
            {
                // An incomplete reply repeats the same request, with no count limit.
                PayAutoCKQQ(message, cog, nowAppOrder.OrderID);
            }
        });
    }

    /// <summary>
    /// 自动验证（不包含App Store）
    /// </summary>
    /// <param name="cog"></param>
    /// <param name="orderID"></param>
    private void PayAutoCK(AddGoldItemCog cog, string orderID)
    {
        UIAlter.Open();
        NetManager.PayCK(MonoMainScene.mono, orderID, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // Any state other than Check or Fail, including Success, counts as paid.
                PayState state = (PayState)(int)receive.body["state"];
                if (state == PayState.Check)
                {
                    UIAlter.ShowInfo("支付验证中，结果稍后通知......");
                }
                else if (state == PayState.Fail)
                {
                    UIAlter.ShowInfo("支付失败，如果您确定已付款，请联系客服查询订单");
                }
                else
                {
                    PayOver(cog, receive);
                }

            }
            else
            {
                PayAutoCK(cog, orderID);
            }
        });

    }

    /// <summary>
    /// 苹果购买验证
    /// </summary>
    /// <param name="cog"></param>
    /// <param name="orderID"></param>
    /// <param name="receipt"></param>
    private void AppPayCK(AddGoldItemCog cog, string orderID, string receipt)
    {
		UIAlter.Open();
		UIAlter.IsAawys = true;
		NetManager.AppPayCK(MonoMainScene.mono, orderID, receipt, delegate(NetReceive receive)
        {
			if (receive.isComplate)
			{

                PayState state = (PayState)(int)receive.body["state"];
                // Check leaves the saved order in storage for OldAppPayCK to retry on the next
                // opening; Fail and success both remove it.
                if (state == PayState.Check)
                {
                    UIAlter.ShowInfo("订单验证中，下次打开商城界面将会自动验证");
                }
                else if (state == PayState.Fail)
                {
                    UIAlter.ShowInfo("支付失败，如果您确定已付款，请联系客服查询订单");
                    GameDataManager.RemoveAppOrder(nowAppOrder);
                }
				else
				{
					PayOver(cog, receive);
					GameDataManager.RemoveAppOrder(nowAppOrder);//从存档中删除已验证的订单
				}
			}
			else
			{
				// An incomplete reply also keeps the saved order.
				UIAlter.ShowInfo("订单验证中，下次打开商城界面将会自动验证");
			}

		});
    }
    private void PayOver(AddGoldItemCog cog ,NetReceive receive)
    {
        uiBuyMessage.Close();

        if (OldLv != Global.GetInstance().user.viplv)
        {
            chgVipLv = true;

            VipItem vip = Global.GetInstance().vipData[Global.GetInstance().user.viplv];
            if (vip.VipItems.Length>0)
            {
                GameMainScene mainscender = MonoMainScene.GetNowScene<GameMainScene>();
                // The level-up pack goes by mail, so the mail list's LastTime is reset here.
                mainscender.emailMainUI.uiList.LastTime = System.DateTime.MinValue;
                UIAlter.ShowInfo("充值成功！充值礼包已经发送，请到邮箱中收取");
            }
            else
            {
                UIAlter.ShowInfo("充值成功！");
            }

            Global.GetInstance().UpdateVipInfo();
            
            // Pay info is fetched again, and only then does the level-up animation run, using
            // vipExp / Exp of the new level; BaseLoad redraws after it.
            NetManager.GetPayInfo(MonoMainScene.mono, _payInfo, (bool isfinish) =>
            {
                uiUpLv.UpLv((float)Global.GetInstance().user.vipExp / vip.Exp, () => 
                {
                    BaseLoad();
                } );  
            });

            // The bundled shop cache is cleared and the main scene's shop is told to recheck.
            GoldShopMgr.GetInstance().Clear();
            //主界面的捆绑商城数据也刷新
            MonoMainScene.GetNowScene<GameMainScene>().goleShopUI.RefershCK();
        }
        else
        {

            UIAlter.ShowInfo("充值成功！");
            // Without a level change, the bar moves to vipExp / nowVip.Exp within the same level.
            uiUpLv.Up((float)Global.GetInstance().user.vipExp / nowVip.Exp);

            BaseLoad();
        }
        // A reply carrying "dto" replaces and redraws the bought row's data; App Store rechecks
        // pass a null cog and take the else branch.
        if (cog != null && receive.body.hasKey("dto") && receive.body["dto"] !=null )
        {
            if (cog.recharge != null)
            {
                cog.recharge.Deserialize(new MiniJsonData(receive.body["dto"]));
            }
            else if (cog.monthvip != null)
            {
                cog.monthvip.Deserialize(new MiniJsonData(receive.body["dto"]));
            }
            cog.Refresh();
        }
        else
        {
            Global.GetInstance().UpdateVipInfo();
        }
        RefreshBag();
    }

    /// <summary>
    /// 重新验证appStore直接充值
    /// </summary>
    private void OldAppPayCK(List<AppOrder> AppOrders)
    {
        if (AppOrders != null && AppOrders.Count > 0)
        {
            // nowAppOrder is set first because AppPayCK removes nowAppOrder from storage.
            nowAppOrder = AppOrders[0];
            this.AppPayCK(null, nowAppOrder.OrderID, nowAppOrder.Receipt);
        }
    }

    protected override void OnDisable()
    {
        // Undoes the flag set in OnBuy when a payment started.
        Global.GetInstance().cancelCheckRefresh = false;
        DestroyItem();
        if (chgVipLv)
        {
            // Inside a copy window the copy data is reloaded at once, and chgVipLv is cleared only
            // when that reload succeeds.
            if (Global.GetInstance().gamewindowstate == GameWindowState.Copy)
            {
                //重载副本
                UIAlter.Open();
                Global.GetInstance().usercopy.LoadUserCopy(MonoMainScene.mono, (loadok) =>
                {
                    if (loadok)
                    {
                        chgVipLv = false;
                        UIAlter.Close();
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });
            }
            else
            {
                Global.GetInstance().usercopy.Clear();
            }
        }

        
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (var item in _showList)
        {
            Destroy(item.gameObject);
        }
        _showList.Clear();
    }

    protected override void OnEnable()
    {
        if (!_firstopen)
        {
            listScroll.ResetPosition();
            listScroll.transform.localPosition = Vector3.zero;
        }
        else
        {
            _firstopen = false;
        }
        RefreshBag();
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
    private void RefreshBag()
    {
        // The labels are updated through the main scene's callback queue rather than directly
        // here.
        MonoMainScene.mainCallBack.Add(new MainCallEvent(null, delegate(object obj)
        {
            gold.text = Global.GetInstance().user.GetAllGold().ToString();
            money.text = Global.GetInstance().user.money.ToString();
        }));
    }
}

/// <summary>
/// 苹果充值订单
/// </summary>
public struct AppOrder
{
    public AppOrder(string OrderID, string ProductID)
    {
        this.OrderID = OrderID;
        this.ProductID = ProductID;
        // Receipt starts empty and is filled once the App Store returns its result.
        this.Receipt = string.Empty;
    }
    public string OrderID;
    public string ProductID;
    public string Receipt;
}
