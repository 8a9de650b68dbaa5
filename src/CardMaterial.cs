/*
 * Wraps one owned stack of items around its static table row: an instance ID, a static ID and a
 * count. The row is either a material row in Data or a chest row in DataChest. Refresh and
 * Deserialize load the row from the global material table, while Chest and ChestDeserialize load
 * the chest table instead. Most getters read Data when it is set and otherwise fall back to
 * DataChest, so one of the two must be loaded before they are used. Synthesis checks compare
 * Count, optionally topped up with universal chips, against the row's NeedNum.
 */
using UnityEngine;
using System.Collections.Generic;
public class CardMaterial:ICard , IJsonSerialize
{
    public int ID;
    public CardMaterialItem Data;
    public ChestItem DataChest;

    public int Count;
    public int StaticID;

    public string Name;
    private RewardType _Type;
    public CardMaterial() { }
	
    /// <summary>
    /// Refresh runs at once, so StaticID must name a material row; Name is copied from it.
    /// </summary>
    public CardMaterial(int ID,int StaticID,int Count)
    {
        this.ID = ID;
        this.StaticID = StaticID;
        this.Count = Count;
        Refresh();
    }
    //关于材料是否足够
    public bool CanSynthe()
    {
        return Count >= NeedNum;
    }
    //关于通用碎片是否足够
	
    public bool CanSynthe(int univChipCount)
    {
        // Universal chips cover at most ChipMaxCount of the need. Example: Count 3, NeedNum 10,
        // ChipMaxCount 5 and 8 chips give 3 + min(5, 8) = 8, which is still short of 10.
        return Count + Mathf.Min(ChipMaxCount, univChipCount)  >= NeedNum;
    }

    //剩余多少合成
    public int NeedSynthe()
    {
        // Goes negative when Count exceeds NeedNum: Count 12 and NeedNum 10 give -2.
        return NeedNum - Count;
    }

    /// <summary>
    /// 售出身价
    /// </summary>
    public int SalePrice
    {
        get
        {
            if (Data != null) return Data.SalePrice;
            return DataChest.SalePrice;
        }
    }

    /// <summary>
    /// 合成后材料的类型
    /// </summary>
    public RewardType TargetType
    {
        get
        {
            if (Data != null) return Data.TargetType;
            return RewardType.None;
        }
    }

    /// <summary>
    /// 合成出来的材料静态ID
    /// </summary>
    public int TargetID
    {
        get
        {
            return Data.TargetID;
        }
    }

    /// <summary>
    /// 材料的品质
    /// </summary>
    public virtual int Quality
    {
        get
        {
            if (Data != null)
            {
                return Data.Quality;
            }
            return DataChest.Quality;
        }
    }

    /// <summary>
    /// 合成会消耗的的碎片静态ID
    /// </summary>
    public int ChipID
    {
        get
        {
            return Data.ChipID;
        }
    }

    /// <summary>
    /// 合成需要金币
    /// </summary>
    public int NeedSilver
    {
        get
        {
            return Data.NeedSilver;
        }
    }

    /// <summary>
    /// 合成需要的数量
    /// </summary>
    public int NeedNum
    {
        get
        {
            // Chest rows need nothing, so NeedNum is 0 and IsEnough and CanSynthe hold for any
            // non-negative Count.
            if (Data!= null) return Data.NeedNum;
            return 0;
        }
    }

    /// <summary>
    /// 材料数量是否足够
    /// </summary>
    public bool IsEnough
    {
        get
        {
            return Count >= NeedNum;
        }
    }

    /// <summary>
    /// 数量文字描述
    /// </summary>
    /// <returns></returns>
    public string ToCountString()
    {
        return Count + "/" + NeedNum;
    }

    /// <summary>
    /// 彩色数量文字描述
    /// </summary>
    /// <returns></returns>
    public string ToColorCountString()
    {
        // Near-white when the stack is enough, red otherwise: Count 3 of 10 gives
        // "[FF0000]3/10[-]".
        return (IsEnough ? "[EEEEEE]" : "[FF0000]") + ToCountString() + "[-]";
    }

    /// <summary>
    /// 获取来源字符
    /// </summary>
    /// <returns></returns>
    public string ToFromString()
    {
        return Data.From;
    }

    /// <summary>
    /// 简介
    /// </summary>
    public virtual string Intro
    {
        get
        {
            if (Data != null)return Data.Intro;
            return DataChest.Intro;
        }
    }

