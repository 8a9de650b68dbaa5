/*
 * Describes one level of a dungeon, linked to the other levels by privid and nextid, with its
 * parent dungeon in father. Its reward and star records are fetched lazily from CopyMgr and
 * cached. The fight-count, star and reward properties fall back to zero, empty or None values when
 * the matching record is missing. Fields marked XmlIgnore are derived at run time and left out of
 * XML serialization.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class CopyLevelData
{
    /// <summary>
    /// The star count IsMaxStar needs. CopyData.IsOpenBoss requires it on every non-boss level.
    /// </summary>
    private const int MAX_STAR = 3;
    private CopyData _father;
    public int nowid;
    public string levelname;
    public int privid;
    public int nextid;
    public int openlevel;
    public Vector2 itempos;
    public Vector2 fightgb;
    public string icon;
    public int decsp;
    public string levelinfo;
    
    public int nameColor;

    private CopyRewardItem _copyReward;
    private CopyStarItem _copyStar;

    public CopyLevelData()
    { }

    public CopyData father
    {
        get { return _father; }
        set { _father = value; }
    }

    [XmlIgnore]
    public CopyRewardItem copyReward
    {
        get
        {
            // A null result is not cached, so a level without a reward row queries CopyMgr again
            // on every access.
            if (_copyReward == null)
            {
                _copyReward = CopyMgr.GetInstance().GetCopyReward(nowid);
            }
            return _copyReward;
        }
    }

    [XmlIgnore]
    public CopyStarItem copyStar
    {
        get
        {
            if (_copyStar == null)
            {
                // Keyed by the parent dungeon's ID and this level's ID, so father must be set
                // first. The setter lets callers replace the cached record.
                _copyStar = CopyMgr.GetInstance().GetCopyStar(father.nowid, nowid);
            }
            return _copyStar;
        }
        set
        {
            _copyStar = value;
        }
    }

    [XmlIgnore]
    public bool isfirst
    {
        get
        {
            return privid == 0;
        }
    }

    [XmlIgnore]
    public bool islast
    {
        get
        {
            return nextid == 0;
        }
    }

    [XmlIgnore]
    public bool isBoss
    {
        get
        {
            // Boss levels are marked in data by privid -1, so a boss level is never isfirst.
            return privid == -1;
        }
    }

    [XmlIgnore]
    public bool isNormalLevel
    {
        get
        {
            // Decided by the chapter two steps up: chapter IDs below 100 count as normal.
            return father.father.nowid < 100;
        }
    }

    public CopyLevelData GetNext()
    {
        if (islast)
        {
            return null;
        }
        return father.FindCopyLevelDataByID(nextid);
    }

    public string ToFightCountString()
    {
        if (null == copyStar)
        {
            // With no star record the text is "0/0". A MaxFightCount of 0 means no limit and shows
            // the infinity sign.
            return "0/0";
        }
        if (copyStar.MaxFightCount == 0)
        {
            return "∞";
        }

        return copyStar.FightLimitCount.ToString() + "/" + copyStar.MaxFightCount.ToString();
    }

    public string ToCopyName()
    {
        return "副本 " + this.father.copyname + "--" + this.levelname;
    }

    #region 副本次数
    /// <summary>
    /// 战斗次数;
    /// </summary>
    [XmlIgnore]
    public int FightCount
    {
        get
        {
            return null == copyStar ? 0 : copyStar.FightCount;
        }
        set
        {
            if (null == copyStar)
            {
                return;
            }
            // The assigned value is added to the current count, not stored as is, and the sum is
            // capped at MaxFightCount. With count 2 and max 5, assigning 4 gives min(6, 5) = 5.
            copyStar.FightCount = Mathf.Min(copyStar.FightCount + value, copyStar.MaxFightCount);
        }
    }

    /// <summary>
    /// 限制次数
    /// </summary>
    [XmlIgnore]
    public int FightCountLimit
    {
        get
        {
            if (null == copyStar)
            {
                return 0;
            }

            // A maximum of 0 means no limit and is reported as int.MaxValue.
            if (copyStar.MaxFightCount == 0)
            {
                return int.MaxValue;
            }

            return copyStar.MaxFightCount - copyStar.FightCount;
        }
    }
    #endregion

    #region 副本评价以及限制次数
    /// <summary>
    /// 副本评价 /最好成绩
    /// </summary>
    [XmlIgnore]
    public int StarCount
    {
        get
        {
            if (copyStar == null)
                return 0;
            else
                return copyStar.StarNum;
        }
    } 

    /// <summary>
    /// 副本打3星 最高成绩
    /// </summary>
    [XmlIgnore]
    public bool IsMaxStar
    {
        get
        {
            if (copyStar == null)
                return false;
            else
                return copyStar.StarNum >= MAX_STAR;
        }
    }
    #endregion

    #region 副本奖励数据
    [XmlIgnore]
    public int RewardExp
    {
        get
        {
            if (copyReward == null)
                return 0;
            return copyReward.RewardExp;
        }
    }

    [XmlIgnore]
    public int RewardMoney
    {
        get
        {
            if (copyReward == null)
                return 0;
            return copyReward.RewardMoney;
        }
    }

    [XmlIgnore]
    public List<ICard> RewardItem
    {
        get
        {
            // A fresh empty list is built on each call when there is no reward record, so adding
            // to it changes nothing that is kept.
            if (copyReward == null)
                return new List<ICard>();
            return copyReward.RewardItem;
        }
    }

    [XmlIgnore]
    public string Star2TarghtInfo
    {
        get
        {
            if (copyReward == null)
                return string.Empty;
            return copyReward.Star2TarghtInfo;
        }
    }

    [XmlIgnore]
    public string Star3TarghtInfo1
    {
        get
        {
            if (copyReward == null)
                return string.Empty;
            return copyReward.Star3TarghtInfo1;
        }
    }

    [XmlIgnore]
    public string Star3TarghtInfo2
    {
        get
        {
            if (copyReward == null)
                return string.Empty;
            return copyReward.Star3TarghtInfo2;
        }
    }

    [XmlIgnore]
    public int AchievementReward
    {
        get
        {
            if (copyReward == null)
                return 0;
            return copyReward.AchievementReward;
        }
    }

    [XmlIgnore]
    public RewardType AchievementRewardType
    {
        get
        {
            if (copyReward == null)
                return RewardType.None;
            return copyReward.AchievementRewardType;
        }
    }
    #endregion

    public string GetNameColor()
    {
        // nameColor is cast directly to CardBorderType, so its stored values must match that enum.
        return CardStyle.GetCardColorString((CardBorderType)nameColor);
    }
}
