/*
 * Shows a background image on its own sprite. It uses the texture already set when LoadType is
 * New; otherwise it loads BGImgName asynchronously, and it releases the image on disable when
 * AutoDisplay is set. isStart stops loading until Start has run, and after that each re-enable
 * runs Awake and loads again. isLock stops AutoLoad from starting a second request while one is
 * still pending.
 */
using UnityEngine;

public class UIBackground : UIAssetBase
{
    public GameObject BGAltas;
    public UISprite nowSprite;
    public bool IsLoadShow = true;
    private bool isStart;
    public bool IsAwakeLoad = true;
    /// <summary>
    /// 自动初始化关闭显示
    /// </summary>
    public bool AutoDisplay = true;

    private bool isLock;
    protected override void Awake()
    {
        base.Awake();
        try
        {
            if (nowSprite == null)
            {
                nowSprite = gameObject.GetComponent<UISprite>();
            }
            AutoLoad();
        }
        catch
        {
        }
    }
    void Start()
    {
        isStart = true;
        AutoLoad();
    }
    private void AutoLoad()
    {
        if (isStart)
        {
            // For New, BGTexture must already be set on the component, because LoadSprite does
            // nothing without it.
            if (LoadType == UIBGType.New)
            {
                LoadSprite(nowSprite, BGAltas);
            }
            else if (BGImgName.Length > 0 && IsAwakeLoad && !isLock)
            {
                // Loads only with a non-empty BGImgName, IsAwakeLoad on and no request pending.
                LoadDynamicSprite(MonoMainScene.mono, null);
            }
        }
    }

    /// <summary>
    /// 动态加载背景图片
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="onBack"></param>
    public void LoadDynamicSprite(MonoBehaviour mono,OnBack onBack = null)
    {
        isLock = true;
        if (BGTexture == null)
        {
            LoadDynamicSprite(nowSprite, BGAltas, BGImgType, mono, (data) =>
            {
                isLock = false;
                // Even when no data comes back, LoadSprite, Init and onBack still run; LoadSprite
                // changes nothing without a texture.
                if (data != null)
                {
                    BGTexture = data.GetData<UnityEngine.Texture2D>();
                    data.AddUse();
                }
                LoadSprite(nowSprite, BGAltas);
                if (IsLoadShow)
                {
                    Init(true);
                }

                if (onBack != null)
                {
                    onBack();
                }
            });
            
        }
        else
        {
            // With a texture already present, nothing is fetched; the sprite is just shown and
            // onBack runs.
            isLock = false;
            if (IsLoadShow)
            {
                Init(true);
            }
            if (onBack != null)
            {
                onBack();
            }
        }
    }

    /// <summary>
    /// 动态加载背景图片
    /// </summary>
    /// <param name="mono"></param>
    /// <param name="onBack"></param>
    public void LoadDynamicSprite(string bgimgname, MonoBehaviour mono, OnBack onBack)
    {
        // For a dynamic background, Close clears BGTexture, so the call below fetches the new
        // image; an unchanged name keeps the current texture.
        if (BGImgName != bgimgname)
        {
            BGImgName = bgimgname;
            Close();
        }

        LoadDynamicSprite(mono, onBack);
    }

    public void Init(bool isShow)
    {
        if (nowSprite != null)
        {
            if (isShow)
            {
                nowSprite.alpha = 1;
            }
            else
            {
                nowSprite.alpha = 0;
            }
        }
    }

    public void Close()
    {
        Close(nowSprite);
        Init(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // With AutoDisplay on, disabling releases the image, so the next enable loads it again.
        if (AutoDisplay)
        {
            Close();
        }
    }
}
