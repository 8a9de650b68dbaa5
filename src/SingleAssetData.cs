using UnityEngine;

/// <summary>
/// One single asset (a texture, sound, font or atlas in a file of its own) loaded by
/// SingleAssetsManage, with the number of users that keep it loaded.
/// </summary>
public class SingleAssetData
{
    public string name;

    public AssetBundle assetBundle;

    private Object _asset;

    private int _useCount;

    public SingleAssetData(string name, AssetBundle bundle)
    {
        this.name = name;
        this.assetBundle = bundle;
    }

    /// <summary>
    /// The asset as T (Texture2D, AudioClip, Font, GameObject...); null when the file holds no such
    /// asset.
    /// </summary>
    public T GetData<T>() where T : Object
    {
        T data = _asset as T;
        if (data == null && assetBundle != null)
        {
            data = assetBundle.LoadAsset(name, typeof(T)) as T;
            if (data != null)
            {
                _asset = data;
            }
        }
        return data;
    }

    /// <summary>
    /// One more user keeps the asset loaded; returns the number of users.
    /// </summary>
    public int AddUse()
    {
        _useCount++;
        return _useCount;
    }

    /// <summary>
    /// One user less; returns the number of users left (never below 0).
    /// </summary>
    public int CutUse()
    {
        if (_useCount > 0)
        {
            _useCount--;
        }
        return _useCount;
    }

    /// <summary>
    /// Releases the file and the asset loaded from it.
    /// </summary>
    public void Unload()
    {
        if (assetBundle != null)
        {
            assetBundle.Unload(true);
            assetBundle = null;
        }
        _asset = null;
        _useCount = 0;
    }
}
