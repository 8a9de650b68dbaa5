/*
 * Wraps one guild star skill. The id, static skill id and level come from JSON or the constructor,
 * and the matching row is fetched once from the global skill table into SkillData. All display
 * members and ICard methods read that row, so they need an id and level pair the table knows;
 * GetSkillData returns null otherwise.
 */
using System;
using System.Collections.Generic;

public class GuildSkill : ICard, IJsonSerialize
{
    public int ID;
    public int SkillStaticID;
    public int SkillLevel;

    public GuildSkillItem SkillData;

    public GuildSkill()
    { }

    public GuildSkill(int id, int staticid, int lv)
    {
        this.ID = id;
        this.SkillStaticID = staticid;
        this.SkillLevel = lv;
        this.SkillData = Global.GetInstance().guildSkillData.GetSkillData(this.SkillStaticID, this.SkillLevel);
    }

    public string ToSkillNameString()
    {
        return SkillData.Name + "【" + ToLevelString() + "】";
    }

   public string ToLevelString()
   {
       return SkillData.Level + "/" + SkillData.MaxLevel;
   }

   public string Effect
   {
       get
       {
           if (SkillData.Level == 0)
           {
               return "无";
           }
           else
           {
               return SkillData.Intro;
           }
       }
   }

    public string LevelUpEffect
    {
        get
        {
            // Keeps the intro up to and including its first plus sign, then appends the level-up
            // value and a percent sign. For example, Attack +5% with LevelUpEffect 8 gives Attack
            // +8%.
            int num = SkillData.Intro.IndexOf('+');
            if (num < 0)
            {
                return "错误的明星技能数据";
            }
            string newEffect = SkillData.Intro.Remove(num + 1);
            return newEffect + SkillData.LevelUpEffect + "%";

        }
    }

   public int NeedGuildLevel
   {
       get
       {
           return SkillData.NeedGuildLevel;
       }
   }

   public int LevelUpExp
   {
       get
       {
           return SkillData.LevelUpExp;
       }
   }

   public bool IsMaxLevel
   {
       get
       {
           // A NextID of 0 marks the last level.
           return SkillData.NextID == 0;
       }
   }

   public void Deserialize(MiniJsonData jsondata)
   {
       this.ID = (int)jsondata["id"];
       this.SkillStaticID = (int)jsondata["skillId"];
       this.SkillLevel = (int)jsondata["level"];
       this.SkillData = Global.GetInstance().guildSkillData.GetSkillData(this.SkillStaticID, this.SkillLevel);
   }

   #region ICard接口实现
   public string GetName()
   {
       return SkillData.Name;
   }

   public string GetIcon()
   {
       return SkillData.Icon;
   }

   public string GetIconMask()
   {
       return "控件_玻璃罩";
   }

   public CardBorderType GetBorderType()
   {
       // The border is chosen from the skill level, not from a quality value.
       return CardStyle.GetBorderType(SkillData.Level);
   }

   public CardBorderType GetBGBorder()
   {
       return CardStyle.GetBorderType(SkillData.Level);
   }

   public RewardType GetItemType()
   {
       // 明星技能 这个类型ICardSprite返回占位符，忽略掉
       return RewardType.GuildSkill;
   }
   #endregion

}
