using System.Collections.Generic;
using System.Xml.Serialization;

/// <summary>
/// 装备配置
/// </summary>
[System.Serializable]
public class EquipCardItem  {

    /// <summary>
    /// 默认品阶--暂时弃用。（所有装备的默认品阶为白色）
    /// </summary>
    [System.NonSerialized]
    public CardBorderType BGType = CardBorderType.Gray;  
	public int ID;//装备ID
	public string Name;//装备名
	public string Icon;//装备图标
	public int Quality;//装备默认品阶（中文的就是白色以下）
	
	
	public int InitLevel;//初始等级
	public int MaxLevel;//最大等级
	public string InitEffect;//初始属性
	public string LevelEffect;//等级属性
	public int NeedLevel;//穿戴等级
	public string Info;//装备文字
	public string NeedClass;//穿戴职业
	public int Type;//可穿戴位置
	public int SalePrice;//出售价格
	public int GainType;
	public int NeedPrestige;

    /// <summary>
    /// 装备类型。独立表现:0:普通装备;1:神兵;2:龙鳞;3:宝石5:符文
    /// </summary>
	public int UseCardType;
    /// <summary>
    /// 装备来源,显示用
    /// </summary>
	public string From;
    /// <summary>
    /// 拷贝装备等级。
    /// </summary>
	public string CopyLevel;
    /// <summary>
    /// 分解出的装备碎片
    /// </summary>
	public string BreakUp;

    /// <summary>
    /// 接上面的CopyLevel,方便Runtime时调用的。。特别是命运逆转
    /// </summary>
    [System.NonSerialized]
    public List<int> CopyLevels;

    /// <summary>
    /// 装备的初始属性
    /// </summary>
	[System.NonSerialized]
	public int[] Effects;
	
	/// <summary>
	/// 装备的等级属性
	/// </summary>
	[System.NonSerialized]
	public int[] LevelEffects;
	
	/// <summary>
	/// 使用职业
	/// </summary>
	[System.NonSerialized]
	public int[] NeedClassList;
	
	/// <summary>
	/// 获取途径
	/// </summary>
	[System.NonSerialized]
	public EquipGainType FromType = EquipGainType.PVE;
        
    /// <summary>
    /// 分解个数
    /// </summary>
	[System.NonSerialized, XmlIgnore]
	public int BreakUpCount;
	
	/// <summary>
	/// Parses the raw config strings into runtime arrays; Init must run before CopyLevels, Effects,
	/// LevelEffects or NeedClassList are read.
	/// </summary>
	public void Init()
    {
        // Any parse failure is swallowed, so fields after the failing step keep the empty
        // defaults set below (for example a bad CopyLevel leaves Effects all zero).
        CopyLevels = new List<int>();
        Effects = new int[(int)CardEffectEnum.Max];
        LevelEffects = new int[(int)CardEffectEnum.Max];
        NeedClassList = new int[0];
        BGType = (CardBorderType)Quality;
        FromType = (EquipGainType)GainType;
        try
        {
            CopyLevels = GetCopyLevels(CopyLevel);
            Effects = GetEffects(InitEffect);
            LevelEffects = GetEffects(LevelEffect);
            NeedClassList = GetClassList(NeedClass);
            // Quality is cast straight to the enum, so config numbers must match CardBorderType
            // values.
            BGType = (CardBorderType)Quality;
            FromType = (EquipGainType)GainType;
            if (!string.IsNullOrEmpty(BreakUp))
            {
                BagItem bag = new BagItem();
                bag.StrDeserialize(BreakUp);
                BreakUpCount = bag.Count;
            } 
        }
        catch (System.Exception) {  }
	}
	
	private int[] GetClassList(string str)
	{
		// Every non-empty comma-separated entry must be an integer; empty entries are skipped.
		string[] list = str.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
		int[] intlist = new int[list.Length];
		for (int i = 0; i < list.Length; i++)
		{
			intlist[i] = int.Parse(list[i]);
		}
		return intlist;
	}
	
	private List<int> GetCopyLevels(string CopyLevel)
	{
		string[] list = CopyLevel.Split(',');
		List<int> intlist = new List<int>();
		for (int i = 0; i < list.Length; i++)
		{
			// Empty entries are skipped, so "3,,5" gives [3, 5] and an empty string gives an empty
			// list.
			if(list[i].Length>0)
				intlist.Add(int.Parse(list[i]));
		}
		return intlist;
	}
	
	private int[] GetEffects(string InitEffect)
	{
		// Format is "key:value;key:value", e.g. "att:120;ph:800" sets Attack=120 and HP=800, all
		// other slots stay 0.
		string[] list=InitEffect.Split(';');
		int[] equipEffects=new int[(int)CardEffectEnum.Max];
		for (int i = 0; i < list.Length; i++)
		{
		    string[] effect = list[i].Split(':');
		    // Unknown keys are ignored; a later duplicate key overwrites the earlier value rather
		    // than adding to it.
		    switch (effect[0])
		    {
		        // The HP key is spelled "ph" here, not "hp".
		        case "ph": equipEffects[(int)CardEffectEnum.HP] = int.Parse(effect[1]); break;
		        case "att": equipEffects[(int)CardEffectEnum.Attack] = int.Parse(effect[1]); break;
		        case "pdef": equipEffects[(int)CardEffectEnum.PhysicalDefense] = int.Parse(effect[1]); break;
		        case "mdef": equipEffects[(int)CardEffectEnum.MagicDefense] = int.Parse(effect[1]); break;
		        case "hit": equipEffects[(int)CardEffectEnum.Hit] = int.Parse(effect[1]); break;
		        case "evasion": equipEffects[(int)CardEffectEnum.Duck] = int.Parse(effect[1]); break;
		        case "crit": equipEffects[(int)CardEffectEnum.Crit] = int.Parse(effect[1]); break;
		        case "critatt": equipEffects[(int)CardEffectEnum.CritPower] = int.Parse(effect[1]); break;
		        case "seal": equipEffects[(int)CardEffectEnum.SealHit] = int.Parse(effect[1]); break;
            }
        }
		return equipEffects;
	}
}
