/*
 * Represents a gem item as a CardMaterial whose display data comes from a GemItem row looked up by
 * StaticID. The constructors that take a static ID, and Deserialize, call GemRefresh to fetch that
 * row from the global gem table and copy its name. Most getters read DataGem directly, so it must
 * be set first. GetIcon and the border getters fall back when it is null. The synthesis checks
 * compare Count with the row's required number and follow Syn_Id to the resulting gem.
 */
using System;
using UnityEngine;

public class Gem : CardMaterial, ICard, IJsonSerialize
{
    public GemItem DataGem;
    private Gem _synGem;

    /// <summary>
    /// Leaves DataGem null until Deserialize or GemRefresh runs.
    /// </summary>
    public Gem()
    { }

    public Gem(int staticId)
    {
        StaticID = staticId;
        GemRefresh();
    }

    public Gem(int staticId, int count)
    {
        StaticID = staticId;
        Count = count;
        GemRefresh();
    }

    public string Info
    {
        get
        {
            return DataGem.Detail_Intro;
        }
    }

    public override string Intro
    {
        get
        {
            return DataGem.Simple_Intro;
        }
    }

    public override int Quality
    {
        get
        {
            return DataGem.Quality;
        }
    }

    public int gemType
    {
        get
        {
            return DataGem.Type;
        }
    }

    public int Level
    {
        get
        {
            return DataGem.Level;
        }
    }

    public int SynCount
    {
        get
        {
            return DataGem.Syn_Num;
        }
    }

    public UseMaterial AvBurst
    {
        get
        {
            // Reads the first entry of the list that GemItem.Init builds, or null when the list is
            // empty.
            return DataGem.Syn_Pro_Items.Count > 0 ? DataGem.Syn_Pro_Items[0] : null;
        }
    }

    public UseMaterial Aid
    {
        get
        {
            return DataGem.Syn_Help_Items.Count > 0 ? DataGem.Syn_Help_Items[0] : null;
        }
    }

    public int AidRate
    {
        get
        {
            return DataGem.Syn_Help_Rate;
        }
    }

    public int DefRate
    {
        get
        {
            return DataGem.Syn_Rate;
        }
    }

    public int SynSilver
    {
        get
        {
            return DataGem.Syn_Silver;
        }
    }

    public Gem SynGem
    {
        get
        {
            // Syn_Id 0 means the gem cannot be combined further. Otherwise the resulting gem is
            // created once and cached.
            if (DataGem.Syn_Id == 0)
                return null;
            if (null == _synGem)
                _synGem = new Gem(DataGem.Syn_Id);
            return _synGem;
        }
    }

    public bool CanSyn()
    {
        if (DataGem.Syn_Id == 0)
            return false;
        // With Syn_Num 3, a Count of at least 3 is needed, so Count 2 returns false.
        if (Count < SynCount)
            return false;
        return true;
    }

    public Gem GetGem(GemItem item)
    {
        // Matches by gem type alone, so any item of the same type returns this instance.
        if (item.Type == DataGem.Type)
            return this;
        return null;
    }

    public void GemRefresh()
    {
        GemData embedData = Global.GetInstance().gemData;
        DataGem = embedData.GetGem(StaticID);
        Name = DataGem.Name;
    }

    public override void Deserialize(MiniJsonData jsondata)
    {
        try {
            // iid fills ID, sid fills StaticID and in fills Count. A failure is logged and leaves
            // the fields read so far.
            ID = (int)jsondata["iid"];
            StaticID = (int)jsondata["sid"];
            Count = (int)jsondata["in"];
            GemRefresh();
        } 
        catch (Exception e) 
        { 
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

    public override string GetName()
    {
        return Name;
    }

    public override string GetIcon()
    {
        if (DataGem != null)
        {
            return DataGem.Icon;
        }
        return null;
    }

    public override string GetIconMask()
    {
        return "控件_玻璃罩";
    }

    public override CardBorderType GetBorderType()
    {
        if (DataGem != null)
            return DataGem.BGType;
        // Blue is the fallback border when no gem row is loaded.
        return CardBorderType.Blue;
    }

    public override CardBorderType GetBGBorder()
    {
        if (DataGem != null)
            return DataGem.BGType;
        return CardBorderType.Blue;
    }

    public override RewardType GetItemType()
    {
        return RewardType.Gem;
    }
}
