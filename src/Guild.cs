/*
 * Holds guild data read from the server. GuildBase carries the fields shared by guild listings and
 * the IPlayer display, and Guild adds the current player's role, notice, worship values and
 * boss-fight counters. Boss-fight counting follows two formats, chosen by isOldInfo. When
 * maxFightCount is absent, Deserialize stores -1, and the count members then read the first
 * BossInfo entry instead of FightCount and MaxFightCount. DeserializeBossInfo can replace the boss
 * data later and sends a RefreshEnemy event to GuildMapUI. GuildPage groups one page of GuildBase
 * results with its page number and total.
 */
using System;
using UnityEngine;

public class Guild : GuildBase
{
    public int MyGuildExp = 0;

    /// <summary>
    /// 公告
    /// </summary>
    public string Notice;

    /// <summary>
    /// 身份
    /// </summary>
    public GuildJobType guildJob = GuildJobType.None;

    /// <summary>
    /// 经验
    /// </summary>
    public int Exp;

    /// <summary>
    /// 世界BOSS
    /// </summary>
    public GuildBossList BossInfo;

    /// <summary>
    /// 申请人数
    /// </summary>
    public int ApplyNum;

    /// <summary>
    /// 被膜拜的次数
    /// </summary>
    public int WorshipCount = 0;

    /// <summary>
    /// 被膜拜的银币
    /// </summary>
    public int WorshipSilver = 0;

    /// <summary>
    /// 被膜拜精力
    /// </summary>
    public int WorshipStam = 0;

    /// <summary>
    /// 膜拜玩家等级
    /// </summary>
    public int WorshipLevel = 0;

    /// <summary>
    /// 被膜拜次数
    /// </summary>
    public int BeWsCount = 0;

    /// <summary>
    /// 被膜拜获得银币
    /// </summary>
    public int BeWsSilver = 0;

    /// <summary>
    /// 购买BOSS系数
    /// </summary>
    public int UseBossExp;

    /// <summary>
    /// 使用购买BOSS额外次数
    /// </summary>
    public int UseBossCount = 0;

    /// <summary>
    /// 打BOSS次数
    /// </summary>
    public int FightCount;

    /// <summary>
    /// 最大挑战BOSS次数
    /// </summary>
    public int MaxFightCount;

    public Guild()
    { }

    /// <summary>
    /// A guild counts as absent when the role is None. Clear relies on this: it resets only the
    /// role and leaves the other fields as they were.
    /// </summary>
    public bool IsNull
    {
        get
        {
            return guildJob == GuildJobType.None;
        }
    }

    public void Clear()
    {
        guildJob = GuildJobType.None;
    }

    public bool HasApplyMember
    {
        get
        {
            // Pending applications are reported only to members whose role is not Normal, and only
            // when ApplyNum is above zero.
            return !this.IsNull && guildJob != GuildJobType.Normal && this.ApplyNum > 0;
        }
    }

    public void SetFightCount(int count)
    {
        // The old format writes the count into the first boss entry, if there is one. The new
        // format ignores count and zeroes FightCount, so FightLimit becomes MaxFightCount.
        if (isOldInfo)
        {
            if (BossInfo != null && BossInfo.IsEmpty == false)
            {
                BossInfo[0].FightCount = count;
            }
        }
        else
        {
            FightCount = 0;//强制设置为0
        }
    }

    public int FightLimit
    {
        get
        {
            if (isOldInfo)
            {
                if (BossInfo != null && BossInfo.IsEmpty == false)
                {
                    return BossInfo[0].FightLimit;
                }
                else
                {
                    return 0;
                }
            }
            else
            {
                // Remaining fights. For example, MaxFightCount 5 and FightCount 2 leave 3.
                return MaxFightCount - FightCount;
            }
        }
    }

    /// <summary>
    /// 到字符串
    /// </summary>
    /// <returns></returns>
    public string ToFightCountString()
    {
        if (isOldInfo)
        {
            if (BossInfo != null && BossInfo.IsEmpty == false)
            {
                return BossInfo[0].ToFightCountString();
            }
            return "0/0";
        }
        else
        {
            // For example, 3 fights left out of 5 gives 3/5.
            return FightLimit + "/" + MaxFightCount;
        }
    }

    /// <summary>
    /// 只是临时兼容性代码
    /// </summary>
    public bool isOldInfo
    {
        get
        {
            // Deserialize sets MaxFightCount to -1 when the key is missing, so a negative value
            // marks the old boss format.
            return MaxFightCount < 0;
        }
    }

    public bool CanDecGExp(int exp)
    {
        // True when MyGuildExp is at least the cost. For example, 100 against a cost of 100
        // passes.
        return MyGuildExp >= exp;
    }

    public void DeserializeBossInfo(MiniJsonData jsondata)
    {
        // BossInfo may be null after Deserialize found no boss data, so it is created on demand
        // here.
        if (BossInfo == null)
        {
            BossInfo = new GuildBossList();
        }

        // The format comes from the last Deserialize, so MaxFightCount must already be set before
        // this call.
        if (isOldInfo)
        {
            BossInfo.DeserializeOldInfo(jsondata);
        }
        else
        {
            BossInfo.Deserialize(jsondata.listData);
        }

        UIBaseMgr.GetInstance().SendUIEvent("GuildMapUI", "RefreshEnemy", null);
    }

