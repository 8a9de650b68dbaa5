using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Downloads the files of an update, one after the other, from the asset server address into the
/// download folder (Global.docFile), where the loaders then read them.
/// </summary>
public class WWWHelp
{
    private string _url;

    private MonoBehaviour _mono;

    private List<AssetVersionItem> _items;

    private int _doneCount;

    private WWW _www;

    public WWWHelp(string url, MonoBehaviour mono, List<AssetVersionItem> items)
    {
        _url = url;
        _mono = mono;
        _items = items;
    }

    /// <summary>
    /// Share of the update downloaded so far, from 0 to 1, counting the file in progress.
    /// </summary>
    public float Progress
    {
        get
        {
            if (_items == null || _items.Count == 0)
            {
                return 1f;
            }
            float current = _www != null ? _www.progress : 0f;
            return (_doneCount + current) / _items.Count;
        }
    }

    /// <summary>
    /// Downloads every file and reports true once all are saved, or false at the first file that
    /// could not be fetched or saved.
    /// </summary>
    public void WWWLoadAsset(OnFinish onFinish)
    {
        _doneCount = 0;
        _mono.StartCoroutine(Download(onFinish));
    }

    private IEnumerator Download(OnFinish onFinish)
    {
        foreach (AssetVersionItem item in _items)
        {
            _www = new WWW(_url + item.PackageName);
            yield return _www;
            bool saved = false;
            if (string.IsNullOrEmpty(_www.error) && _www.bytes != null)
            {
                saved = Save(item.PackageName, _www.bytes);
            }
            else
            {
                Trace.LogError("更新下载失败:" + item.PackageName + " " + _www.error);
            }
            _www.Dispose();
            _www = null;
            if (!saved)
            {
                onFinish(false);
                yield break;
            }
            _doneCount++;
        }
        onFinish(true);
    }

    private static bool Save(string packageName, byte[] bytes)
    {
        try
        {
            string file = Global.docFile + packageName;
            string folder = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(folder))
            {
                Directory.CreateDirectory(folder);
            }
            File.WriteAllBytes(file, bytes);
            return true;
        }
        catch (System.Exception ex)
        {
            Trace.LogError("更新保存失败:" + packageName + " " + ex.Message);
            return false;
        }
    }
}
