using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads packages (bundles of many assets, and the game table file) by their path, such as
/// Global.GameDataPath, and keeps each loaded package until it is deleted. A package that an
/// update downloaded (listed in m_NetLoadPaths) is read from the download folder Global.docFile,
/// any other from the packages shipped with the client (Application.streamingAssetsPath).
/// </summary>
public class LoadAssetsMgr : AssetsManage
{
    /// <summary>
    /// Packages of the server's current version list; those already downloaded are read from
    /// the download folder.
    /// </summary>
    public static List<AssetVersionItem> m_NetLoadPaths = new List<AssetVersionItem>();

    private static Dictionary<string, AssetBundleData> _bundles = new Dictionary<string, AssetBundleData>();

    /// <summary>
    /// Paths being loaded, each with the callbacks waiting for it.
    /// </summary>
    private static Dictionary<string, List<OnBackData>> _loading = new Dictionary<string, List<OnBackData>>();

    /// <summary>
    /// True while a load of this path is in progress.
    /// </summary>
    public static bool HasLoading(string path)
    {
        return _loading.ContainsKey(path);
    }

    /// <summary>
    /// Loads one package and calls back with its AssetBundleData (an empty one when the file
    /// could not be read). A package already loaded calls back at once; one still loading calls
    /// back when it is done, without a second read.
    /// </summary>
    public static void LoadResByPath(MonoBehaviour mono, string path, OnBackData onBack)
    {
        AssetBundleData data;
        if (_bundles.TryGetValue(path, out data))
        {
            if (onBack != null)
            {
                onBack(data);
            }
            return;
        }
        List<OnBackData> waiting;
        if (_loading.TryGetValue(path, out waiting))
        {
            if (onBack != null)
            {
                waiting.Add(onBack);
            }
            return;
        }
        waiting = new List<OnBackData>();
        if (onBack != null)
        {
            waiting.Add(onBack);
        }
        _loading[path] = waiting;
        mono.StartCoroutine(LoadPackage(path));
    }

    /// <summary>
    /// Loads every package of the list and calls back once, after the last one, with the list of
    /// their AssetBundleData. An empty list calls back at once.
    /// </summary>
    public static void LoadResByPathList(MonoBehaviour mono, List<string> paths, OnBackData onBack)
    {
        List<AssetBundleData> result = new List<AssetBundleData>();
        if (paths == null || paths.Count == 0)
        {
            if (onBack != null)
            {
                onBack(result);
            }
            return;
        }
        int left = paths.Count;
        foreach (string path in paths)
        {
            LoadResByPath(mono, path, (obj) =>
            {
                result.Add(obj as AssetBundleData);
                left--;
                if (left == 0 && onBack != null)
                {
                    onBack(result);
                }
            });
        }
    }

    /// <summary>
    /// Takes every asset of a loaded package into memory. With unloadBundle the engine bundle is
    /// released afterwards and only the loaded assets stay. Null when the path is not loaded.
    /// </summary>
    public static AssetBundleData LoadResInMemory(string path, bool unloadBundle)
    {
        AssetBundleData data = FindAssetBundleData(path);
        if (data != null)
        {
            data.LoadAll(unloadBundle);
        }
        return data;
    }

    public static void LoadResInMemory(List<string> paths, bool unloadBundle)
    {
        foreach (string path in paths)
        {
            LoadResInMemory(path, unloadBundle);
        }
    }

    /// <summary>
    /// The loaded package of this path, or null.
    /// </summary>
    public static AssetBundleData FindAssetBundleData(string path)
    {
        AssetBundleData data;
        _bundles.TryGetValue(path, out data);
        return data;
    }

    /// <summary>
    /// The first asset of type T in the package, such as one game table; null when the package is
    /// missing or has none.
    /// </summary>
    public static T GetDataByAsset<T>(AssetBundleData data) where T : Object
    {
        if (data == null)
        {
            return null;
        }
        return data.GetDataByType<T>();
    }

    /// <summary>
    /// Forgets every loaded package so the next load reads the files again (after an update).
    /// Assets already taken out stay usable.
    /// </summary>
    public static void DelAllAssetBundlg()
    {
        foreach (AssetBundleData data in _bundles.Values)
        {
            data.Unload(false);
        }
        _bundles.Clear();
    }

    /// <summary>
    /// Unloads the listed packages and everything loaded from them (a scene's packages when the
    /// scene is left).
    /// </summary>
    public static void DelAssetBundlgByPath(List<string> paths)
    {
        foreach (string path in paths)
        {
            AssetBundleData data;
            if (_bundles.TryGetValue(path, out data))
            {
                data.Unload(true);
                _bundles.Remove(path);
            }
        }
    }

    /// <summary>
    /// The address a package or single asset is read from: the download folder when an update
    /// brought it (listed in netItems and present there), otherwise the shipped packages.
    /// </summary>
    public static string GetLoadUrl(string path, List<AssetVersionItem> netItems)
    {
        if (netItems != null && !string.IsNullOrEmpty(DOC_NAME))
        {
            foreach (AssetVersionItem item in netItems)
            {
                if (item.PackageName == path && File.Exists(DOC_NAME + path))
                {
                    return ToFileUrl(DOC_NAME + path);
                }
            }
        }
        return ToFileUrl(Application.streamingAssetsPath + path);
    }

    private static string ToFileUrl(string file)
    {
        // Android's streaming assets path already is a URL (jar:file://...).
        if (file.Contains("://"))
        {
            return file;
        }
        return "file://" + file;
    }

    private static IEnumerator LoadPackage(string path)
    {
        WWW www = new WWW(GetLoadUrl(path, m_NetLoadPaths));
        yield return www;
        AssetBundleData data = null;
        if (string.IsNullOrEmpty(www.error))
        {
            try
            {
                if (AssetBundleData.IsTableText(www.bytes))
                {
                    data = new AssetBundleData(www.bytes);
                }
                else
                {
                    AssetBundle bundle = www.assetBundle;
                    if (bundle != null)
                    {
                        data = new AssetBundleData(bundle);
                    }
                }
            }
            catch (System.Exception ex)
            {
                Trace.LogError("资源包读取失败:" + path + " " + ex.Message);
                data = null;
            }
        }
        www.Dispose();

        List<OnBackData> waiting = _loading[path];
        _loading.Remove(path);
        if (data != null)
        {
            m_Events.onLoadOk.dispatch(path);
        }
        else
        {
            // A package that could not be read is kept as an empty one: lookups in it find
            // nothing, and it is read again after DelAllAssetBundlg.
            Trace.LogError("资源包加载失败:" + path + " " + www.error);
            data = new AssetBundleData((AssetBundle)null);
            m_Events.onLoadErr.dispatch(path);
        }
        _bundles[path] = data;
        foreach (OnBackData onBack in waiting)
        {
            onBack(data);
        }
    }
}
