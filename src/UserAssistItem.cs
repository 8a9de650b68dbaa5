//玩家协助数据
using System;
public class UserAssistItem : IJsonSerialize
{
    public int totalCount;
    public int curCount;
    public UserAssistItem() {}

    /// <summary>
    /// 用jsonData实例化
    /// </summary>
    /// <param name="jsondata"></param>
    public UserAssistItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // totalCount and curCount are copied as-is, unlike MyselfAssistItem, which derives its
            // remaining count. A missing key or non-int value is logged and leaves that field and
            // the later one unchanged.
            totalCount = (int)jsondata["totalCount"];
            curCount = (int)jsondata["curCount"];
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data
                + ";Source: " + e.Source
                + ";Source:" + e.StackTrace
                + ";InnerException:" + e.InnerException);
        }
    }
}
