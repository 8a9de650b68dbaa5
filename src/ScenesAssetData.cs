/*
 * Lists, per scene, the assets to load and unload, and identifies the current scene from Unity's
 * loaded level name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One serialized row: the scene it applies to, plus load and unload lists held both as typed items
/// and as plain names.
/// </summary>
[Serializable]
public class ScenesAssetItem
{
    public ScenesID Scene;

    public List<SALoadItem> LoadAsset;
    public List<SALoadItem> UnLoadAsset;
    public List<string> LoadAssets;
    public List<string> UnLoadAssets;
}
/// <summary>
/// 场景资源配置表数据类
/// </summary>
[Serializable]
public class ScenesAssetData : ScriptableObject
{
    public ScenesAssetItem[] data;

    public ScenesAssetItem GetAssetItem(ScenesID scene)
    {
        ScenesAssetItem item = null;

        // Returns the first row for the scene, or null when no row matches.
        for (int i = 0; i < data.Length; i++)
        {
            item = data[i];
            if (item.Scene == scene)
            {
                return item;
            }
        }
        return null;
    }

    public static ScenesID DetermineScenes()
    {
        // Each known ScenesID is matched by its enum name. Any other scene name falls back to
        // GameMain.
        string name = Application.loadedLevelName;
        
        if (name == ScenesID.LoadMain.ToString())
        {
            return ScenesID.LoadMain;
        }
        if (name == ScenesID.LoginMain.ToString())
        {
            return ScenesID.LoginMain;
        }
        if (name == ScenesID.GameMain.ToString())
        {
            return ScenesID.GameMain;
        }
        if (name == ScenesID.CreateRole.ToString())
        {
            return ScenesID.CreateRole;
        }
        if (name == ScenesID.BattleMain.ToString())
        {
            return ScenesID.BattleMain;
        }
        if (name == ScenesID.Loading.ToString())
        {
            return ScenesID.Loading;
        }
        return ScenesID.GameMain;
    }
}
