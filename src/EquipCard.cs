/*
 * Represents one equipment instance: its static definition, star level, owning hero, inlaid gem
 * and the stat lists derived from them. Every constructor except the parameterless one leads to a
 * stat computation. Refresh reloads the static item and gem data from Global, then calls
 * RefreshAllEffectValue, which rebuilds the four effect lists, EquipProperty and PowerScore
 * together. A change to StarNum, GemID or HeroID therefore needs a Refresh before derived fields
 * are read, as AddStar does. Upgrade costs come from EquipCardHelper, and the star cap combines
 * the item's own maximum with the player's level.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EquipCard : ICard, IJsonSerialize
{
    public EquipCardItem CardData; 
    public int ID;
    public int StaticID;
    public int StarNum;
    public int HeroID;
    public int State;
    public string Name;
    public int PowerScore; 
    public int GemID;
    public GemItem EnchGem;
    public GemEffectItem EnchGemEffect;
    public GemSuitEffectItem [] EnchSuitEffect;
    public int ActiveCount;
    public int ActiveSuitCount;
    public List<EffectProperty> EnchGemEffectList = new List<EffectProperty>();
    /// <summary>
    /// One slot per stat index; RefreshAllEffectValue writes slot i for each entry in
    /// CardData.Effects, so a definition must not hold more than 12 effects.
    /// </summary>
    public int[] EquipProperty = new int[12];
    public List<EffectProperty> GemEffectList = new List<EffectProperty>();
    public List<EffectProperty> EffectList = new List<EffectProperty>();
    public List<EffectProperty> NextEffectList = new List<EffectProperty>();
    public EquipCard(){}
    public EquipCard(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }
    public EquipCard(int ID, int StaticID, int StarNum, int HeroID, int State)
    {
        this.ID = ID;
        this.StaticID = StaticID;
        this.StarNum = StarNum;
        this.HeroID = HeroID;
        this.State = State;

        Refresh(); 
    }
    public EquipCard(int StaticID)
    {
        this.StaticID = StaticID;
        this.StarNum = 0;
        this.HeroID = 0;

        Refresh();
    }
    public EquipCard(EquipCardItem equipItem)
    {
        // Builds from an already loaded definition without going through Refresh: no gem is looked
        // up and StarNum stays 0, so the lists show base values only.
        this.CardData = equipItem;
        this.StaticID = equipItem.ID;
        this.Name = equipItem.Name;
        RefreshAllEffectValue();
    }
    /// <summary>
    /// These properties read CardData, which the parameterless constructor leaves unset until
    /// Deserialize runs.
    /// </summary>
    public int SalePrice
    {
        get { return CardData.SalePrice; }
    }
    public bool CanBreakUp
    {
        get { return CardData.BreakUpCount != 0; }
    }
    public int BreakUpCount
    {
        get { return CardData.BreakUpCount; }
    }
    public void Refresh()
    {
        EquipCardData EquipData = Global.GetInstance().equipCardData;
        CardData = EquipData.GetEquipCard(this.StaticID);
        this.Name = CardData.Name;
        ActiveSuitCount = 0;
        ActiveCount = 0;
        // Gem data is loaded only when a gem is inlaid. Weapons (type 1) pick their gem effect by
        // the first entry of NeedClassList; other equipment types pass 0.
        if (GemID > 0)
        {
            GemData gem_data = Global.GetInstance().gemData;
            EnchGem = gem_data.GetGem(GemID);
            EnchGemEffect = Global.GetInstance().gemEffectData.GetGemEffect(EnchGem.Level, EquipType, EquipType == 1 ? CardData.NeedClassList[0] : 0);
            // Suit effects are loaded only for equipment worn by a hero.
            if (HeroID != 0)
            {
                EnchSuitEffect = Global.GetInstance().gemSuitEffectData.GetGemSuitEffect(EnchGem.Type);
            }
        }
        else
        {
            EnchGem = null;
            EnchGemEffect = null;
        }
        RefreshAllEffectValue();
    }
    //刷新品质属性值
    private void RefreshAllEffectValue()
    {
        EffectList.Clear();
        NextEffectList.Clear();
        GemEffectList.Clear();
        EnchGemEffectList.Clear();
        PowerScore = 0;
        // GemValue stays 0 when no gem effect is loaded; otherwise it is read again for every
        // index.
        int GemValue = 0;
        int EquipValue = 0;

        for (int i = 0; i < CardData.Effects.Length; i++)
        {
            // Stat value is base plus one step per star. Example: Effects[0]=100,
            // LevelEffects[0]=10, StarNum=3 gives 130; with a gem adding 20, GemEffectList gets
            // 150, NextEffectList 140, and PowerScore grows by 150.
            EquipProperty[i] = EquipValue = GetEffectValue(CardData.Effects[i], CardData.LevelEffects[i],StarNum);

            if (EnchGemEffect != null)
            {
                GemValue = EnchGemEffect.Effects[i];
                if (GemValue != 0)
                    EnchGemEffectList.Add(new EffectProperty((CardEffectEnum)i, GemValue));
            }
            // Stats the item itself lacks are left out of EffectList, GemEffectList and
            // NextEffectList even when the gem adds to them; such gem values still reach
            // EnchGemEffectList and PowerScore.
            if (EquipValue != 0)
            {
                EffectList.Add(new EffectProperty((CardEffectEnum)i, EquipValue));
                GemEffectList.Add(new EffectProperty((CardEffectEnum)i,EquipValue + GemValue));
                // Preview for the next star: the current value plus one LevelEffects step.
                NextEffectList.Add(new EffectProperty((CardEffectEnum)i, EquipValue + CardData.LevelEffects[i]));
            }
            PowerScore += EquipValue + GemValue;
        }
    }

    //计算该属性在该等级的真实值
    private int GetEffectValue(int InitEffect, int LevelEffect, int Level)
    {
        return InitEffect + (LevelEffect * Level);
    }

    #region Overrides of JsonSerialize
    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // Keys are cast directly, so a missing or mistyped key throws; the catch logs it,
            // keeps fields already assigned and skips Refresh. GemID is replaced only when the gem
            // key exists.
            this.ID = (int)jsondata ["equipId"];
            this.StaticID = (int)jsondata ["staticId"];
            this.StarNum = (int)jsondata ["starNum"];
            this.HeroID = (int)jsondata ["heroId"];
            this.State = (int)jsondata ["state"];
            if (jsondata.hasKey("gem")) { this.GemID = (int)jsondata["gem"]; }
            Refresh(); 
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }
    public void UpDataDeserialize(MiniJsonData jsondata)
    {
        try
        {
            // Same steps as Deserialize, reading the shorter key names of an update message.
            this.ID = (int)jsondata ["iid"];
            this.StaticID = (int)jsondata ["sid"];
            this.StarNum = (int)jsondata ["istar"];
            this.HeroID = (int)jsondata ["hid"];
            this.State = (int)jsondata ["istate"];
            if (jsondata.hasKey("gem")) { this.GemID = (int)jsondata["gem"]; }
            Refresh(); 
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }
    #endregion
    #region  Equip ICard
    public string GetName()
    {
        return ToColorName();
    }
    public string GetIcon()
    {
        return CardData.Icon;
    }
    public string GetIconMask()
    {
        return "控件_卡牌碎片玻璃罩";
    }
    public CardBorderType GetBorderType()
    {
        return CardData.BGType;
    }
    public CardBorderType GetBGBorder()
    {
        return CardData.BGType;
    }
    public RewardType GetItemType()
    {
        return RewardType.Equip;
    }
    #endregion
    public int GetGemLv()
    {
        // Gem level, or 0 when no gem is inlaid.
        return EnchGem != null ? EnchGem.Level : 0;
    }
    public GemType GetGemType()
    {
        // Without a gem this still reports Tiger, so isInlay tells whether the value is real.
        return EnchGem != null ? EnchGem.DateType : GemType.Tiger;
    }
    public void AddStar(int count)
    {
        // Adds stars without checking any cap, then recomputes every derived stat.
        StarNum += count;
        Refresh(); 
    }
    public string ToLevelText()
    {
        return StarNum + "/" + CardData.MaxLevel; 
    }

    public bool isidle
    {
        get
        {
            return HeroID == 0;
        }
    }
    public bool isInlay
    {
        get
        {
            return GemID != 0 ? true : false;
        }
    } 
    public RoleCard HeroCard
    {
    	get{ return Global.GetInstance().rolecards.FindCard(HeroID);}
    }
    public int Quality
    {  
        get { return CardData.Quality; }
    }
    public int NeedPrestige
    {
        get { return CardData.NeedPrestige; }
    }
    public string firstEffectString
    {
        get
        {
            if (GemEffectList.Count > 0) return GemEffectList[0].ToString();
            return null; 
        }
    }
    public string secondEffectString
    {
        get
        {
            if (GemEffectList.Count > 1) return GemEffectList[1].ToString();
            return null;
        }
    }
    #region 强化
    public int UpStarMoney
    {
        get
        {
            // At the item's own cap the cost is int.MaxValue, larger than any amount held in an
            // int.
            if (isMaxLevel(false)) return int.MaxValue;
            return EquipCardHelper.GetLvUpMoney(this); 
        }
    }
    public int GetUpStarMoney(int uplevel)
    { 
        return EquipCardHelper.GetLvUpMoney(this,uplevel); 
    }
    public int AllUpStarMoney
    {
        get { return EquipCardHelper.GetAllLvUpMoney(this); }
    }
    public bool CanUpStarNum(int count)
    {
        // Measured against the player-limited cap; if StarNum is already above it, lastStar is
        // negative and every positive count fails.
        return count <= lastStar;  
    }
    public int lastStar
    {
        get { return this.MaxLevel - this.StarNum; }
    }
    public bool isMaxLevel(bool checkUserLv)  
    {
        // checkUserLv picks between the player-limited MaxLevel and the item's own
        // CardData.MaxLevel.
        return this.StarNum >= (checkUserLv ? MaxLevel : CardData.MaxLevel); 
    }
    //强化真正的上限
    public int MaxLevel 
    {
        get
        {
            // The cap grows by 2 per player level above 15 from a base of 10, and never exceeds
            // the item's maximum. Example: player level 20 gives 10 + 5*2 = 20; below level 15 the
            // cap drops under 10.
            return Mathf.Min(10 + (Global.GetInstance().user.lv - 15) * 2, CardData.MaxLevel);
        }
    }
    #endregion

    public int EquipType
    {
        get { return CardData.Type; }
    }

    public bool JobCanUse(int job)
    {
        for (int i = 0; i < CardData.NeedClassList.Length; i++)
        {
            if (CardData.NeedClassList[i] == job) return true;
        }
        return false; 
    }

    public string ToNameString()
    {
        // Appends +N only when the item has stars, so 3 stars gives the colored name followed by
        // +3.
        return StarNum != 0 ? ToColorName() + "+" + StarNum : ToColorName(); 
    }

    public string ToColorName()
    {
        return "[" + CardStyle.GetCardColorString(QualityType) + "]" + this.Name;
    }
    public CardBorderType QualityType
    {
        // Casts the raw Quality number straight to CardBorderType, without GetBorderType's
        // banding.
        get { return (CardBorderType)CardData.Quality; }
    }

    public string ToNeedJobString()
    {
        // Items allowed for at least JobCount classes are labelled as usable by all; otherwise the
        // class names are joined with single spaces.
        if (CardData.NeedClassList.Length >= Global.GetInstance().gameConfigData.JobCount)
            return "通用";
        string result = string.Empty;
        for(int i=0;i<CardData.NeedClassList.Length;i++)
        {
            if (result.Length > 0) result += " ";
            result += CardJobName.GetJobName((CardJobType)CardData.NeedClassList[i]);
        }
        return result; 
    }
    public string ToFromString()
    {
        return CardData.From; 
    }
    public int EquipLv
    {
        get { return CardData.NeedLevel; } 
    }
    public bool IsMainCardUse
    {
        get { return CardData.UseCardType == 1 ? true : false; }
    }

    /// <summary>
    /// Cache of copy levels where this item drops, filled by GetCopySource.
    /// </summary>
    List<CopyLevelData> list = new List<CopyLevelData>(); 
    public List<CopyLevelData> GetCopySource()
    {
        // Filled on the first call only; ids with no matching copy level are skipped, and if every
        // lookup fails the list stays empty and the next call tries again.
        if (list.Count == 0 && CardData.CopyLevels.Count > 0)
        {
            foreach (int i in CardData.CopyLevels)
            {
                CopyLevelData cldata = Global.GetInstance().copyInfoData.FindCopyLevelByID(i); 
                if (cldata != null) list.Add(cldata); 
            }
        }
        return list; 
    }

    public float lvUpMultiple
    {
        get
        {
            // Upgrade multiplier per equipment type code 1–6; any other type uses 1.
            switch (this.CardData.Type)
            {
                case 1:      //武器
                    return 1.2f;
                case 2:      //头盔
                case 3:      //铠甲
                    return 1f;
                case 4:      //手镯
                case 5:      //颈链
                    return 0.85f;
                case 6:      //戒指
                    return 0.7f;
            }
            return 1f;
        }
    }
}
