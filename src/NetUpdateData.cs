/*
 * Pairs a string key with an untyped payload, both set by the constructor.
 */
using UnityEngine;

public class NetUpdateData
{
    public string UpdateKey;
    public object UpdateData;

    public NetUpdateData(string key, object data)
    {
        this.UpdateKey = key;
        this.UpdateData = data;
    }


}
