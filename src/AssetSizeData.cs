/*
 * Pairs a GameObject with a pending active state and a callback, and keeps a name-keyed table of
 * asset sizes. AssetSizeData turns its serialized rows into a dictionary on the first GetAssetSize
 * call, then drops the array.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class GameObjectActiveItem
{
    public GameObject gameObject;
    public bool active;
    public OnBack onBack;

    public GameObjectActiveItem(GameObject obj, bool active, OnBack onBack)
    {
        gameObject = obj;
        this.active = active;
        this.onBack = onBack;
    }
    /// <summary>
    /// Applies the stored state and then runs onBack. When the object is null or destroyed, neither
    /// happens.
    /// </summary>
    public void UpdateActive()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(active);
            if (onBack != null)
                onBack();
        }
    }
}
[Serializable]
public class AssetSizeItem
{
    public string Name;

    public AssetType Type = AssetType.Background;

    public Rect Dimension;
}
/// <summary>
/// 资源尺寸配置表数据类
/// </summary>
[Serializable]
public class AssetSizeData : ScriptableObject
{
    public AssetSizeItem[] data;

    Dictionary<string, AssetSizeItem> dicDate;

    /// <summary>
    /// Add throws on a repeated Name. The array is cleared afterwards, so a second call would fail
    /// on data.Length.
    /// </summary>
    public void Init()
    {
        dicDate = new Dictionary<string, AssetSizeItem>();

        for (int i = 0; i < data.Length; i++)
        {
            dicDate.Add(data[i].Name, data[i]);
        }

        data = null;
    }

    /// <summary>
    /// Any failure, whether an unknown key or an exception during the first Init, is swallowed and
    /// gives null.
    /// </summary>
    public AssetSizeItem GetAssetSize(string key)
    {
        try
        {
            if (dicDate == null)
            {
                Init();
            }

            return dicDate[key];
        }
        catch
        {

        }

        return null;
    }
}
