/*
 * Represents a player's skill at one level. StaticID and Level pick a SkillItem row from the
 * global skill data, and the display properties all read through that row, so Data must be loaded
 * first. NetRefresh does that lookup and runs after StaticID or Level change: in the constructor,
 * UpLvRefresh and Deserialize. An inactive Super skill finds and remembers which skill, and which
 * level of it, unlocks it. RefreshActive then sets IsActive once a given skill reaches that level.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 功能：技能类
/// 添加到以下几个主键： 
/// 1. Global.user.skilltree
/// </summary>
public class Skill : IJsonSerialize
{
    public int StaticID;
    public SkillItem Data;
    public int Level;
    public bool IsActive;


    /// <summary>
    /// Filled by GetActiveLv; while it stays 0 the search runs again.
    /// </summary>
    private int _NeedActiveLevel = 0;
    private int _NeedActiveSkillID = 0;

    public Skill() { }

    public Skill(int StaticID, bool IsActive, int Level)
    {
        this.StaticID = StaticID;
        this.IsActive = IsActive;
        this.Level = Level;

        NetRefresh();
    }
    public string Name
    {
        get
        {
            return Data.Name;
        }
    }

    public int MaxLevel
    {
        get
        {
            return Data.MaxLevel;
        }
    }

    //技能开启等级
    public int OpenLevel
    {
        get
        {
            return Data.OpenLevel;
        }
    }

    //技能开启战力
    public int OpenPower
    {
        get
        {
            return Data.OpenPower;
        }
    }

    //技能开启所提示内容
    public string OpenInfo
    {
        get
        {
            return Data.OpenInfo;
        }
    }

    public string Info
    {
        get
        {
            return Data.Intro;
        }
    }

    public int LevelUse
    {
        get
        {
            return Data.LevelUse;
        }
    }

    //升级需求金币数
    public int MoneyUse
    {
        get
        {
            return Data.UseMoney;
        }
    }

    public SkillType Type
    {
        get
        {
            return Data.Type;
        }
    }

    public int FightForce
    {
        get
        {
            return Data.FightForce;
        }
    }

    public void UpLvRefresh()
    {
        Level++;
        NetRefresh();
    }

    //刷新对应的数据表格
    public void NetRefresh()
    {
        // The row key is StaticID * 100 + Level through SkillItem.GetSltID, so skill 12 at level 3
        // reads row 1203.
        Data = Global.GetInstance().skillData.GetSkill(SkillItem.GetSltID(StaticID, Level));
    }

    //获取下一级技能信息
    public Skill NextLevelSkill()
    {
        return new Skill(StaticID, true, Level +1);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            StaticID = (int)jsondata["skillId"];
            Level = (int)jsondata["skillLevel"];
            // An open value of 1 means active; any other value means inactive.
            IsActive = (int)jsondata["open"] == 1;
            NetRefresh();
        }
        catch (Exception ex)
        {
            // Errors are only logged, so fields set before the failure keep their new values.
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    //获取激活等级
    public int GetActiveLv()
    {
        if (_NeedActiveLevel > 0)
            return _NeedActiveLevel;

        // Only inactive Super skills have an unlock rule. The first skill whose ActivaSkill equals
        // this Skill_id gives the unlocking skill ID, and its InitLevel is the level needed.
        if (!IsActive && Data.Type == SkillType.Super)
        {
            Dictionary<int, SkillItem> SkillDictionary = Global.GetInstance().skillData.GetAllSkill();
            foreach(SkillItem skill in SkillDictionary.Values)
            {
                if (skill.ActivaSkill == Data.Skill_id)
                {
                    _NeedActiveSkillID = skill.Skill_id;
                    _NeedActiveLevel = skill.InitLevel;
                    return _NeedActiveLevel;
                }
            }
        }
        return 0;
    }


    //重新判断激活
    public bool RefreshActive(Skill skill)
    {
        if (IsActive) 
            return false;

        // Called to fill _NeedActiveSkillID and _NeedActiveLevel before the comparison below.
        GetActiveLv();
        if (skill.StaticID == _NeedActiveSkillID
            && skill.Level >= _NeedActiveLevel)
        {
            IsActive=true;
            return true;
        }
        else
        {
            return false;
        }
    }
}
