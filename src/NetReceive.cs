using System;
using System.Collections.Generic;
using MiniJSONYT;

/// <summary>
/// 服务器返回：从应答信封里读出状态、错误信息、错误码和数据体。
/// Envelope: {"state":"done","errCount":0,"errmsg":"","body":...,"update":{..}}; see NetManager.CallServer.
/// </summary>
public class NetReceive
{
    /// <summary>
    /// 返回状态；只有 done 表示服务器已处理成功
    /// </summary>
    public E_NetState state;

    /// <summary>
    /// 数据体：字典、列表或字符串（strData）。null when the answer carries no body.
    /// </summary>
    public MiniJsonData body;

    /// <summary>
    /// 错误信息，给玩家看
    /// </summary>
    public string errmsg = string.Empty;

    /// <summary>
    /// 错误码（如 1001），0 表示没有错误
    /// </summary>
    public int errCount;

    /// <summary>
    /// 数据更新：the envelope's "update" object, one entry per key, applied to Global's data by
    /// NetManager before the handler runs.
    /// </summary>
    public List<NetUpdateData> updates = new List<NetUpdateData>();

    /// <summary>
    /// 是否成功完成
    /// </summary>
    public bool isComplate
    {
        get { return state == E_NetState.done; }
    }

    public NetReceive()
    {
        state = E_NetState.error;
    }

    /// <summary>
    /// Reads the server's answer text. Text that is not a JSON object leaves the state at error.
    /// </summary>
    public NetReceive(string text)
    {
        state = E_NetState.error;
        Dictionary<string, object> envelope = null;
        try
        {
            if (!string.IsNullOrEmpty(text))
            {
                envelope = Json.Deserialize(text) as Dictionary<string, object>;
            }
        }
        catch (Exception e)
        {
            Trace.LogError("NetReceive: " + e.Message);
        }
        if (envelope == null)
        {
            errmsg = text ?? string.Empty;
            return;
        }
        if (envelope.ContainsKey("errmsg") && envelope["errmsg"] != null)
        {
            errmsg = envelope["errmsg"].ToString();
        }
        if (envelope.ContainsKey("errCount") && envelope["errCount"] != null)
        {
            int.TryParse(envelope["errCount"].ToString(), out errCount);
        }
        if (envelope.ContainsKey("body"))
        {
            body = new MiniJsonData(envelope["body"]);
        }
        Dictionary<string, object> update = envelope.ContainsKey("update") ? envelope["update"] as Dictionary<string, object> : null;
        if (update != null)
        {
            foreach (KeyValuePair<string, object> pair in update)
            {
                updates.Add(new NetUpdateData(pair.Key, pair.Value));
            }
        }
        if (envelope.ContainsKey("state") && envelope["state"] != null)
        {
            state = ReadState(envelope["state"]);
        }
    }

    /// <summary>
    /// The state is sent by name ("done") or by number.
    /// </summary>
    private static E_NetState ReadState(object value)
    {
        string name = value.ToString();
        int number;
        if (int.TryParse(name, out number))
        {
            if (Enum.IsDefined(typeof(E_NetState), number))
            {
                return (E_NetState)number;
            }
            return E_NetState.error;
        }
        E_NetState state;
        if (Enum.TryParse<E_NetState>(name, true, out state) && Enum.IsDefined(typeof(E_NetState), state))
        {
            return state;
        }
        return E_NetState.error;
    }

    /// <summary>
    /// The answer given to a call whose request failed or timed out: no body, state timeout.
    /// </summary>
    public static NetReceive TimeOut()
    {
        NetReceive receive = new NetReceive();
        receive.state = E_NetState.timeout;
        return receive;
    }
}
