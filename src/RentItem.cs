using System;
/// <summary>
/// 雇佣英雄类
/// </summary>
public class RentItem : IJsonSerialize
{
    /// <summary>
    /// 雇佣英雄卡牌ID
    /// </summary>
    public int CardID;

    /// <summary>
    /// 雇佣贡献的银币收入
    /// </summary>
    public int Gain;

    /// <summary>
    /// 开始时间
    /// </summary>
    public DateTime StartTime;

    /// <summary>
    /// 角色卡牌
    /// </summary>
    public RoleCard Card;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public RentItem()
    {
    }

    /// <summary>
    /// 雇佣的时间
    /// </summary>
    public TimeSpan RentTime
    {
        // Elapsed time on the server clock, recomputed on every read. It is negative if StartTime
        // lies ahead of server time.
        get { return GameHeartMgr.GetInstance().ServerTime - StartTime; }
    }

    /// <summary>
    /// 雇佣的时间最大时间 整数
    /// </summary>
    /// <returns></returns>
    public string ToRentTimeString()
    {
        return DateTimeHelper.ToLimitEasyString(RentTime);
    }

    /// <summary>
    /// 反序列方法，将Json类型转换为Item类型
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        // A failing field throws to the caller, and fields already assigned keep their new values.
        CardID = (int)jsondata["heroId"];
        Gain = (int)jsondata["silver"];
        StartTime = Global.GetWebDate(jsondata["rentTime"].ToString());
        // The card is looked up by heroId in the local rolecards collection, not built from this
        // reply.
        Card = Global.GetInstance().rolecards.FindCard(CardID);
    }
}
