/*
 * Serializable atlas entry settings, where Type defaults to NGUI and IsSingle to true.
 */
using UnityEngine;
using System;

[Serializable]
public class PVRTxtConfig
{
    public string Name;
    public string BatchName;

    public AssetType Type = AssetType.NGUI;
    /// <summary>
    /// 是否是单一图集
    /// </summary>
    public bool IsSingle = true;
}
