/*
 * Prayer tab with two options, equipment at itemList[0] and cards at itemList[1], each with a
 * one-draw and a ten-draw button. Opening waits on two separate loads: the prayer data, fetched
 * only when userPray is empty, and three backgrounds loaded one after another. Each load sets its
 * flag and calls LoadInfo, which finishes the open only when both are set. DoPray works out how
 * many draws must be paid, checks silver and confirms gold, then Pray sends the request and opens
 * PrayRewardUI with the result.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 祈福
/// </summary>
public class PrayUI : UIBaseTab
{
    #region//模块对象

    public UIBuyMessage buyMessage;

    public GameObject BuyOnceEquipBtn;
    public GameObject BuyTenEquipBtn;

    public GameObject BuyOnceCardBtn;

    public GameObject BuyTenCardBtn;

    public List<PrayItemCog> itemList;

    public PrayRewardUI rewardUI;

    public UIBackground goBG1;
    public UIBackground goBG2;
    public UIBackground goBG3;

    #endregion

    #region//构造/回调

    protected override void Awake()
    {
        base.Awake();
        // Handlers are bound once. They read itemList[i].pray at click time, so Refresh must have
        // filled the options first.
        UIEventListener.Get(BuyOnceEquipBtn).onClick = (obj) => { DoPray(1, itemList[0].pray); };
        UIEventListener.Get(BuyTenEquipBtn).onClick = (obj) => { DoPray(10, itemList[0].pray); };
        UIEventListener.Get(BuyOnceCardBtn).onClick = (obj) => { DoPray(1, itemList[1].pray); };
        UIEventListener.Get(BuyTenCardBtn).onClick = (obj) => { DoPray(10, itemList[1].pray); };
    }

    #endregion

    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        GuideMgr.GetInstance().SendGuideMsg("打开祈福界面");
        Refresh();
    }


    #region//方法
    /// <summary>
    /// 发送祈福
    /// </summary>
    /// <param name="count"></param>
    public void DoPray(int count, PrayItem pray)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击祈福一次");
        // A single draw is free when the option has at least one key chip. Ten draws always pay
        // for all ten. For example, count 1 with MaterialCount 2 gives Max(0, -1) = 0, the free
        // path; count 10 gives 10 whatever the chips.
        int NewCount = (count == 1 ? Mathf.Max(0, count - pray.MaterialCount) : count);
        if (NewCount == 0)
        {
            Pray(pray, count);//不需要消耗材料
            return;
        }

        int needsilver=pray.NeedMoney*NewCount;
        int needgold = pray.NeedGold * NewCount;

        //10次时打折
        if (NewCount==10) 
        {
            // Ten paid draws get 15% off, truncated: at 100 gold each, 1000 becomes 850.
            needsilver = (int)(needsilver * 0.85f);
            needgold = (int)(needgold * 0.85f);
        }
        //检测银币
        if (needsilver > 0 && !Global.GetInstance().user.CanDecMoney(needsilver))
        {
            InfoUIHelper.BuySilver(null);
            return;
        }
        
        //检测元宝
        if (needgold > 0)
        {
            buyMessage.Load(needgold, () =>
            {
                GuideMgr.GetInstance().SendGuideMsg("点击确认");
                // Gold is rechecked after the player confirms.
                if (!Global.GetInstance().user.CanDecGold(needgold))
                {
                    InfoUIHelper.BuyGlod(null);
                    return;
                }
                Pray(pray, count);
                buyMessage.SetShow(false); 
            },true);
        }
        else
        {
            Pray(pray, count);
        }
    }

    private void Pray(PrayItem pray, int count)
    {
        PrayHelper.DoPray(pray, count, Global.GetInstance().userPray, (dook) => 
              {
                  // The reward opens only when the request succeeded and produced rewards. After
                  // it opens, closing it reloads the options, the shared RewardInfo is cleared,
                  // and the chip counts are refreshed at once.
                  if (dook && !PrayHelper.RewardInfo.isEmpty)
                  {
                      rewardUI.TryOpen(PrayHelper.RewardInfo, (ui) =>
                      {
                          rewardUI.onClose = Refresh;
                          rewardUI.SetShow(true);
                          PrayHelper.RewardInfo.Clear();
                          RefreshInfo();
                      });
                  }
              });
    }

    private void RefreshInfo()
    {
        foreach (var item in itemList)
        { 
            item.Refresh();
        }
    }

    private void Refresh()
    {
        UserPray prayInfo = Global.GetInstance().userPray;
        List<PrayItem> prays = prayInfo.PrayList;
        for (int i = 0; i < itemList.Count; i++)
        {
            // prays must have at least as many entries as itemList, or indexing throws.
            itemList[i].SetInfo(prays[i]);
        }
    }

    /// <summary>
    /// 返回
    /// </summary>
    private void OnBack()
    {
        Global.GetInstance().userPray.LoadPrayInfo(MonoMainScene.mono, (loadok) =>
            {
                if (loadok)
                {
                    Refresh();
                }
            });
    }

    public void Clear()
    {
        rewardUI.SetShow(false);
    }

    #endregion


    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // Data already present skips the network fetch, and netok is set right away.
        if (Global.GetInstance().userPray.IsNull)
        {
            Global.GetInstance().userPray.LoadPrayInfo(MonoMainScene.mono, (loadok) =>
            {
                if (loadok)
                {
                    netok = true;
                    LoadInfo(callback);
                }
            });
        }
        else 
        {
            netok = true;
            LoadInfo(callback);
        }

        goBG1.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            goBG2.LoadDynamicSprite(MonoMainScene.mono, () =>
            {
                goBG3.LoadDynamicSprite(MonoMainScene.mono, () =>
                {
                    assetok = true;
                    LoadInfo(callback);
                });
            });
        });
    }

    /// <summary>
    /// LoadInfo resets both flags after it completes, so the next open waits for both loads again.
    /// </summary>
    private bool netok=false;
    private bool assetok=false;

    public void LoadInfo(opencallback callback)
    {
        if (netok && assetok)
        {
            netok = false;
            assetok = false;
            base.OnTryOpen(null, callback);
        }
    }


    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(this.gameObject, bshow);
        // Showing or hiding the tab also hides the reward popup.
        rewardUI.SetShow(false);
    }
}
