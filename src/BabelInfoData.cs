using System.Collections.Generic;

public class BabelInfoData : IJsonSerialize
{
    /// <summary>
    /// 当前所在层次
    /// </summary>
    public int NowCount;

    /// <summary>
    /// 当前层次上限
    /// </summary>
    public int MaxCount;

    /// <summary>
    /// 当前星数
    /// </summary>
    public int StarPoint;

    /// <summary>
    /// 当前状态类型
    /// </summary>
    public BabelType State;
    /// <summary>
    /// 战胜玩家的名字
    /// </summary>
    public string Name;
    /// <summary>
    /// 重置次数
    /// </summary>
    public int ResetCount;
    /// <summary>
    /// 重置价格
    /// </summary>
    public int ResetGold;
    /// <summary>
    /// 敌人数据Item列表
    /// </summary>
    public List<BabelEnemyItem> EnemyItems;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public BabelInfoData()
    {
    }

    /// <summary>
    /// 反序列化方法，将Json数据转换为Info数据
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        // There is no try here, so a missing field throws to the caller.
        NowCount = (int)jsondata["floor"];
        MaxCount = (int)jsondata["maxFloor"];
        // The state value is cast to BabelType without a range check.
        State = (BabelType)(int)jsondata["state"];
        // The star count comes from the "guildScore" field.
        StarPoint = (int)jsondata["guildScore"];
        Name = (string)jsondata["enemyName"];
        EnemyItems = JsonListBase<BabelEnemyItem>.Deserializes(jsondata["guardList"] as List<object>);
        ResetCount = (int) jsondata["resetCount"];
        ResetGold = (int)jsondata["resetGold"];
    }
}