    /// <summary>
    /// 合成一次最多可以扣除几个碎片
    /// </summary>
    public int ChipMaxCount
    {
        get
        {
            // Without a material row the cap is 0, so CanSynthe(int) counts no universal chips.
            if (Data == null) return 0;
            return Data.ChipMaxCount;
        }
    }

    /// <summary>
    /// 材料的类型
    /// </summary>
    public RewardType Type
    {
        get
        {
            // The material row's DataType comes first, then Chest for a chest row, and only then
            // the set value. Once a row is loaded, the setter changes nothing.
            if (Data != null)    return Data.DataType;
            else if (DataChest != null) return RewardType.Chest;
            return _Type;
        }
        set
        {
            _Type = value;
        }
    }

    /// <summary>
    ///根据静态ID获取花都表数据，更新
    /// </summary>
    public void Refresh()
    {
        // Data is replaced on every call; if the lookup yields null, reading Name throws.
        CardMaterialData cardMaterialDate = Global.GetInstance().materialData;
        Data = cardMaterialDate.GetMaterial(StaticID);
        Name = Data.Name;
    }
    /// <summary>
    ///根据静态ID获取花都表数据，更新
    /// </summary>
    public void ChestRefresh()
    {
        ChestData chestDate = Global.GetInstance().chestData;
        // Unlike Refresh, a failure here is caught and logged with the StaticID.
        try
        {
            DataChest = chestDate.GetMaterial(StaticID);
            Name = DataChest.Name;
        }
        catch 
        {
            Debug.LogError("Error:"+StaticID);
        }
    }

    private List<CopyLevelData> list = new List<CopyLevelData>();
    /// <summary>
    /// 获取材料来源的副本关卡
    /// </summary>
    /// <returns></returns>
    public List<CopyLevelData> GetCopySource()
    {
        // Lookups run only while the cache is empty. IDs missing from copyInfoData are skipped, so
        // if all of them are missing the lookup repeats on the next call. Data must be loaded.
        if (list.Count == 0 && Data.CopyLevels.Count > 0)
        {
            foreach (int id in Data.CopyLevels)
            {
                CopyLevelData lvlData = Global.GetInstance().copyInfoData.FindCopyLevelByID(id);
                if (lvlData != null) list.Add(lvlData);
            }
        }
        // The cached list itself is returned, so a caller's changes persist into later calls.
        return list;

    }

    /// <summary>
    /// 反序列化
    /// </summary>
    /// <param name="jsondata"></param>
    public virtual void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // iid fills ID, sid fills StaticID and in fills Count. A missing key or non-int value
            // is logged, and any fields already assigned keep their new values.
            ID = (int)jsondata["iid"];
            StaticID = (int)jsondata["sid"];
            Count = (int)jsondata["in"];
            Refresh();
        }
        catch (System.Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// 改成宝箱表数据
    /// </summary>
    /// <param name="staticId"></param>
    /// <param name="count"></param>
    public void Chest(int staticId, int count)
    {
        // StaticID is set before ChestRefresh because the lookup reads it. Data is left untouched,
        // so a material row loaded earlier still wins in the getters.
        this.StaticID = staticId;
        this.Count = count;
        ChestRefresh();
    }

    public void ChestDeserialize(MiniJsonData jsondata)
    {
        try
        {
            ID = (int)jsondata["iid"];
            StaticID = (int)jsondata["sid"];
            Count = (int)jsondata["in"];
            ChestRefresh();
        }
        catch (System.Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// 获取材料名称 
    /// </summary>
    /// <returns></returns>
    public virtual string GetName()
    {
        return Name;
    }
    /// <summary>
    /// Icon名称
    /// </summary>
    /// <returns></returns>
    public virtual string GetIcon()
    {
        if (Data != null) return Data.Icon;
        return DataChest.Icon;
    }
    /// <summary>
    /// IconMask名称
    /// </summary>
    /// <returns></returns>
    public virtual string GetIconMask()
    {
        // Only items whose target is a card get the card-chip mask; chests, whose TargetType is
        // None, get the plain one.
        return TargetType == RewardType.Card ? "控件_卡牌碎片玻璃罩" : "控件_玻璃罩";
    }

    /// <summary>
    /// 卡牌边框
    /// </summary>
    /// <returns></returns>
    public virtual CardBorderType GetBorderType()
    {
        if (Data != null) return Data.BGType;
        return DataChest.BGType;
    }
    public virtual CardBorderType GetBGBorder()
    {
        if (Data != null)return Data.BGType;
        return DataChest.BGType;
    }

    public virtual RewardType GetItemType()
    {
        return Type;
    }
}
