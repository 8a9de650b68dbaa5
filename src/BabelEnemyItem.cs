/// <summary>
/// 爬塔敌人类
/// </summary>
public class BabelEnemyItem : IJsonSerialize
{
    /// <summary>
    /// 角色盒子类
    /// </summary>
    public RoleCard Card;

    /// <summary>
    /// 用户是否领隊
    /// </summary>
    public bool IsLeader;

    /// <summary>
    /// 用户血量
    /// </summary>
    public float HpRate;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public BabelEnemyItem()
    {
    }

    /// <summary>
    /// 反序列化方法，将Json类型转换为Item类型
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        // Any nonzero leader value marks the leader.
        IsLeader = (int)jsondata["leader"] == 0 ? false : true;
        Card = new RoleCard();
        Card.BabelDeserialize(jsondata);
        // Fraction of HP remaining, e.g. 300 / 1200 = 0.25. Float division does not throw, so HP 0
        // yields infinity or NaN.
        HpRate = (float)Card.NowHP / (float)Card.HP;
    }
}
