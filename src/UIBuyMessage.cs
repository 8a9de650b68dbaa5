/*
 * Fills a shared confirmation dialog with preset messages for buying, selling, merging and running
 * out of daily limits. Each Load variant formats one message template, passes it with a callback
 * to the base Load, and then centers the label. The shop-backed variants first ask GoldShopMgr for
 * the matching item through a callback. If purchases remain, the confirm callback buys the item
 * and closes the dialog on success. Otherwise Restriction shows a limit message whose wording
 * depends on whether the player's VIP level is the maximum. Update closes the dialog once a guide
 * check returns true.
 */
using UnityEngine;



public class UIBuyMessage : UIMessage
{
     public delegate bool GuideIsOpen();
     /// <summary>
     /// 引导检测  返回true时关闭
     /// </summary>
     public GuideIsOpen guideChecked;

     private string _title = "提示信息";
     /// <summary>
     /// 竟技场购买
     /// </summary>
     private string message = "[4d2d09]充满挑战次数需要 [ff3600]{0}[-] 元宝 今日剩余购买次数 [ff3600]{1}[-][-]";
     /// <summary>
     /// 单次购买
     /// </summary>
     private string messageOne = "[4d2d09]购买需要 [ff3600]{0}[-] 元宝，是否确定购买[-]";
     /// <summary>
     /// 出售
     /// </summary>
     private string messageSell = "[4d2d09]出售可获得银两 [ff3600]{0}[-]，是否确定出售[-]";
     /// <summary>
     /// 碎片合成
     /// </summary>
     private string messageChipMerger = "[4d2d09]合成需要消耗银两 [ff3600]{0}[-]\r\n需要消耗 [ff3600]{3}[-] : [ff3600]{1}[-]\r\n（拥有[ff3600]{3}[-] : [ff3600]{2}[-]）[-]";
     /// <summary>
     /// 物资合成
     /// </summary>
     private string messageMerger = "[4d2d09]合成需要消耗银两 [ff3600]{0}[-]， 是否确定合成[-]";
     /// <summary>
     /// 购买、出售、合成，购买背包前，提示
     /// </summary>
     private string buymessage = "[4d2d09]是否确认购买？[-]";

     private string messageBagTips = "[4d2d09]背包空间不足，是否确认去商城购买背包[-]";

     /// <summary>
     /// The first text adds a VIP-upgrade hint and is used below the maximum VIP level; the second
     /// is used at the maximum, where IsMax is true.
     /// </summary>
     private string resetmessage1 = "[4d2d09]今日已重置关卡次数已耗尽\n提升vip等级可重置更多次数[-]";
     private string resetmessage2 = "[4d2d09]今日已重置关卡次数已耗尽[-]";

     /// <summary>
     /// Same split for sweep limits: the version with the hint is for players below the maximum VIP
     /// level.
     /// </summary>
     private string raidsmessage1 = "[4d2d09]本日扫荡次数已用完!\n提升VIP等级可增加每日扫荡次数![-]";
     private string raidsmessage2 = "[4d2d09]本日扫荡次数已用完![-]";

     private string cardEvolutionMsg = "[4d2d09]提升境界消耗材料中有[-][ff7800]已穿戴[-][4d2d09]的装备\n是否确定提升境界[-]";

