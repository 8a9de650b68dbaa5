/// <summary>
/// Values 1-3 are silver jobs and 4-6 are gold jobs; InnInfo.IsGoldJob relies on the value 3 as the
/// boundary.
/// </summary>
public enum InnType
{
    //银两类型
    PlaySil = 1,//普通银两
    BlueSil,//银两类型
    GoldSil,//银两类型
    //元宝类型  GlodSil>3为元宝
    PlayGlod,//普通元宝
    BlueGlod,//元宝类型
    GoldGlod,//元宝类型
    CardCount,//卡牌数目
    Level,//玩家等级
    CopyIDs,//副本Id列表
}

/// <summary>
///   <recordset><rs ID="1" Type="1" WorkType="0" WorkTime="60" HelperCount="5" HelperTime="10" HelperReward="0" UseEnergy="0" RewardSil="9999" RewardGold="0" CanRob="0" RobEnergy="0" RobReward="0" /></recordset>
/// </summary>
[System.Serializable]
public class InnConfigItem
{
    [System.NonSerialized, System.Xml.Serialization.XmlIgnore]
    public InnType innType;
    /// <summary>
    /// 静态ID
    /// </summary>
    public int ID;
    /// <summary>
    /// 等于1时为投入银两
    /// </summary>
    public int Type;
    /// <summary>
    /// 几号工作
    /// </summary>
    public int WorkType;
    /// <summary>
    /// 工作时间
    /// </summary>
    public int WorkTime;
    /// <summary>
    /// 打工帮派人数
    /// </summary>
    public int HelperCount;
    /// <summary>
    /// 提升打工时间
    /// </summary>
    public int HelperTime;
    /// <summary>
    /// 奖励列表
    /// </summary>
    public string HelperReward;
    /// <summary>
    /// 消耗体力
    /// </summary>
    public int UseEnergy;
    /// <summary>
    /// 奖励银两
    /// </summary>
    public int RewardSil;
    /// <summary>
    /// 元宝奖励
    /// </summary>
    public int RewardGold;
    /// <summary>
    /// 是否可打劫
    /// </summary>
    public int CanRob;
    /// <summary>
    /// 打劫消耗体力
    /// </summary>
    public int RobEnergy;
    /// <summary>
    /// 打劫奖励
    /// </summary>
    public int RobReward;
    /// <summary>
    /// 工作名
    /// </summary>
    public string Name;
    /// <summary>
    /// 初始化函数
    /// </summary>
    public InnConfigItem() { }
    public void Init()
    {
        try
        {
            // Type 1 maps WorkType directly to 1-3; any other Type shifts it by 3, for example
            // WorkType 2 becomes BlueGlod (5).
            if (Type == 1)
            {
                // A plain cast does not throw, so a WorkType outside the range gives an unnamed
                // enum value rather than reaching the catch.
                innType = (InnType)WorkType;
            }
            else
            {
                innType = (InnType)(WorkType + 3);
            }
        }
        catch (System.Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }
}
