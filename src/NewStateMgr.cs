/*
 * Decides where "new" markers appear, using a state record loaded from the server together with
 * live checks on other game managers. CheckAndLoad reuses the record until it is older than
 * LOAD_DEALY ticks, while ForceLoad always requests it again. The HasNewState overloads map a town
 * building, a state type, a main button or a guild NPC to counters on the record or to helper
 * checks. Most branches read stateItem directly, so a load or CheckAndLoad must have created it
 * first. The chest answer is cached in chestState and recomputed only after a ForceRefresh resets
 * it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewStateMgr
{
    /// <summary>
    /// DateTime ticks are 100 ns, so 100,000,000 ticks is 10 seconds.
    /// </summary>
    private const long LOAD_DEALY = 100000000L;

    public NewStateItem stateItem;
    /// <summary>
    /// Stamped when a request is made, not when its reply arrives.
    /// </summary>
    private DateTime _lastLoadTime;
    /// <summary>
    /// 0 means not yet checked, 1 means a chest was found, -1 means none.
    /// </summary>
    private int chestState;
    /// <summary>
    /// Written on every HasEvolutionCard call and read back only there.
    /// </summary>
    private bool _hasECard;

    #region 构造函数

    public NewStateMgr() { }

    private static NewStateMgr _instance = null;
    public static NewStateMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new NewStateMgr();
        }
        return _instance;
    }

    #endregion

    #region 加载

    // 从服务器加载数据
    private void LoadState(MonoBehaviour mono, OnBack onBack)
    {
        // The callback runs whether or not the request completed; a failed reply leaves stateItem
        // as it was.
        NetManager.GetNewState(mono, (receive) =>
        {
            if (receive.isComplate)
            {
                // Needed when ForceLoad is the first load, because only CheckAndLoad creates the
                // record up front.
                if (this.stateItem == null)
                {
                    stateItem = new NewStateItem();
                }
                this.stateItem.Deserialize(receive.body);
            }

            // 回调
            onBack();
        });
    }

    // 强制重新加载
    public void ForceLoad(MonoBehaviour mono, OnBack onBack)
    {
        this.LoadState(mono, onBack);
        this._lastLoadTime = DateTime.Now;
    }

    // 强制重新加载并更新状态
    public void ForceRefresh(MonoBehaviour mono)
    {
        this.ForceLoad(mono, () =>
        {
            // The chest cache is reset before the event fires, so listeners re-scan materials when
            // they query again.
            this.chestState = 0;
            Global.GetInstance().Event_NewStateUpdate.dispatch();
        });
    }

    // 强制刷新状态(必须已经加载好数据)
    public void ForceRefresh()
    {
        // Uses the record already in memory; no request is made.
        this.chestState = 0;
        Global.GetInstance().Event_NewStateUpdate.dispatch();
    }

    // 检查并加载(可能会用本地缓存)
    public void CheckAndLoad(MonoBehaviour mono, OnBack onBack)
    {
        bool needLoad = false;

        // 如果数据为空需要加载
        if (this.stateItem == null)
        {
            // Creating the record here means a second CheckAndLoad within 10 seconds takes the
            // timer branch and does not send a second request.
            this.stateItem = new NewStateItem();
            needLoad = true;
        }
        // 时间超期需要加载
        else if (DateTime.Now.Ticks - this._lastLoadTime.Ticks > LOAD_DEALY)
        {
            needLoad = true;
        }

        if (needLoad)
        {
            this.LoadState(mono, onBack);
            this._lastLoadTime = DateTime.Now;
        }
        else
        {
            // Data is fresh enough, so the callback runs immediately with the cached record.
            onBack();
        }
    }

    #endregion

    #region 获取状态
    public bool HasNewState(TownMapItemCog cog)
    {
        switch (cog.type)
        {
            case TownMapItemType.huanggong:
                // The palace combines the daily and honor counters with the daily-active reward
                // check.
                return (this.stateItem.DayTask > 0 || this.stateItem.HonorTask > 0 || Global.GetInstance().userDayActive.CanGetActive());
            case TownMapItemType.mingxing:
                return (this.stateItem.GuildBoss > 0 || this.stateItem.GuildGame > 0 || this.stateItem.GuildGameBoss > 0 || this.stateItem.GuildGameBossReward > 0);
            case TownMapItemType.chucun:
                return HasChest();
            case TownMapItemType.xiuxiantan:
                return HasEvolutionCard();
            case TownMapItemType.kezhan:
                return HasInnState();
            case TownMapItemType.lianhunge:
                return HasWakeCard();
            default:
                return false;
        }
    }

    public bool HasNewState(E_NewState_Type type)
    {
        switch (type)
        {
            case E_NewState_Type.DayReward:
                return Global.GetInstance().userDayReward.CanReward;
            case E_NewState_Type.DayTask:
                return (this.stateItem.DayTask > 0 || Global.GetInstance().userDayActive.CanGetActive());
            case E_NewState_Type.HonorTask:
                return (this.stateItem.HonorTask > 0);
            case E_NewState_Type.GuildBoss:
                return (this.stateItem.GuildBoss > 0);
            case E_NewState_Type.NewEmail:
                return (this.stateItem.EmailCount > 0);
            case E_NewState_Type.HasChest:
                return HasChest();
            case E_NewState_Type.GuildApply:
                return Global.GetInstance().userGuild.HasApplyMember;
            case E_NewState_Type.CanEvolutionCard:
                return HasEvolutionCard();
            case E_NewState_Type.AddFriend:
                return (this.stateItem.FriendCount > 0);
            case E_NewState_Type.ReqHelp:
                return (this.stateItem.ReqHelp > 0);
            case E_NewState_Type.BattleTeam:
                return HasBattleTeam();
            case E_NewState_Type.GuildSuperBoss:
                return this.stateItem.GuildGameBossReward > 0;
            case E_NewState_Type.ActivitiesTips:
                // Driven by the server note tip list rather than by the loaded record.
                return ServerNoteInfo.activeListTips.Count > 0;
            default:
                return false;
        }
    }

    public bool HasNewState(MainBtnClickCog cog)
    {
        switch (cog.btnType)
        {
            case MainBtnType.GuildWar:
                return (this.stateItem.GuildGame > 0);
            case MainBtnType.Map:
                return Global.GetInstance().usertask.HasTask();
            case MainBtnType.Friend:
                return (this.stateItem.FriendCount > 0);
            case MainBtnType.Member:
                return Global.GetInstance().userGuild.HasApplyMember;
            case MainBtnType.Team:
                return HasBattleTeam();
            default:
                return false;
        }
    }
    public bool HasNewState(GuildNpcCog cog)
    {
        GuildNpcType type = cog.npcData.Type;
        switch (type)
        {
            case GuildNpcType.GuildSuperBoss:
                return this.stateItem.GuildGameBoss > 0 || this.stateItem.GuildGameBossReward > 0;
            default:
                return false;
        }
    }

    private bool HasChest()
    {
        // The material list is scanned once; the answer persists until ForceRefresh sets
        // chestState back to 0.
        if (this.chestState == 0)
        {
            // Set before scanning, so an empty list or no chest leaves -1 and is not scanned
            // again.
            this.chestState = -1;
            List<CardMaterial> list = MaterialManager.GetAllMaterial();
            foreach (var item in list)
            {
                if (item.Type == RewardType.Chest)
                {
                    this.chestState = 1;
                    break;
                }
            }
        }

        return (this.chestState == 1);
    }

    private bool HasEvolutionCard()
    {
        // Recomputed on every call; the stored flag is not used as a cache.
        this._hasECard = RoleCardHelper.RefreshCanDoEvolution(Global.GetInstance().rolecards);
        return this._hasECard;
    }

    private bool HasWakeCard()
    {
        return RoleCardHelper.RefreshCanWake(Global.GetInstance().rolecards);
    }

    private bool HasBattleTeam()
    {
        int max = Global.GetInstance().user.GetTeamMaxNum();
        int needNum = Global.GetInstance().rolecards.GetFightCardList(true, 1).Count;
        int more = Global.GetInstance().rolecards.idleTeamCards.Count;

        BaseGuide guideGM = GuideMgr.GetInstance().GetGuide((int)E_GuideType.GM);

        // A marker needs a free team slot (max above current fighters) and at least one idle card,
        // plus the same GM-guide gate used in NewGameHelper. For example, max 5, 4 fighters, 2
        // idle and level 7 gives true.
        return (max > needNum && more > 0 && (Global.GetInstance().user.lv > 5 || guideGM == null || guideGM.IsOver || guideGM.IsSleep || guideGM.NowID > 10127));
    }

    private bool HasInnState()
    {
        DateTime dayTime = Global.GetInstance().user.workTime;
        // Once the work end time is before server time, WorkFinish is set locally and stays 1
        // until the next load overwrites it.
        if (dayTime != DateTime.MinValue && dayTime < GameHeartMgr.GetInstance().ServerTime)
        {
            this.stateItem.WorkFinish = 1;
        }

        // These fields must equal 1 exactly, unlike the greater-than-zero tests elsewhere.
        return (this.stateItem.WorkFinish == 1 || this.stateItem.RobFight == 1 || this.stateItem.ReqHelp == 1);
    }

    public void InnForceRefresh()
    {
        DateTime dayTime = Global.GetInstance().user.workTime;
        // Clearing workTime stops HasInnState from setting WorkFinish again; a flag it already set
        // remains until the next load.
        if (dayTime != DateTime.MinValue && dayTime < GameHeartMgr.GetInstance().ServerTime)
        {
            Global.GetInstance().user.workTime = DateTime.MinValue;
        }
    }
    #endregion
}
