/*
 * Maps text keys to strings. Init copies the serialized array into a dictionary and clears the
 * array, and GetString runs Init on first use.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 功能：文本ScriptAssetObject
/// 添加到以下几个主键：TextKey
/// </summary>
[Serializable]
public class TextData : ScriptableObject
{
    public TextItem[] data;
    private Dictionary<string,string> dicDate;
    
    public void Init()
    {
        dicDate = new Dictionary<string, string>();
        for (int i = 0; i < data.Length; i++)
        {
            // Keys must be unique, since Add throws on a duplicate. A key that is missing makes
            // GetString throw KeyNotFoundException.
            dicDate.Add(data[i].Key, data[i].Text);
        }
        data = null;        
    }
    public string GetString(string key)
    {
        if (dicDate == null) Init();
        return dicDate[key];
    }
}
