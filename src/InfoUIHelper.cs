/*
 * Static helpers that the game's screens call to check whether the player can afford or is allowed
 * an action, to open the matching purchase or hint dialog when not, and to open or close panels of
 * the current GameMainScene. Most methods look up the current scene through
 * MonoMainScene.GetNowScene<GameMainScene>() and read player state from Global.GetInstance().user.
 * Most checks return true when the caller may go on and show their dialog as a side effect when
 * returning false, but BagCountView and HasOpenFun return true when they have taken over with a
 * dialog. The network calls (team lookup, friend request, battle start) open the UIAlter wait
 * overlay before sending.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InfoUIHelper
{
    /// <summary>
    /// Holds the last team fetched by LookTeam; it is replaced on each successful lookup and left
    /// as it was when the lookup returns null.
    /// </summary>
    public static UserTeam friendTem;

    /// <summary>
    /// 查看门派的信息
    /// </summary>
    /// <param name="PlayerId">目标ID</param>
    public static void LookTeam(int PlayerId, bool isInns)
    {
        UIAlter.Open();
        // isInns is passed through unchanged to GetUserTeam; the wait overlay opened above is
        // closed first in the callback, whether or not a team came back.
        TeamDataManage.GetUserTeam(MonoMainScene.mono, PlayerId, (userTeam) =>
        {
            UIAlter.Close();
            if (userTeam != null)
            {
                var scene = MonoMainScene.GetNowScene<GameMainScene>();
                friendTem = new UserTeam();
                friendTem = userTeam;
                scene.SetOtherTeamDlgShow(true, userTeam);
            }
        }, isInns);
    }

    /// <summary>
    /// 结交好友
    /// </summary>
    /// <param name="PlayerId">目标ID</param>
    public static void AddFriend(int PlayerId, OnBack onFinish)
    {
        UIAlter.Open();
        // Both string arguments are empty, so only PlayerId identifies the target; onFinish runs
        // before the confirmation text is shown.
        NetManager.AddFriend(MonoMainScene.mono, string.Empty, string.Empty, PlayerId, new NetManager.callback(
            (receive) =>
            {
                if (onFinish != null) onFinish();
                UIAlter.ShowInfo("申请添加成功");
            }));
    }


    /// <summary>
    /// 判断是否购买背包数量
    /// </summary>
    public static bool BagCountView()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyBagMessage;
        return BagCountView(uiMessage);
    }

    /// <summary>
    /// Returns true when user.hasBagCount is false and the buy-bag prompt has been shown; its
    /// confirm button closes the guild boss, copy level info and gold shop panels before opening
    /// the bag, so the bag is the panel left in front. Returns false, showing nothing, otherwise.
    /// </summary>
    public static bool BagCountView(UIBuyBagMessage uiMessage)
    {
        if (!Global.GetInstance().user.hasBagCount)
        {
            uiMessage.LoadBag(null, () =>
            {
                uiMessage.Close();
                var scene = MonoMainScene.GetNowScene<GameMainScene>();
                scene.SetGuildBossUIShow(false, null);
                scene.SetCopyLevelInfoUIShow(false);
                scene.SetGoldShopUIShow(false);
                scene.SetBagUIShow(true);
            }, true);
            return true;
        }
        return false;
    }


    /// <summary>
    /// 好友数量达到最大,false是达到
    /// </summary>
    public static bool HasFriendCount()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyMessage;
        // Inverted sense: false means the friend list is at its maximum and the buy-friend-slot
        // prompt was opened, true means another friend can be added.
        if (Global.GetInstance().userfriend.IsMaxFriendCount)
        {
            uiMessage.LoadAddFriendCount(null,true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Uses the current scene's uiBuyMessage as the dialog to show.
    /// </summary>
    public static bool HasSP(int decsp)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyMessage;
        return HasSP(decsp, uiMessage);
    }

    /// <summary>
    /// false 是没次数，true 是有次数
    /// </summary>
    public static bool HasSPCopy(UIBuyMessage uiMessage)
    {
        // AttackCopyLevel is the pending copy level; when it is null there is no cost to check and
        // true is returned. When its decsp cost cannot be met, the pending level is cleared to
        // null before returning false.
        var copy = Global.GetInstance().AttackCopyLevel;
        if (copy != null)
            if (!HasSP(copy.decsp, uiMessage))
            {
                Global.GetInstance().AttackCopyLevel = null; return false;
            }
        return true;
    }

    /// <summary>
    /// 判断是否拥有次数，如果false是没有，true是有
    /// </summary>
    public static bool HasSP(int decsp, UIBuyMessage uiMessage)
    {
        // user.hasSP decides whether decsp can be spent; on false the buy prompt opens and the
        // caller must not go on.
        if (!Global.GetInstance().user.hasSP(decsp))
        {
            uiMessage.LoadHasSP(null,true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// On confirm the prompt closes, the main UI closes, then ShowAddGold opens the gold shop on
    /// its add-gold page, unless NewGameHelper.CanBuyShopItem2 returns false, in which case nothing
    /// opens.
    /// </summary>
    public static void BuyGlod(OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyMessage;
        uiMessage.Load("[4d2d09]元宝不足，是否前往充值界面购买元宝[-]", () =>
        {
            uiMessage.Close();
            scene.CloseMainUI();
            ShowAddGold();
        }, true);
    }

    /// <summary>
    /// 银子是否足够
    /// </summary>
    public static bool HasSilver(int decsp)
    {
        return HasSilver(decsp, null);
    }

    /// <summary>
    /// A cost equal to the balance passes: with money 500, decsp 500 returns true, while decsp 501
    /// opens the silver prompt with onBack and returns false.
    /// </summary>
    public static bool HasSilver(int decsp,OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyMessage;
        if (Global.GetInstance().user.money < decsp)
        {
            uiMessage.LoadSilver(onBack, true);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Opens the same silver dialog as HasSilver without any balance check, passing false as an
    /// extra third argument.
    /// </summary>
    public static void BuySilver(OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var uiMessage = scene.uiBuyMessage;
        uiMessage.LoadSilver(onBack,true,false);
    }

    public static bool IsOpenFun(OpenFunType type)
    {
        return IsOpenFun(type, true);
    }

    /// <summary>
    /// When the feature is still locked and showinfo is set, the hint is built from the
    /// open-function table entry's Name and Intro; a missing entry shows nothing, and false is
    /// returned either way.
    /// </summary>
    public static bool IsOpenFun(OpenFunType type, bool showinfo)
    {
        if (Global.GetInstance().user.IsOpenFun(type))
            return true;
        else
        {
            if (showinfo)
            {
                var item = Global.GetInstance().openFunData.GetOpenFun((int)type);
                if (item != null)
                    UIAlter.ShowInfo(item.Name + " " + item.Intro);
            }
        }
        return false;
    }

    /// <summary>
    /// Maps each town building to the feature that unlocks it and checks without showing a hint;
    /// building types without a case count as open.
    /// </summary>
    public static bool IsOpenFun(TownMapItem item)
    {
        switch (item.itemtype)
        {
            case TownMapItemType.hanlinyuan:
                return IsOpenFun(OpenFunType.SkillMain, false);
            case TownMapItemType.tiejiangpu:
                return IsOpenFun(OpenFunType.EquipLvUp, false);
            case TownMapItemType.xiandouchang:
                return IsOpenFun(OpenFunType.Arena, false);
            case TownMapItemType.lianhunge:
                return IsOpenFun(OpenFunType.ResetAptitude, false);
            case TownMapItemType.mingxing:
                return IsOpenFun(OpenFunType.Guild, false);
            case TownMapItemType.tongtianta:
                return IsOpenFun(OpenFunType.Babel, false);
            case TownMapItemType.nanbeishanghui:
                return IsOpenFun(OpenFunType.NSShop, false);
            case TownMapItemType.kezhan:
                return IsOpenFun(OpenFunType.Inn, false);
            case TownMapItemType.xianfu:
                return IsOpenFun(OpenFunType.EEquip, false);
            case TownMapItemType.yinmishanghui:
                return IsOpenFun(OpenFunType.SShop, false);
            default:
                return true;
        }
    }

    /// <summary>
    /// 判断是否显示解锁功能
    /// </summary>
    /// <returns>true 是没有显示，false是有显示</returns>
    public static bool HasOpenFun()
    {
        // Returns false when the current scene is not a GameMainScene, since there is no uiOpenFun
        // panel to show.
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            var uiMessage = scene.uiOpenFun;
            return HasOpenFun(uiMessage);
        }
        return false;
    }

    /// <summary>
    /// Handles the first entry of user.newOpenFuns and then sets the whole list to null; returns
    /// true whenever the list had entries, even if nothing was shown.
    /// </summary>
    public static bool HasOpenFun(UIMessage uiMessage)
    {
        var openTypes = Global.GetInstance().user.newOpenFuns;
        if (openTypes != null && openTypes.Count > 0)
        {
            var type = openTypes[0];
            var openItem = Global.GetInstance().openFunData.GetOpenFun((int)type);
            // OpenType 0 uses the plain message box with its alternate button layout, switched
            // back once the box closes; a positive OpenType uses the uiOpenFunTips panel; a
            // negative one shows nothing.
            if (openItem.OpenType == 0)
            {
                uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
                    uiMessage.SetBtnType(true);
                uiMessage.Load(openItem.Name, () =>
                {
                    uiMessage.Close(() =>
                    {
                        uiMessage.SetBtnType(false);
                    });
                    // When the entry has IsBackMain 1 and a window state is active, the state is
                    // reset to GameMain; a None state is left as is.
                    if (openItem.IsBackMain == 1 && Global.GetInstance().gamewindowstate != GameWindowState.None)
                    {
                        Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                    }
                }, true);
            }
            else if (openItem.OpenType > 0)
            {
                Debug.Log("openItem.OpenType > 0");
                var scene = MonoMainScene.GetNowScene<GameMainScene>();
                scene.uiOpenFunTips.Load(openItem, () =>
                {
                    scene.uiOpenFunTips.Close();
                    // With no window state the town UI is refreshed instead of changing the state.
                    if (Global.GetInstance().gamewindowstate == GameWindowState.None)
                    {
                        scene.townui.Refresh();
                    }
                    else
                    {
                        if (openItem.IsBackMain == 1 && Global.GetInstance().gamewindowstate != GameWindowState.None)
                        {
                            Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                        }
                    }
                });
            }
            else
            {
                // Only when another entry follows is the current one removed and the method run
                // again for the next; a single negative-type entry shows nothing.
                if (openTypes.Count > 1)
                {
                    openTypes.Remove(type);
                    InfoUIHelper.HasOpenFun(uiMessage);
                }
            }
            Global.GetInstance().user.newOpenFuns = null;
            return true;
        }
        return false;
    }
    //攻击该目标
    public static void AtkArena(int PlayerId)
    {
        // The rank comes from the arena main panel's LookRank, falling back to the ranking panel's
        // LookRank when that is 0. If the arena panel is not active or both ranks are 0, only the
        // arena-only message is shown.
        var mainScene = MonoMainScene.GetNowScene<GameMainScene>();
        if (mainScene != null && mainScene.arenaMainUI.uiArenaMain.activeSelf)
        {
            int rank = mainScene.arenaMainUI.uiArenaMain.LookRank;
            if (rank == 0) rank = mainScene.arenaMainUI.uiArenaRank.LookRank;
            if (rank != 0)
            {
                mainScene.arenaMainUI.uiArenaMain.AtkArena(rank);
                return;
            }
        }
        UIAlter.ShowInfo("只能在竞技场中挑战");
    }


    /// <summary>
    /// 显示升级界面
    /// </summary>
    public static void ShowLvUp(OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        // The first callback is empty; the second closes the level-up panel and then runs onBack.
        scene.uiLvUpControl.Load(
            () =>
            {
            },
            () =>
            {
                scene.uiLvUpControl.Close();
                if (onBack != null) onBack();
            });
    }

    public static void LoadLvUp()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.uiLvUpControl.LoadImg();
    }

    public static void LoadLvUp(OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.uiLvUpControl.LoadImg(onBack);
    }

    public static void ShowRaidAccout(Raidfield battlefield, OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.raidAccoutUI.Load(battlefield,
            () =>
            {
            },
            () =>
            {
                // When hasLvUp is set after the result panel closes, the level-up panel is shown
                // and given onBack, so onBack runs only after that panel closes.
                scene.raidAccoutUI.Close(() =>
                {
                    if (scene.raidAccoutUI.hasLvUp)
                        ShowLvUp(onBack);
                    else if (onBack != null)
                        onBack();
                });
            });
    }

    public static void CloseRaidAccout(OnBack onBack)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.raidAccoutUI.Close(onBack);
    }

    public static void InfoRaidAccout()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        var user = Global.GetInstance().user;
        // Seeds the raid result panel with the user's current experience rate and level.
        scene.raidAccoutUI.Init(user.GetExpRate(), user.lv);
    }

    /// <summary>
    /// 加载时间
    /// </summary>
    public static TimeSpan LoadStopWatch(TimeSpan time, DateTime loadTime, UILabel labTime, OnBack onBack)
    {
        // Time left is the full duration minus the server time elapsed since loadTime: time 10
        // minutes with loadTime 4 minutes before ServerTime gives 6 minutes, which the label's
        // UIStopWatch counts down before calling onBack. At zero or below onBack runs at once and
        // that non-positive span is returned.
        var offTime = GameHeartMgr.GetInstance().ServerTime.Subtract(loadTime);
        offTime = time - offTime;
        if (offTime.Ticks > 0)
        {
            var stopWatch = labTime.GetComponent<UIStopWatch>();
            stopWatch.BeginToSecond(MonoMainScene.mono, offTime, onBack);
        }
        else
        {
            if (onBack != null) onBack();
        }
        return offTime;
    }

    public static void SetAlpha(GameObject go, bool isShow, UIEventListener.VoidDelegate onClick)
    {
        // The click handler is attached in both states; only the alpha changes, to 0.4 when isShow
        // is false, so a dimmed button still receives clicks.
        UIEventListener.Get(go).onClick = onClick;
        if (isShow)
        {
            go.GetComponent<UISprite>().alpha = 1;
        }
        else
        {
            go.GetComponent<UISprite>().alpha = 0.4f;
        }
    }

    /// <summary>
    /// Same as the GameObject overload, for an already fetched UISprite.
    /// </summary>
    public static void SetAlpha(UISprite go, bool isShow, UIEventListener.VoidDelegate onClick)
    {
        UIEventListener.Get(go.gameObject).onClick = onClick;
        if (isShow)
        {
            go.alpha = 1;
        }
        else
        {
            go.alpha = 0.4f;
        }
    }


    public static void FailState()
    {
        // Acts only in the main scene with ChangeWindow set: it clears ChangeWindow and Lock and
        // puts the window state back to GuildMap if it was GuildWar, otherwise to GameMain.
        if (MonoMainScene.NowScene == ScenesID.GameMain)
        {
            var scene = MonoMainScene.GetNowScene<GameMainScene>();
            if (scene.ChangeWindow)
            {
                scene.ChangeWindow = false;
                scene.Lock = false;
                if (Global.GetInstance().gamewindowstate == GameWindowState.GuildWar)
                {
                    Global.GetInstance().gamewindowstate = GameWindowState.GuildMap;
                }
                else
                {
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                }
            }
        }
    }

    public static void ShowGoldShop()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            scene.SetGoldShopUIShow(true, GoldShopDlgShowState.GoldShop);
        }
    }

    public static void ShowAddGold()
    {
        // Returns without opening anything when NewGameHelper.CanBuyShopItem2 returns false.
        if (!NewGameHelper.CanBuyShopItem2()) return;
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            scene.SetGoldShopUIShow(true, GoldShopDlgShowState.AddGold);
        }
    }

    public static void ShowDayReward()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            scene.SetDayRewardUIShow(true);
        }
    }

    public static void ShowVIPDes(int viplv)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            scene.uiVipDes.Load(viplv);
        }
    }

    public static UITips GetUITips()
    {
        // Picks the tips panel of whichever scene type mono is and records in the static
        // UITips.isBattel whether it is the battle scene; for any other scene null is returned and
        // isBattel is left unchanged.
        var mono = MonoMainScene.mono;
        if (mono is GameMainScene)
        {
            UITips.isBattel = false;
            return (mono as GameMainScene).uiTips;
        }
        else if (mono is BattleMainScene)
        {
            UITips.isBattel = true;
            return (mono as BattleMainScene).uiTips;
        }
        return null;
    }

    /// <summary>
    /// 切换为战斗状态
    /// </summary>
    public static void BeAttack()
    {
        // Clears the task fight failure flag before the battle request is sent.
        Global.GetInstance().taskFightFail = false;
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        scene.uiBlackCloud.Init();
        UIAlter.Open();
        BattleManager.GetInstance().BeBattle((isSuc) =>
        {
            // On success the wait overlay is hidden without closing and the black cloud transition
            // plays before the battle scene opens; without a main scene the battle scene opens at
            // once. On failure a warning is logged and the fail alert shown.
            if (isSuc)
            {
                if (scene != null)
                {
                    UIAlter.HideNoClose();
                    scene.uiBlackCloud.Play(() =>
                    {
                        MonoMainScene.GetNowScene().OpenScenes(ScenesID.BattleMain);
                    });
                }
                else
                {
                    MonoMainScene.GetNowScene().OpenScenes(ScenesID.BattleMain);
                }
            }
            else
            {
                Trace.LogWarning("BeBattleFail");
                UIAlter.OpenFail();
            }
        });
    }

    public static void ShowSysNote()
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            scene.uiSysNote.Play();
        }
    }


    public static void ClearGuide()
    {
        // Sets the cached fan, fan application and guild lists to null.
        GuildDataManager.fansList = null;
        GuildDataManager.fansApplyList = null;
        GuildDataManager.guildList = null;
    }

    
    public static void ChangeStar()
    {
        // Reloads the user's guild and refreshes the guild map NPCs only when the load succeeds.
        GuildDataManager.LoadGuild(MonoMainScene.mono, Global.GetInstance().userGuild, (loadok) =>
        {
            if (loadok)
            {
                MonoMainScene.GetNowScene<GameMainScene>().guildMapUI.RefreshNpc();
            }
        });
    }


    /// <summary>
    /// 发送私聊信息
    /// </summary>
    public static void SendPrivChat(Chat user)
    {
        var scene = MonoMainScene.GetNowScene<GameMainScene>();
        if (scene != null)
        {
            // If the chat panel is already open on the private tab only the target user is
            // switched; otherwise the chat panel opens with that user.
            if (scene.chatMainUI.isOpen && scene.chatMainUI.dlgstate == ChatType.Private)
            {
                scene.chatMainUI.uiChatList.uiChatNameList.SetUser(user);
            }
            else
            {
                scene.SetChatMainUIShow(true, user);
            }
        }
    }

}
