using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads single assets (one texture, sound, font or atlas per file) by name and type, keeps each
/// while it is used, and unloads it when its last user lets it go. The file of an asset is
/// "/{type number}/{name}.abd" (as the background atlas "/1/BackgroundAtlas.abd"); a file that an
/// update downloaded (listed in NewLoadAssetData) is read from the download folder.
/// </summary>
public class SingleAssetsManage : AssetsManage
{
    public delegate void OnLoadSingleAssets(SingleAssetData data);

    /// <summary>
    /// Single assets of the server's current version list.
    /// </summary>
    public static List<AssetVersionItem> NewLoadAssetData = new List<AssetVersionItem>();

    private static Dictionary<string, SingleAssetData> _assets = new Dictionary<string, SingleAssetData>();

    private static Dictionary<string, List<OnLoadSingleAssets>> _loading = new Dictionary<string, List<OnLoadSingleAssets>>();

    /// <summary>
    /// The behaviour each load runs on; a load stops with it (a scene left), and is then started again.
    /// </summary>
    private static Dictionary<string, MonoBehaviour> _loaders = new Dictionary<string, MonoBehaviour>();

    public static string GetAssetPath(string name, AssetType type)
    {
        return "/" + (int)type + "/" + name + ".abd";
    }

    /// <summary>
    /// Calls back with the loaded asset (null when it could not be loaded). An asset already
    /// loaded calls back at once; one still loading calls back when it is done.
    /// </summary>
    public static void FindSingleAssetData(MonoBehaviour mono, string name, AssetType type, OnLoadSingleAssets onBack)
    {
        string path = GetAssetPath(name, type);
        SingleAssetData data;
        if (_assets.TryGetValue(path, out data))
        {
            if (onBack != null)
            {
                onBack(data);
            }
            return;
        }
        List<OnLoadSingleAssets> waiting;
        if (_loading.TryGetValue(path, out waiting) && _loaders[path] != null)
        {
            if (onBack != null)
            {
                waiting.Add(onBack);
            }
            return;
        }
        waiting = new List<OnLoadSingleAssets>();
        if (onBack != null)
        {
            waiting.Add(onBack);
        }
        _loading[path] = waiting;
        _loaders[path] = mono;
        mono.StartCoroutine(LoadAsset(name, path));
    }

    /// <summary>
    /// Loads every listed asset and calls back once after the last, with the list of their
    /// SingleAssetData. With addUse each asset gets one more user, so it stays loaded until
    /// UnLoadAsset or UnLoadAssetNow lets it go.
    /// </summary>
    public static void LoadResByPathList(MonoBehaviour mono, List<SALoadItem> items, OnBackData onBack, bool addUse)
    {
        List<SingleAssetData> result = new List<SingleAssetData>();
        if (items == null || items.Count == 0)
        {
            if (onBack != null)
            {
                onBack(result);
            }
            return;
        }
        int left = items.Count;
        foreach (SALoadItem item in items)
        {
            FindSingleAssetData(mono, item.name, item.type, (data) =>
            {
                if (data != null && addUse)
                {
                    data.AddUse();
                }
                result.Add(data);
                left--;
                if (left == 0 && onBack != null)
                {
                    onBack(result);
                }
            });
        }
    }

    /// <summary>
    /// One user lets the asset go; it is unloaded when no user is left.
    /// </summary>
    public static void UnLoadAsset(string name, AssetType type)
    {
        string path = GetAssetPath(name, type);
        SingleAssetData data;
        if (_assets.TryGetValue(path, out data) && data.CutUse() <= 0)
        {
            data.Unload();
            _assets.Remove(path);
        }
    }

    /// <summary>
    /// Unloads the asset at once, whatever its users.
    /// </summary>
    public static void UnLoadAssetNow(string name, AssetType type)
    {
        string path = GetAssetPath(name, type);
        SingleAssetData data;
        if (_assets.TryGetValue(path, out data))
        {
            data.Unload();
            _assets.Remove(path);
        }
    }

    private static IEnumerator LoadAsset(string name, string path)
    {
        WWW www = new WWW(LoadAssetsMgr.GetLoadUrl(path, NewLoadAssetData));
        yield return www;
        SingleAssetData data = null;
        AssetBundle bundle = string.IsNullOrEmpty(www.error) ? www.assetBundle : null;
        if (bundle != null)
        {
            data = new SingleAssetData(name, bundle);
        }
        else
        {
            Trace.LogError("单资源加载失败:" + path + " " + www.error);
        }
        www.Dispose();

        List<OnLoadSingleAssets> waiting = _loading[path];
        _loading.Remove(path);
        if (data != null)
        {
            _assets[path] = data;
            singleAssetEvents.onLoadOk.dispatch(path);
        }
        else
        {
            singleAssetEvents.onLoadErr.dispatch(path);
        }
        foreach (OnLoadSingleAssets onBack in waiting)
        {
            onBack(data);
        }
    }
}
