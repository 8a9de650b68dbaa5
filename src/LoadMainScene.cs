/*
 * Startup loading scene: it loads the loading atlas, background and, on some platforms, a font,
 * then instantiates the progress bar, alert and message box prefabs and asks the server for
 * version information. Depending on the reply it sends the user to a new install package,
 * downloads new asset bundles behind a progress bar, refreshes data silently, or goes straight on.
 * Game data is loaded only once both hasLoads (version step done) and hasTime (intro timer
 * elapsed) are true; both paths call LoadGameData, so whichever finishes second opens the login
 * scene. Failed requests show a fail alert whose click repeats the failed step.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LoadMainScene : MonoMainScene
{
    /// <summary>
    /// Created in LoadNGUI and null until then, which Update checks before use.
    /// </summary>
    public UIProgress uiProgrees;


    private Global global;

    /// <summary>
    /// Error text drawn by OnGUI on the PCTest web platform; set when LoadNGUI fails.
    /// </summary>
    String StrMessage;

    public GameObject PAlterTips;

    public GameObject PProgress;

    public GameObject PTop;

    public GameObject PBtm;

    public GameObject CGmask;

    public GameObject SDKCGmask;

    public UIBackground uiBackground;

    /// <summary>
    /// Active asset downloader; Update copies its Progress into the bar while it is set.
    /// </summary>
    WWWHelp wwwHelp;

    UIMessage uiMessage;

    /// <summary>
    /// Server version reply, also stored in Global; OnClick reads its Version, Size and
    /// ClientAppUrl.
    /// </summary>
    VersionUrl version;

    /// <summary>
    /// 升级类型，1是安装包,2数据包,0未升级
    /// </summary>
    int UpType = 0;

    /// <summary>
    /// {0} is the install version in upInstall and the download size in MB in upData.
    /// </summary>
    string upInstall = "[4d2d09]游戏需要更新安装包到 [ff3600]V{0}[-]\r\n是否前去下载？[-]";
    string upData = "[4d2d09]游戏需要更新 [ff3600]{0}MB[-] 新资源\r\n是否确定现在下载？[-]";

    /// <summary>
    /// Both must be true before LoadGameData goes on.
    /// </summary>
    private bool hasLoads = false;
    private bool hasTime = false;


    void Start()
    {
        global = Global.GetInstance();
        NetManager.SetDef();
        // When the SDK is already initialised the update check runs here with an empty callback
        // and LoadNGUI goes straight to CheckVersion; otherwise LoadNGUI runs the update check and
        // checks the version only when no update is reported.
        if(Global.HasSDKInit)
        {
            Debug.LogWarning("Global.HasSDKInit");
            PhoneInfo.CheckUpdate((isUp)=>
            {
            });
        }

        SingleAssetsManage.FindSingleAssetData(mono, "LoadUIAtlas", AssetType.NGUI, (data) =>
        {
            uiBackground.LoadDynamicSprite(mono, () =>
            {
                if (Application.isPlaying)
                {
                    // The font bundle is loaded before LoadNGUI on Android, iOS, and WP when
                    // Phoneinfo_WP.Has512 is false; other platforms and edit mode skip it.
                    if ((Global.platform == SysPlatform.WP && !Phoneinfo_WP.Has512) || Global.platform == SysPlatform.Android || Global.platform==SysPlatform.IOS)
                    {
                        Debug.LogWarning("Load BoldFont");
                        SingleAssetsManage.FindSingleAssetData(mono, GameConfigData.FontName, AssetType.Font, (data1) =>
                        {
                            LoadNGUI(global);
                        });
                    }
                    else
                    {
                        LoadNGUI(global);
                    }
                }
                else
                {
                    LoadNGUI(global);
                }
            });
        });

        Debug.LogWarning("HasSDKLogo : " + Global.HasSDKLogo);
        CGmask.SetActive(true);
        // An empty FirstLogin marks the first run: after 1 second the flag is stored, the intro
        // movie plays and CGmask hides. Later runs wait 2 seconds and hide SDKCGmask or CGmask
        // depending on HasSDKLogo. Both then set hasTime and try LoadGameData.
        if (string.IsNullOrEmpty(PlayerPrefsHelper.FirstLogin))
        {
            Debug.LogWarning("FirstLogin : " + PlayerPrefsHelper.FirstLogin);
            GTimer.AddTimer(mono, 1000, (obj) =>
            {
                PlayerPrefsHelper.FirstLogin = "false";
                PhoneInfo.HasPVRTC();
                PhoneInfo.PlayMovic();
                CGmask.SetActive(false);
                hasTime = true;
                LoadGameData();
            });
        }
        else
        {
            Debug.LogWarning("FirstLogin : NO");
            GTimer.AddTimer(mono, 2000, (obj) =>
            {
                PhoneInfo.HasPVRTC();
                if (Global.HasSDKLogo)
                {
                    SDKCGmask.SetActive(false);
                }
                else
                {
                    CGmask.SetActive(false);
                }

                hasTime = true;
                LoadGameData();
            });
        }
    }


    public void LoadNGUI(Global global)
    {
        LoadAssetsMgr.LoadResByPathList(this, global.LoadMainPaths, (obj1) =>
        {
            try
            {
                // The loaded bundles are kept in memory, then the top and bottom sprites, progress
                // bar, alert and message box are instantiated under their parent objects.
                LoadAssetsMgr.LoadResInMemory(global.LoadMainPaths, false);

                var data1 = LoadAssetsMgr.FindAssetBundleData(global.MainPrefabPaths);
                GameObject SpriteTop = data1.GetDataByName<GameObject>("SpriteTop");
                GameObject SpriteBtm = data1.GetDataByName<GameObject>("SpriteBtm");
                GameObject AlterTip = data1.GetDataByName<GameObject>("AlterTips");
                GameObject Progress = data1.GetDataByName<GameObject>("ProgressTool");
                GameObject UIMessage = data1.GetDataByName<GameObject>("UIMessage");

                PrefabHelper.InstantiatePrefab(SpriteTop, PTop);
                PrefabHelper.InstantiatePrefab(SpriteBtm, PBtm);
                var go3 = PrefabHelper.InstantiatePrefab(Progress, PProgress);
                uiProgrees = go3.GetComponent<UIProgress>();
                uiProgrees.Open();

                var go4 = PrefabHelper.InstantiatePrefab(AlterTip, PAlterTips);
                UIAlter.nowAlter = go4.GetComponent<UIAlter>();

                var go5 = PrefabHelper.InstantiatePrefab(UIMessage, PAlterTips);
                uiMessage = go5.GetComponent<UIMessage>();

                if (Global.HasSDKInit)
                {
                    CheckVersion();
                }
                else
                {
                    PhoneInfo.CheckUpdate((isUp) =>
                    {
                        if (!isUp)
                            CheckVersion();
                    });
                }
            }
            catch (Exception ex)
            {
                // A failure while building this UI is logged with its stack trace and leaves the
                // install-package text in StrMessage; no version check follows.
                Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
                StrMessage = "加载安装包失败，请下载最新安装包";
            }
        });
    }

    private void CheckVersion()
    {
        NetManager.GetVersion(mono, Global.platform, Global.GetWebPlatform(), (receive) =>
        {
            if (receive.isComplate)
            {
                try
                {
                    version = new VersionUrl();
                    version.Deserialize(receive.body);

                    Global.GetInstance().versionURL = version;

                    // Priority order: new install package, then new data with a confirmation
                    // prompt, then a silent data refresh, else nothing to update and hasLoads is
                    // set at once.
                    if (version.IsUpInstall)
                    {
                        UpType = 1;
                        OnClick();
                    }
                    else if (version.IsUpdata)
                    {
                        UpType = 2;
                        OnClick();
                    }
                    else if (version.IsUpXml)
                    {
                        Debug.Log("IsUpXml");
                        UpdateVersion(false);
                    }
                    else
                    {
                        uiProgrees.SetNoUp();
                        hasLoads = true;
                        LoadGameData();
                    }
                }
                catch (Exception ex)
                {
                    Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
                    // A parse failure, like a failed request below, sets the fail alert to rerun
                    // CheckVersion when clicked.
                    UIAlter.onClick = () =>
                    {
                        CheckVersion();
                    };
                    UIAlter.OpenFail();
                }
            }
            else
            {
                UIAlter.onClick = () =>
                {
                    Debug.LogWarning("Fail CheckVersion");
                    CheckVersion();
                };
                UIAlter.OpenFail();
            }
        });
    }

    /// <summary>
    /// 确定还是取消
    /// </summary>
    private void OnClick()
    {
        // UpType 1 opens the install package URL after the user confirms, 2 starts the visible
        // asset download after confirming, 0 does nothing.
        switch (UpType)
        {
            case 0:
                break;
            case 1:
                uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
                uiMessage.Load(string.Format(upInstall, version.Version), () =>
                {
                    uiMessage.Close();
                    Application.OpenURL(version.ClientAppUrl);
                }, true);
                break;
            case 2:
                uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
                uiMessage.Load(string.Format(upData, version.Size), () =>
                {
                    uiMessage.Close();
                    UpdateVersion(true);
                }, true);
                break;
        }
    }

    /// <summary>
    /// 升级和下载资源包
    /// </summary>
    void UpdateVersion(bool hasLoad)
    {
        // hasLoad true is the confirmed, visible download, where hasLoads is set only from the
        // progress bar's onFinish; false is the silent refresh, which sets hasLoads directly once
        // the download succeeds.
        UIAlter.Open();
        StartCoroutine(InitHelper.LoadNewVersion((newVersion) =>
        {
            if (newVersion != null)
            {
                SingleAssetsManage.NewLoadAssetData = newVersion.singleVersionItem;
                LoadAssetsMgr.m_NetLoadPaths = newVersion.packageVersionItem;
                if (hasLoad)
                {
                    uiProgrees.IsStart = true;
                    uiProgrees.AutoClose = false;
                    uiProgrees.onFinish = (uipro) =>
                    {
                        hasLoads = true;
                        LoadGameData();
                    };
                }

                // All loaded asset bundles and the loading atlas are unloaded before the download
                // starts.
                LoadAssetsMgr.DelAllAssetBundlg();
                SingleAssetsManage.UnLoadAssetNow("LoadUIAtlas", AssetType.NGUI);


                // Package and single asset items go into one WWWHelp download from
                // Global.urlVersion; when both lists are empty nothing is downloaded and loading
                // goes on.
                if (newVersion.packageVersionItem.Count > 0 || newVersion.singleVersionItem.Count > 0)
                {
                    List<AssetVersionItem> dataItems = new List<AssetVersionItem>(newVersion.packageVersionItem);
                    dataItems.AddRange(newVersion.singleVersionItem);
                    wwwHelp = new WWWHelp(Global.urlVersion, this, dataItems);
                    wwwHelp.WWWLoadAsset((isSuc) =>
                    {
                        UIAlter.Close();
                        if (isSuc)
                        {
                            UpType = 0;
                            if (hasLoad)
                            {
                                wwwHelp = null;
                                // Clearing wwwHelp stops Update from overwriting the bar, which is
                                // then set to 1 and the stored asset version updated; moving on
                                // relies on the bar's onFinish set above.
                                uiProgrees.SetProgress = 1;
                                version.UpAssetVersion();
                            }
                            else
                            {
                                uiProgrees.SetNoUp();
                                hasLoads = true;
                                LoadGameData();
                            }
                        }
                        else
                        {
                            // Stops progress updates on failure; the fail alert's click retries
                            // the version update.
                            uiProgrees.IsStart = false;
                            UIAlter.onClick = () =>
                            {
                                UpdateVersion(hasLoad);
                            };
                            UIAlter.OpenFail();
                        }
                    });
                }
                else
                {
                    UIAlter.Close();
                    hasLoads = true;
                    LoadGameData();

                }

            }
            else
            {
                UIAlter.onClick = () =>
                {
                    UpdateVersion(hasLoad);
                };
                UIAlter.OpenFail();
            }
        }));
    }

    protected override void OnGUI()
    {
        // Only the PCTest web platform draws the base debug GUI and StrMessage in green.
        if(Global.webPlatform == WebPlatform.PCTest)
        {
            base.OnGUI();
            GUIStyle style = new GUIStyle();
            style.normal.textColor = Color.green;
            GUI.Label(new Rect(10, 250, 300, 300), StrMessage, style);
        }
    }

    public override void Update()
    {
        base.Update();
        if (uiProgrees != null && uiProgrees.IsStart)
        {
            // The final value 1 is set by UpdateVersion rather than here.
            if (wwwHelp != null && wwwHelp.Progress < 1f)
            {
                uiProgrees.SetProgress = wwwHelp.Progress;
            }
        }
    }

    /// <summary>
    /// 因为播放动画的缘故
    /// </summary>
    public void LoadGameData()
    {
        // Does nothing until both flags are set; on failure the load-fail alert opens instead of
        // the login scene.
        if (hasLoads && hasTime)
        {
            InitHelper.LoadGameData((bool success) =>
            {
                if (success)
                {
                    Trace.Log("OpenScenes:LoginMain");
                    OpenScenes(ScenesID.LoginMain);
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }
    }
}
