/*
 * Holds one row of the skill table. Init fills two non-serialized values after loading: the row
 * key SltID, and Type taken from ShowType. It must run before either is read.
 */
using System;
using System.Xml.Serialization;
/// <summary>
/// 功能：技能实类
/// 添加到以下几个主键： 
/// 1. config_skill 
/// 技能表Item
/// </summary>
[Serializable]
public class SkillItem
{
    public int ID;
    public int Skill_id;    //技能ID
    public string Name;     //技能名称
    public int Class;   //职业
    public int OpenPower;   //开启玩家战力
    public int ShowType; //技能图标显示（技能分栏）0是主技能 1是觉醒技能
    public int OpenLevel;   //开启等级
    public int InitLevel;   //初始等级
    public int MaxLevel;    //最大等级
    public int ActivaSkill; //激活条件（技能）
    public int LevelUse;    //升级所需等级
    public string Intro;
    public string OpenInfo; //开启技能所提示内容
    public int FightForce;
    public int UseMoney;    //升级需要金钱

    /// <summary>
    /// Built from Skill_id and InitLevel, so each row is keyed by its starting level.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public int SltID;
    [NonSerialized]
    [XmlIgnore]
    public SkillType Type;

    public SkillItem() { }

    public void Init()
    {
        SltID = GetSltID(Skill_id, InitLevel);
        Type = (SkillType)ShowType;
    }
   
    /// <summary>
    /// Packs an ID and a level into one key, so 7 and 4 give 704. Keys stay distinct only while the
    /// second argument is 0 to 99.
    /// </summary>
    public static int GetSltID(int Skill_id, int Quality)
    {
        return Skill_id * 100 + Quality;
    }
}
