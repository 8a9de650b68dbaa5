/*
 * Holds one material-table row as serialized, plus NonSerialized fields that Init derives from its
 * raw strings. Init parses CopyLevel into IDs, maps Type through RewardCode, casts Quality to a
 * border type and splits TargetItem and Chip on ':'. Any exception is swallowed, leaving the
 * fields not yet derived at their defaults.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;
/// <summary>
/// 材料表
/// </summary>
[Serializable]
public class CardMaterialItem
{
    public int ID;
    public string Name;
    public string Type;

    public string Icon;
    public int Quality;

    public string Intro;
    public int NumLimit;
    public int SalePrice;
	
	public int ExchangePrice;           //钻石兑换价格
	public string TargetItem;
	public int NeedNum;
	public int NeedSilver;
	public string Chip;
	public string From;
	public string CopyLevel;

	[NonSerialized]
    public List<int> CopyLevels;

    [NonSerialized]
    public RewardType TargetType;
    [NonSerialized]
    public int TargetID;

    [NonSerialized]
    public int ChipID;
    [NonSerialized]
    public int ChipMaxCount;
    [NonSerialized]
    public CardBorderType BGType = CardBorderType.Gray;
    [NonSerialized]
    public RewardType DataType = RewardType.Material;
    
    public CardMaterialItem()
    {

    }

    public void Init()
    {
        try
        {
            CopyLevels = GetCopyLevels(CopyLevel);
            DataType = RewardCode.GetRewardType(Type);
            BGType = (CardBorderType)Quality;
            #region 目标
            if (!string.IsNullOrEmpty(TargetItem))
            {
                string[] targetData = TargetItem.Split(':');
                // Strings with fewer than three parts are ignored; "card:1001:1" gives TargetType
                // Card and TargetID 1001.
                if (targetData.Length > 2)
                {
                    TargetType = RewardCode.GetRewardType(targetData[0]);
                    TargetID = int.Parse(targetData[1]);
                }
            }
            #endregion
            #region 碎片字段
            if (!string.IsNullOrEmpty(Chip))
            {
                string[] chipData = Chip.Split(':');
                // Example: "x:2001:5" gives ChipID 2001 and ChipMaxCount 5, the cap on universal
                // chips per synthesis.
                if (chipData.Length > 2)
                {
                    ChipID = int.Parse(chipData[1]);
                    ChipMaxCount = int.Parse(chipData[2]);
                }
            }
            #endregion

        }
        catch 
        { 
        }
    }

    private List<int> GetCopyLevels(string CopyLevel)
    {
        // Empty pieces are skipped, so "101,,102," gives [101, 102]. A null CopyLevel throws
        // before any other field is derived.
        string[] levelIDs = CopyLevel.Split(',');
        List<int> copyLevels = new List<int>();
        for (int i = 0; i < levelIDs.Length; i++)
        {
            if (levelIDs[i].Length>0)
            copyLevels.Add(int.Parse(levelIDs[i]));
        }
        return copyLevels;
    }
}
