/*
 * Starts a battle of one of several kinds and prepares its data for playback. BeBattle checks
 * pending requests held on Global in a fixed order, clears the one-shot request it takes, records
 * the battle type and background, and sends the matching network request. Copy level replies go to
 * Deserialize, scout boss replies to onScoutWar and all other kinds to PKDeserialize. Each handler
 * builds nowBattlefield, runs Refresh to raise the refresh flags for that type, then calls
 * LoadBigSpace to preload effect assets before the stored onFinish callback receives true.
 * Incomplete or throwing replies pass false instead, and ClearBigSpace later unloads the effects
 * from the last LoadBigSpace.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// 战斗管理类
/// </summary>
public class BattleManager
{
    /// <summary>
    /// Single shared instance, created on the first GetInstance call; the methods below write
    /// several results through GetInstance(), so they land on this instance.
    /// </summary>
    private static BattleManager _impl;
    /// <summary>
    /// 重置效果
    /// </summary>
    public bool IsReset;
    /// <summary>
    /// 战斗类型
    /// </summary>
    public BattleType nowType;
    /// <summary>
    /// 当前的战斗数据
    /// </summary>
    public Battlefield nowBattlefield;
    /// <summary>
    /// 战斗背景图名字
    /// </summary>
    public string BGName;
    /// <summary>
    /// Scale mode for the background; BeBattle resets it to Scale on every call and switches it to
    /// NoScale for scout bosses and for a selected copy level.
    /// </summary>
    public UIRootAuto.AutoType BGScaleType;
    /// <summary>
    /// OldLv and OldExpRate are a snapshot of the user's level and experience rate, taken at the
    /// start of BeBattle before the battle request is sent.
    /// </summary>
    public int OldLv;
    public float OldExpRate;
    public EnemyBattleItem enemyBattle = new EnemyBattleItem();
    /// <summary>
    /// 战斗回调
    /// </summary>
    private OnFinish onFinish;
    /// <summary>
    /// 获胜的扇将名字
    /// </summary>
    public string WinName;
    /// <summary>
    /// 获取的铜币
    /// </summary>
    public int AddSilver;
    /// <summary>
    /// 获取的声望
    /// </summary>
    public int AddPrestige;
    /// <summary>
    /// 获取经验
    /// </summary>
    public int AddExp;
    /// <summary>
    /// 是否第一次战斗
    /// </summary>
    public bool IsFrist = false;
    /// <summary>
    /// 是否是普通关卡
    /// </summary>
    public bool IsNormalCopy = false;
    /// <summary>
    /// 跳过功能是否开启
    /// </summary>
    public bool IsFunOpen;
    /// <summary>
    /// 是否是活动副本
    /// </summary>
    public bool IsActiveCopy = false;

    /// <summary>
    /// Set to false when a star boss fight is requested and set to the battle's IsWin in Refresh;
    /// no other battle type changes it.
    /// </summary>
    public bool IsBossSuc = false;

    public BattleManager()
    {

    }

    /// <summary>
    /// 获取实例
    /// </summary>
    /// <returns></returns>
    public static BattleManager GetInstance()
    {
        if (_impl == null)
        {
            _impl = new BattleManager();
        }
        return _impl;
    }

    /// <summary>
    /// 发动战斗
    /// </summary>
    /// <param name="onFinish">结束回调</param>
    public void BeBattle(OnFinish onFinish)
    {
        // The jump function is only queried until it reports true; after that the cached true
        // value is kept for later battles.
        if (!IsFunOpen)
        {
            IsFunOpen = Global.GetInstance().user.IsOpenFun(OpenFunType.Jump);
        }
        OldLv = Global.GetInstance().user.lv;
        OldExpRate = Global.GetInstance().user.GetExpRate();
        // The request sources are read up front; the branches below take the first active one in
        // this order, so a pending arena rank wins over every later source.
        int Arank = Global.GetInstance().BattleRank;
        GuildBossItem ScoutBoss = Global.GetInstance().AttackGuildEnemy;
        BGName = "arenaBG";
        BGScaleType = UIRootAuto.AutoType.Scale;
        this.onFinish = onFinish;
        // Rewards shown for the previous battle are zeroed before the new request goes out.
        GetInstance().AddExp=0;
        GetInstance().AddPrestige =0;
        GetInstance().AddSilver=0;
        // Each one-shot request is cleared before its network call, so a later BeBattle call falls
        // through to the next source instead of replaying it.
        if (Arank!=0)
        {
            Global.GetInstance().BattleRank = 0;
            nowType = BattleType.Arena;
            NetManager.ArenaChallenge(MonoMainScene.mono,Arank, PKDeserialize);
        }
        else if(Global.GetInstance().AttackBabel)
        {
            Global.GetInstance().AttackBabel = false;
            nowType = BattleType.Babel;
            NetManager.AttackBabel(MonoMainScene.mono, PKDeserialize);
        }
        else if (Global.GetInstance().ArenaFightRecordID>0)
        {
            int id = Global.GetInstance().ArenaFightRecordID;
            Global.GetInstance().ArenaFightRecordID = 0;
            nowType = BattleType.ArenaFightRecord;
            ArenaNetManager.FightRecord(MonoMainScene.mono, id, PKDeserialize);
        }
        else if (Global.GetInstance().RobFightRecordID>0)
        {
            int id = Global.GetInstance().RobFightRecordID;
            Global.GetInstance().RobFightRecordID = 0;
            nowType = BattleType.RobFightRecord;
            NetManager.RobFightRecord(MonoMainScene.mono, id, PKDeserialize);
        }
        else if (ScoutBoss!=null)
        {
            nowType = BattleType.Scout;//扫荡boss
            BGName = "2001";
            BGScaleType = UIRootAuto.AutoType.NoScale;
            // With old guild info the request carries no boss ID; otherwise the selected boss's ID
            // is sent.
            if (Global.GetInstance().userGuild.isOldInfo)
            {
                NetManager.ScoutBossWar(MonoMainScene.mono, onScoutWar);
            }
            else
            {
                NetManager.ScoutBossWar(MonoMainScene.mono, ScoutBoss.ID, onScoutWar);
            }
        }
        else if(Global.GetInstance().AttackStarWar)
        {
            Global.GetInstance().AttackStarWar = false;
            nowType = BattleType.StarWar;
            NetManager.AttackStarWar(MonoMainScene.mono, PKDeserialize);
        }
        else if (Global.GetInstance().AttackStarBoss)
        {
            Global.GetInstance().AttackStarBoss = false;
            nowType = BattleType.StarBoss;
            IsBossSuc = false;
            NetManager.StarFightBoss(MonoMainScene.mono, PKDeserialize);
        }
        else if (Global.GetInstance().NormalFightRecordID>0)
        {
            int id = Global.GetInstance().NormalFightRecordID;
            Global.GetInstance().NormalFightRecordID = 0;
            nowType = BattleType.NormalFightRecord;
            NetManager.FightRecord(MonoMainScene.mono, id, 1, PKDeserialize);
        }
        else if (Global.GetInstance().BossFightRecordID > 0)
        {
            int id = Global.GetInstance().BossFightRecordID;
            Global.GetInstance().BossFightRecordID = 0;
            nowType = BattleType.BossFightRecord;
            NetManager.FightRecord(MonoMainScene.mono, id, 2, PKDeserialize);
        }
        else if (Global.GetInstance().InnRobID>0)
        {
            int id = Global.GetInstance().InnRobID;
            Global.GetInstance().InnRobID = 0;
            nowType = BattleType.InnRob;
            NetManager.RobFight(MonoMainScene.mono, id, PKDeserialize);
        }
        else
        {
            // Fallback when no other request is pending: a copy level battle, answered by
            // Deserialize rather than PKDeserialize.
            nowType = BattleType.Copy;
            CopyLevelData selectCopy = Global.GetInstance().AttackCopyLevel;
            // With no copy level selected the flags are false and the 1101 default is used.
            IsFrist = selectCopy != null && selectCopy.StarCount == 0;
            IsNormalCopy = selectCopy != null && selectCopy.father.IsNormalCopy;
            IsActiveCopy = selectCopy != null && selectCopy.father.IsActiveCopy;
            int AttackCopy = 1101;
            if (selectCopy != null)
            {
                AttackCopy = selectCopy.nowid;
                BGName = selectCopy.father.bg;
                BGScaleType = UIRootAuto.AutoType.NoScale;
            }
            // Without a selected helper, -1 is sent as the helper ID; listID is always -1 here.
            int listID = -1;
            HelperUser HelperUser = Global.GetInstance().userHelpers.selectHelperUser;
            int tempHelperID = -1;
            if (HelperUser != null)
            {
                tempHelperID = HelperUser.playerID;
            }
            NetManager.GetBattlefield(MonoMainScene.mono, AttackCopy, 3, tempHelperID, listID, Deserialize);
        }
    }

    /// <summary>
    /// 执行反序列化
    /// </summary>
    /// <param name="receive"></param>
    private void Deserialize(NetReceive receive)
    {
        // Any exception while handling the reply is logged and reported to onFinish as false.
        try
        {
            if (receive.isComplate)
            {
                nowBattlefield = new Battlefield(receive.body);
                if (Global.GetInstance().AttackCopyLevel != null)
                {
                    // Star power data is refreshed from powerPointDto only when both the level's
                    // copyStar and that field are present.
                    if (Global.GetInstance().AttackCopyLevel.copyStar != null && receive.body["powerPointDto"] != null)
                    {
                        Global.GetInstance().AttackCopyLevel.copyStar.Deserialize(new MiniJsonData(receive.body["powerPointDto"]));
                    }
                    //活动副本计算
                    if (nowBattlefield.IsWin && Global.GetInstance().AttackCopyLevel.father.IsActiveCopy)
                    {
                        // A won battle in an active copy counts one fight against the selected
                        // active copy.
                        Global.GetInstance().usercopy.selectActiveCopy.FightCount++;
                    }
                }
                // Refresh runs before the assets load, so the refresh flags are already set by the
                // time onFinish(true) fires.
                Refresh();
                LoadBigSpace(nowBattlefield, () =>
                {
                    if (onFinish != null)
                    {
                        onFinish(true);
                    }
                });
            }
            else if (onFinish != null)
            {
                onFinish(false);
            }
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
            if (onFinish != null)
            {
                onFinish(false);
            }
        }
    }

    /// <summary>
    /// PVP反序列化
    /// </summary>
    /// <param name="receive"></param>
    private void PKDeserialize(NetReceive receive)
    {
        try
        {
            if (receive.isComplate)
            {
                // A failed inn rob, meaning a state other than 1, is handed to the inn UI and
                // returns without calling onFinish.
                if (nowType == BattleType.InnRob && (int)receive.body["state"] != 1)
                {
                    MonoMainScene.GetNowScene<GameMainScene>().innMainUI.uiInnColumns.RobFail();
                    return;
                }
                nowBattlefield = new Battlefield();
                nowBattlefield.PKDeserialize(receive.body);
                Trace.Log("Type:" + nowType + " " + nowBattlefield.Battlefields.Count + "  " + nowBattlefield.IsWin + "  " + nowBattlefield.IsOver);
                if (nowType == BattleType.InnRob)
                {
                    // robRewards is static and only rewritten when the rob result has rewards, so
                    // an empty result leaves the previous value in place.
                    if (nowBattlefield.FinishRewards != null && nowBattlefield.FinishRewards.Count != 0)
                    {
                        robRewards = nowBattlefield.FinishRewards[0].Count;
                    }
                }
                Refresh();
                LoadBigSpace(nowBattlefield, () =>
                {
                    if (onFinish != null)
                    {
                        onFinish(true);
                    }
                });
            }
            else if (onFinish != null)
            {
                onFinish(false);
            }
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
            if (onFinish != null)
            {
                onFinish(false);
            }
        }
    }

    /// <summary>
    /// Effects requested by the last LoadBigSpace call; each call replaces the list, so
    /// ClearBigSpace only unloads the most recent batch.
    /// </summary>
    private List<SALoadItem> saLoads;
    public static int robRewards;
    /// <summary>
    /// Builds one effect entry per distinct card icon, named icon plus an underscore, for cards on
    /// either side that BattleMainScene.HasBigSpace accepts, then adds BigSpaceBG and loads them as
    /// one batch. For example two player cards sharing icon 105 and one enemy card with icon 210
    /// give 105_, 210_ and BigSpaceBG. onBack is called from the load callback without looking at
    /// its argument.
    /// </summary>
    public void LoadBigSpace(Battlefield nowBattlefield, OnBack onBack)
    {
        saLoads = new List<SALoadItem>();
        nowBattlefield.PalyCards.dataList.ForEach((card) =>
        {
            if (BattleMainScene.HasBigSpace(card))
            {
                if (!hasSA(saLoads, card.GetIcon() + "_"))
                {
                    saLoads.Add(new SALoadItem(AssetType.Effect, card.GetIcon() + "_"));
                }
            }
        });
        nowBattlefield.EnemyCards.dataList.ForEach((card) =>
        {
            if (BattleMainScene.HasBigSpace(card))
            {
                if (!hasSA(saLoads, card.GetIcon() + "_"))
                {
                    saLoads.Add(new SALoadItem(AssetType.Effect, card.GetIcon() + "_"));
                }
            }
        });
        saLoads.Add(new SALoadItem(AssetType.Effect, "BigSpaceBG"));
        SingleAssetsManage.LoadResByPathList(MonoMainScene.mono, saLoads, (obj) =>
        {
            onBack();
        }, true);
    }
    /// <summary>
    /// Unloads by name and type each entry recorded by the last LoadBigSpace; before the first load
    /// it does nothing.
    /// </summary>
    public void ClearBigSpace()
    {
        if (saLoads != null && saLoads.Count > 0)
        {
            saLoads.ForEach((item) =>
            {
                SingleAssetsManage.UnLoadAsset(item.name, item.type);
            });
        }
    }
    /// <summary>
    /// Linear name lookup that keeps one entry per effect name in the load list.
    /// </summary>
    private bool hasSA(List<SALoadItem> saLoads, string name)
    {
        foreach (SALoadItem item in saLoads)
        {
            if (item.name == name)
            {
                return true;
            }
        }
        return false;
    }
    private void onScoutWar(NetReceive receive)
    {
        try
        {
            if (receive.isComplate)
            {
                // bossState decides the path: only Normal builds a battle, while any other state
                // shows a notice that another fan club member already killed the boss and does not
                // call onFinish.
                ScoutBattleType type = (ScoutBattleType)((int)receive.body["bossState"]);
                if (type == ScoutBattleType.Normal)
                {
                    nowBattlefield = new Battlefield();
                    nowBattlefield.ScoutDeserialize(receive.body);
                    Trace.Log("Type:" + nowType + " " + nowBattlefield.Battlefields.Count + "  " + nowBattlefield.IsWin + "  " + nowBattlefield.IsOver);
                    Refresh();
                    LoadBigSpace(nowBattlefield, () =>
                    {
                        if (onFinish != null)
                        {
                            onFinish(true);
                        }
                    });
                }
                else
                {
                    UIAlter.ShowInfo("该BOSS已被粉丝团其他玩家击杀！");
                }
            }
            else if (onFinish != null)
            {
                onFinish(false);
            }
        }
        catch
        {
            if (onFinish != null)
            {
                onFinish(false);
            }
        }
    }
    /// <summary>
    /// 刷新数据
    /// </summary>
    private void Refresh()
    {
        // Sets the refresh flags for the screens tied to each battle type; Copy, RobFightRecord
        // and InnRob change nothing here.
        switch (nowType)
        {
            // A won arena battle marks the rank list for refresh, while a loss goes through
            // ArenaNetManager.FailRefersh instead.
            case BattleType.Arena:
                if (nowBattlefield.IsWin)
                {
                    ArenaNetManager.ArenaRankRefresh = true;
                }
                else
                {
                    ArenaNetManager.FailRefersh();
                }
                break;
            case BattleType.Babel:
                BabelDataManager.babelRefresh = true;
                GetInstance().IsReset = true;
                break;
            case BattleType.Scout:
                GetInstance().IsReset = true;
                break;
            case BattleType.Copy:
                break;
            case BattleType.StarWar:
                GuildWarDataManager.guildWarRefresh = true;
                GetInstance().IsReset = true;
                break;
            case BattleType.StarBoss:
                IsBossSuc = nowBattlefield.IsWin;
                GetInstance().IsReset = true;
                break;
            case BattleType.NormalFightRecord:
                GetInstance().IsReset = true;
                break;
            case BattleType.BossFightRecord:
                GetInstance().IsReset = true;
                break;
            case BattleType.ArenaFightRecord:
                GetInstance().IsReset = true;
                break;
        }
    }
}
