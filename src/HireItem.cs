/// <summary>
/// 雇佣英雄类
/// </summary>
public class HireItem : IJsonSerialize
{
    /// <summary>
    /// 租用宝物类
    /// </summary>
    public RoleCard Card;

    /// <summary>
    /// 雇佣价格
    /// </summary>
    public int Price;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public HireItem()
    {
    }

    /// <summary>
    /// 反序列化方法，将Json类型转换为Item类
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        Card = new RoleCard();
        Card.BabelDeserialize(jsondata);
        // Force is assigned after BabelDeserialize, so fightForce replaces any value that call may
        // have set.
        Price = (int)jsondata["employSilver"];
        Card.Force = (int)jsondata["fightForce"];
    }
}
