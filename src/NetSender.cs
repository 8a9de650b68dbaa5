using System.Collections.Generic;
using MiniJSONYT;

/// <summary>
/// 请求参数：按键值收集一次服务器调用要发送的数据，ToJson 得到请求体（一个 JSON 对象）。
/// </summary>
public class NetSender
{
    /// <summary>
    /// 参数，按加入的顺序
    /// </summary>
    private Dictionary<string, object> messages = new Dictionary<string, object>();

    /// <summary>
    /// Adds one parameter; adding the same key again replaces the earlier value.
    /// Values are sent as JSON: numbers, strings, bools, lists and dictionaries.
    /// </summary>
    public void AddMessage(string key, object value)
    {
        messages[key] = value;
    }

    /// <summary>
    /// The request body: a JSON object of every added key, e.g. {"id":3,"count":1}.
    /// </summary>
    public string ToJson()
    {
        return Json.Serialize(messages);
    }
}
