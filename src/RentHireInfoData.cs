using System.Collections.Generic;

/// <summary>
/// 租用雇佣基本数据类
/// </summary>
public class RentHireInfoData : IJsonSerialize
{
    /// <summary>
    /// 雇佣英雄列表
    /// </summary>
    public List<RentItem> rentList;
    /// <summary>
    /// 租用英雄列表
    /// </summary>
    public List<HireItem> hireList;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public RentHireInfoData()
    {
    }

    /// <summary>
    /// 反序列化方法，将Json类型转换成该Data类
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        // rentList comes from "rentDtoList" and hireList from "guildDtoRentList".
        rentList = JsonListBase<RentItem>.Deserializes(jsondata["rentDtoList"] as List<object>);
        hireList = JsonListBase<HireItem>.Deserializes(jsondata["guildDtoRentList"] as List<object>);
    }
}