      public void LoadArenaCount(int Price, int Count, OnBack onBack, bool isShow)
     {
          // Slot {0} takes the price and {1} the remaining count; for example, Price 50 and Count
          // 2 put 50 and 2 into the two highlighted slots.
          Load(_title, string.Format(message, Price, Count), onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void Load(int Price, OnBack onBack, bool isShow)
     {
          Load(_title, string.Format(messageOne, Price), onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void Load(OnBack onBack, bool isShow)
     {
          Load(_title, buymessage, onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void LoadSell(int price, OnBack onBack, bool isShow)
     {
          Load(_title, string.Format(messageSell, price), onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void LoadChipMerger(int needPrice, int needChip, int nowChip, bool isCard, OnBack onBack, bool isShow)
     {
          // Template slots: {0} is the price string from EnoughMoney, {1} the chips needed, {2}
          // the owned count already wrapped in color markup here, and {3} the material name chosen
          // by isCard, which appears twice.
          string enoughprice = EnoughMoney(needPrice, onBack);
          string color;
          color = "[ff3600]" + nowChip + "[-]";
          Load(_title, string.Format(messageChipMerger, enoughprice, needChip, color, isCard ? "灵魂之晶" : "天外陨铁"), onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void LoadMerger(int needPrice, OnBack onBack, bool isShow)
     {
          EnoughMoney(needPrice, onBack);
          Load(_title, string.Format(messageMerger, needPrice), onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      public void LoadBagTips(OnBack onBack, bool isShow)
     {
          Load(_title, messageBagTips, onBack, isShow);
          labMessage.pivot = UIWidget.Pivot.Center;
     }

      /// <summary>
      /// 关卡快速战斗  今日已重置关卡次数已耗尽
      /// </summary>
      /// <param name="onBack"></param>
      public  void LoadNoResetCopyFight(OnBack onBack, bool isShow = true)
     {
          int viplv =Global.GetInstance().user.viplv  ;
          if (Global.GetInstance().vipData.IsMax(viplv))
               Load(_title, resetmessage2, onBack, isShow);
          else
               Load(_title, resetmessage1, onBack, isShow);
     }

      /// <summary>
      /// 扫荡次数 已耗尽
      /// </summary>
      /// <param name="onBack"></param>
      /// <param name="isShow"></param>
      public  void LoadNoRaidsFight(OnBack onBack, bool isShow = true)
     {
          int viplv = Global.GetInstance().user.viplv;
          if (Global.GetInstance().vipData.IsMax(viplv))
               Load(_title, raidsmessage2, onBack, isShow);
          else
               Load(_title, raidsmessage1, onBack, isShow);
     }

     /// <summary>
     /// 境界提升穿戴装备提示信息
     /// </summary>
     /// <param name="onBack"></param>
     /// <param name="isShow"></param>
      public  void LoadCardEvolutionMsg(OnBack onBack, bool isShow)
     {
          Load(_title, cardEvolutionMsg, onBack, isShow);
     }

      private string messageFriendTips = "[4d2d09]好友位不足，是否花费 [ff3600]{0}[-] 元宝充满\r\n当天剩余购买次数 [ff3600]{1}[-] [-]";
      private string messageNFriendTips = "[4d2d09]好友位不足，当天剩余购买次数已用完[-]";
      /// <summary>
      /// The V texts begin with a line break because Restriction appends them to the matching N
      /// text.
      /// </summary>
      private string messageVFriendTips = "\r\n[4d2d09]提升VIP等级可购买更多好友位[-]";

      /// <summary>
      /// 购买好友位
      /// </summary>
      /// <param name="onBack"></param>
      /// <param name="isShow"></param>
      public  void LoadAddFriendCount(OnBack onBack, bool isShow)
     {
          // GetShopItemByType answers through a callback, so the dialog is filled only when the
          // item arrives, and the pivot is set inside the callback for that reason.
          GoldShopMgr.GetInstance().GetShopItemByType(RewardType.AddFriend, item=> {

               // BuyCount is the number of purchases left; above zero shows the price offer, while
               // zero or less falls through to Restriction.
               if (item.BuyCount > 0)
               {
                    Load(_title, string.Format(messageFriendTips, item.Price, item.BuyCount), () => {
                         // Confirming runs the purchase; only a finished purchase calls onBack and
                         // closes the dialog, and a failed one shows the failure alert.
                         GoldShopMgr.GetInstance().Buy(item, isfinish => {
                              if (isfinish)
                              {
                                   if (onBack != null)
                                        onBack();
                                   Close();
                              }
                              else
                                   UIAlter.OpenFail();
                         });
                    }, isShow);
               }
               else
                    Restriction(messageNFriendTips, messageVFriendTips, isShow);

               labMessage.pivot = UIWidget.Pivot.Center;
          });
     }

     #region 体力

     /// <summary>
     /// The 120 is fixed in the text and is not read from the shop item.
     /// </summary>
     private string messageSPTips = "[4d2d09]体力不足，花费 [ff3600]{0}[-] 元宝补充[ff3600]120[-]点体力\r\n当天剩余购买次数 [ff3600]{1}[-] [-]";
     private string messageNSPTips = "[4d2d09]体力不足，当天剩余购买次数已用完[-]";
     private string messageVSPTips = "\r\n[4d2d09]提升VIP等级可购买更多体力[-]";

     /// <summary>
     /// 是否体力不足(为零不可以战斗)
     /// </summary>
     /// <param name="onBack"></param>
      public  void LoadHasSP(OnBack onBack,bool isShow)
     {
          GoldShopMgr.GetInstance().GetShopItemByType(RewardType.Stam, item=> {

               // Same flow as the friend-slot purchase: the offer when purchases remain,
               // Restriction otherwise.
               if (item.BuyCount  >0)
               {
                    Load(_title, string.Format(messageSPTips, item.Price, item.BuyCount), () => {
                         GoldShopMgr.GetInstance().Buy(item, isfinish => {
                              if (isfinish)
                              {
                                   if (onBack != null)
                                        onBack();
                                   Close();
                              }
                              else
                                   UIAlter.OpenFail();

                         });
                    }, isShow);
               }
               else
                    Restriction(messageNSPTips, messageVSPTips, isShow);

               labMessage.pivot = UIWidget.Pivot.Center;
          });
     }

     #endregion






     #region 银币
     private string msgMoney = "银币不足，";
     /// <summary>
     /// Slot {3} comes first in the text and holds the shortage prefix or an empty string; {0} is
     /// the price, {1} the silver amount and {2} the remaining purchases.
     /// </summary>
     private string msgMoneyTips = "[4d2d09]{3}是否花费 [ff3600]{0}[-] 元宝购买 [ff3600]{1}[-] 银币，当天剩余购买次数 [ff3600]{2}[-] [-]";
     private string msgNMoneyTips =  "[4d2d09]{0}当天剩余购买次数已用完[-]";
     private string msgVMoneyTips = "\r\n[4d2d09]提升VIP等级可购买更多银币[-]";
     /// <summary>
     /// 银币不足
     /// </summary>
     /// <param name="onBack"></param>
     public void LoadSilver(OnBack onBack, bool isShow)
     {
          // Defaults to the shortage wording, so the text opens with the silver-shortage prefix.
          LoadSilver(onBack, isShow, true);
     }


     /// <summary>
     /// 银币不足
     /// </summary>
     /// <param name="onBack"></param>
     /// <param name="isNoMoney">银币是否不足</param>
     public void LoadSilver(OnBack onBack, bool isShow, bool isNoMoney)
     {
          GoldShopMgr.GetInstance().GetShopItemByType(RewardType.Silver, item=> {

               if (item.BuyCount > 0)
               {
                    // Example: with isNoMoney false, Price 20, BuyNum 10000 and BuyCount 3, the
                    // text opens directly with the offer because the prefix slot stays empty.
                    Load(_title, string.Format(msgMoneyTips, item.Price, item.BuyNum, item.BuyCount, isNoMoney ? msgMoney : string.Empty), () => {
                         GoldShopMgr.GetInstance().Buy(item, isfinish => {
                              if (isfinish)
                              {
                                   if (onBack != null)
                                        onBack();
                                   Close();
                              }
                              else
                                   UIAlter.OpenFail();
                         });
                    }, isShow);
               }
               else
                    Restriction(string.Format(msgNMoneyTips, isNoMoney ? msgMoney : string.Empty), msgVMoneyTips, isShow);

               labMessage.pivot = UIWidget.Pivot.Center;
          });
     }
     #endregion


     #region 物资
     /// <summary>
     /// 物资不足提示
     /// </summary>
     /// <param name="onBack"></param>
     /// <param name="StaticID">购买对应物品ID</param>
      public  void LoadMaterial(OnBack onBack, int StaticID,string name, bool isShow = true)
     {
          // The item is looked up by StaticID; if none comes back, nothing is loaded and the pivot
          // is left untouched.
          GoldShopMgr.GetInstance().GetShopItemByType(RewardType.Material, StaticID, item => {

               if (item != null)
               {
                    Load(_title, string.Format("[4d2d09][ff3600]{0}[-]数量不足，是否花费元宝 [ff3600]{1}[-] 购买{2}个？[-]", name, item.Price, item.BuyNum), () => {
                         GoldShopMgr.GetInstance().Buy(item, isfinish => {
                              if (isfinish)
                              {
                                   if (onBack != null)
                                        onBack();
                                   Close();
                              }
                              else
                                   UIAlter.OpenFail();
                         });
                    }, isShow);

                    labMessage.pivot = UIWidget.Pivot.Center;
               }
          });
     }
     #endregion

     /// <summary>
     /// 类型是功能限制 【如宝石出售限制】
     /// </summary>
     /// <param name="isShow"></param>
      public  void RestrictionTips(bool isShow)
     {
          Restriction(msgNTips, msgVTips, isShow);
     }

     /// <summary>
     /// 洗练次数提示
     /// </summary>
     /// <param name="isShow"></param>
      public  void ResetCardTips(bool isShow)
     {
          Restriction(msgNRTips, msgVRTips, isShow);
     }

      /// <summary>
      /// At the maximum VIP level confirming only closes the dialog; below it the VIP hint is
      /// appended, and confirming opens the add-gold screen before closing.
      /// </summary>
      public  void Restriction(string msgNTips, string msgVTips, bool isShow)
     {
          int viplv =Global.GetInstance().user.viplv  ;
          if (Global.GetInstance().vipData.IsMax(viplv))
          {
               // The texts go through string.Format with no arguments, so they must not contain
               // unescaped braces.
               Load(_title, string.Format(msgNTips), () => {
                    Close();
               }, isShow);
          }
          else
          {
               Load(_title, string.Format(msgNTips + msgVTips), () => {
                    InfoUIHelper.ShowAddGold();
                    Close();
               }, isShow);
          }
     }


     /// <summary>
     /// Restriction's parameters share these names and shadow the fields; RestrictionTips and
     /// ResetCardTips pass the fields in explicitly.
     /// </summary>
     private string msgNTips = "[4d2d09]限购次数已用完[-]";
     private string msgVTips = "\r\n[4d2d09]提升VIP等级可提高限购次数[-]";

     private string msgNRTips = "[4d2d09]本日洗练次数已用完[-]";
     private string msgVRTips = "\r\n[4d2d09]提升VIP等级可提高每日洗练次数[-]";

     /// <summary>
     /// 银币是否充足
     /// </summary>
     /// <param name="needPrice"></param>
     /// <param name="onBack"></param>
     private string EnoughMoney(int needPrice, OnBack onBack)
     {
          string enoughprice;
          if (needPrice > Global.GetInstance().user.money)
          {
               enoughprice = "[ff3600]" + needPrice + "[-]";

          }
          else
          {
               enoughprice = "[ff3600]" + needPrice + "[-]";
          }
          return enoughprice;
     }

     private void Update()
     {
          // Once the check reports true, the dialog closes, SetDefLab runs and the delegate is
          // dropped, so the check cannot fire again.
          if (guideChecked != null && guideChecked())
          {
               Close();
               SetDefLab();
               guideChecked = null;
          }
     }
}