    public float GetExpRate()
    {
        // The next-level entry only acts as a guard: with no next level, the rate is 0. The rate
        // itself divides by the current level's NeedExp and is capped at 1. For example, Exp 50 of
        // 100 gives 0.5, and Exp 150 of 100 gives 1.
        GuildLevelItem levelItem = Global.GetInstance().guildLevelData.GetItemByLevel(this.Level + 1);
        if (levelItem == null) return 0;
        return Mathf.Min(1, (float)Exp / (float)this.LevelInfo.NeedExp);
    }

    public override void Deserialize(MiniJsonData jsondata)
    {
        // Any failure is only logged, so the fields after the failing key keep their previous
        // values.
        try
        {
            base.Deserialize(jsondata);
            MyGuildExp = (int)jsondata["myGuildExp"];
            Notice = jsondata["notice"].ToString();
            // guildExp is optional. When it is missing, Exp keeps its previous value.
            if (jsondata.hasKey("guildExp"))
            {
                Exp = (int)jsondata["guildExp"];
            }
            guildJob = (GuildJobType)((int)jsondata["myRole"]);
            ApplyNum = (int)jsondata["applyNum"];

            // A missing fightCount or maxFightCount becomes -1. The latter switches isOldInfo on
            // for the boss reading below.
            if (jsondata.hasKey("fightCount"))
            {
                FightCount = (int)jsondata["fightCount"];
            }
            else
            {
                FightCount = -1;
            }

            if (jsondata.hasKey("maxFightCount"))
            {
                MaxFightCount = (int)jsondata["maxFightCount"];
            }
            else
            {
                MaxFightCount = -1;
            }

            // boss信息
            MiniJsonData bossdata = new MiniJsonData(jsondata["boss"]);
            // A null or empty boss value leaves BossInfo null, which the count members treat as no
            // boss data.
            if (bossdata.ToString() == "null" || bossdata.IsNull || bossdata.listData.Count == 0)
            {
                BossInfo = null;
            }
            else
            {
                BossInfo = new GuildBossList();
                if (isOldInfo)
                {
                    BossInfo.DeserializeOldInfo(bossdata);
                }
                else
                {
                    BossInfo.Deserialize(bossdata.listData);
                }
            }

            WorshipCount = (int)jsondata["worshipCount"];
            WorshipSilver = (int)jsondata["worshipSilver"];
            WorshipStam = (int)jsondata["worshipStam"];
            WorshipLevel = (int)jsondata["worshipLevel"];
            UseBossExp = (int)jsondata["buyBossCountExp"];
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }
}

public class GuildBase : IJsonSerialize, IPlayer
{
    public int ID;

    public string Name;
    /// <summary>
    /// 图标
    /// </summary>
    public string Icon;
    /// <summary>
    /// 级别
    /// </summary>
    public int Level;

    /// <summary>
    /// 成员
    /// </summary>
    public int MemberCount;

    /// <summary>
    /// 签名
    /// </summary>
    public string Signature;

    /// <summary>
    /// 排名
    /// </summary>
    public int Ranking;

    /// <summary>
    /// 是否审批
    /// </summary>
    public bool Apply;

    public int StaticId;
    public int PlayerLevel;
    public RoleCard Card;
    public int PlayerId;

    public GuildBase() { }
    /// <summary>
    /// 成员数
    /// </summary>
    /// <returns></returns>
    public string ToMemberCountString()
    {
        // Falls back to a cap of 99 when the level table has no entry for Level. For example, 12
        // members at an unknown level give 12/99.
        return MemberCount + "/" + (LevelInfo == null ? 99 : LevelInfo.maxMember);
    }
    /// <summary>
    /// 级别
    /// </summary>
    public GuildLevelItem LevelInfo
    {
        get
        {
            // Looked up in the global level table on every access, so it follows changes to Level.
            return Global.GetInstance().guildLevelData.GetItemByLevel(Level);
        }
    }

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["id"];
        Name = jsondata["name"].ToString();
        Icon = jsondata["icon"].ToString();
        Level = (int)jsondata["level"];
        MemberCount = (int)jsondata["memberCount"];
        Signature = jsondata["signature"].ToString();

        PlayerLevel = (int)jsondata["playerLevel"];
        StaticId = (int)jsondata["playerStaticId"];
        Card = new RoleCard(StaticId);
        if (jsondata.hasKey("apply"))
            Apply = ((int)jsondata["apply"] == 0 ? true : false);
        if (jsondata.hasKey("ranking"))
        {
            this.Ranking = (int)jsondata["ranking"];
        }
        // playerId is optional. When it is missing, PlayerId keeps its previous value.
        if (jsondata.hasKey("playerId")) PlayerId = (int)jsondata["playerId"];
    }
    #region 接口实现
    public bool IsCustomHeader
    {
        get { return Icon == "custom"; }
    }

    public int PlayerID
    {
        get { return this.PlayerId; }
    }

    public RoleCard GetCard()
    {
        return Card;
    }

    public string PlayerName
    {
        // Wraps Name in a colour tag taken from the quality of the card built in Deserialize,
        // closed by [-].
        get { return "[" + Card.GetQualityColor() + "]" + this.Name + "[-]"; }
    }
    #endregion
}

public class GuildPage
{
    public System.Collections.Generic.List<GuildBase> guildList;
    public int page;
    public int totalPage;
    public GuildPage()
    { }

    public GuildPage(System.Collections.Generic.List<GuildBase> guildList, int page, int totalPage)
    {
        this.guildList = guildList;
        this.page = page;
        this.totalPage = totalPage;
    }
}
