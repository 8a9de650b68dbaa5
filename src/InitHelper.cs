/*
 * Drives the client's startup sequence through static methods that each report success or failure
 * through an OnFinish callback: checking the server version, logging in and entering the game
 * server, loading the bundled config tables into Global, and fetching the player's cards,
 * materials and first-login info. Every step is asynchronous, and results are written into shared
 * singletons such as Global and GuideMgr before the callback fires. Login flows through onLogin
 * into EnterGame. LoadNetData joins two parallel request chains through _curNetLoadCount and
 * CheckNetLoad, and RefreshCard later reuses that count.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
public class InitHelper
{
    /// <summary>
    /// Number of independent request chains that LoadNetData starts; both must succeed before it
    /// reports true.
    /// </summary>
    private const int Max_NetLoad_Count = 2;
    /// <summary>
    /// Set to true by CheckNetLoad once the count reaches Max_NetLoad_Count, and reset to false at
    /// the start of LoadNetData.
    /// </summary>
    public static bool loadNetFinish;
    /// <summary>
    /// Counts the finished chains in LoadNetData. It is reset to 0 there and never decremented, so
    /// after a full load it stays at 2.
    /// </summary>
    private static int _curNetLoadCount = 0;
    // 简易登录
    public static void FastLogin(OnFinish onFinish)
    {
        // Without a remembered server URL there is nothing to log into, so the attempt fails
        // straight away.
        if (!string.IsNullOrEmpty(PlayerPrefsHelper.LastURL))
        {
            Global.GetInstance().user_game_address = PlayerPrefsHelper.LastURL;
            // Three ways in are tried in order: the stored user name and password, an account
            // already logged in this session (userid above 0), and finally a login by device ID.
            UserPrefs regPrefs = PlayerPrefsHelper.GetUserPrefs();
            if (regPrefs != null)
            {
                // A login that does not complete reports false directly; a complete one still goes
                // through onLogin, which checks the response state and regstate.
                NetManager.Login(MonoMainScene.mono, regPrefs.UserName, regPrefs.Password, receive =>
                {
                    if (receive.isComplate)
                    {
                        onLogin(onFinish, receive);
                    }
                    else
                    {
                        //处理用户登录失败
                        onFinish(false);
                    }
                }, TimeoutType.FunFail);
            }
            else if (Global.GetInstance().useracc.userid > 0)// 已经登录
            {
                // The account data is already present, so the login request is skipped and only
                // the server-entry step runs.
                EnterGame(onFinish);
            }
            else
            {
                // On WP the device ID arrives through a callback, so the IMEI login is started
                // from inside it; other platforms read the ID synchronously.
                if (Global.platform == SysPlatform.WP)
                {
                    PhoneInfo.GetDeviceID(date => {
                        Debug.LogWarning("WP IMEI:" + date.ToString());
                        // Unlike the password path, every response goes to onLogin, which decides
                        // success from receive.state alone.
                        NetManager.TryIMEILogin(MonoMainScene.mono, date.ToString(), receive => {
                            onLogin(onFinish, receive);
                        });
                    });
                }
                else
                {
                    string imei = PhoneInfo.GetDeviceID();
                    NetManager.TryIMEILogin(MonoMainScene.mono, imei, receive =>
                    {
                        onLogin(onFinish, receive);
                    });
                }
            }
        }
        else
        {
            //处理用户登录失败
            onFinish(false);
        }
    }

    // 登录处理
    private static void onLogin(OnFinish onFinish, NetReceive receive)
    {
        // Shared by both login routes. The account is deserialized into Global.useracc before
        // regstate is read, so a false regstate fails the login even though the request itself
        // finished.
        if (receive.state == E_NetState.done)
        {
            Global.GetInstance().useracc.Deserialize(receive.body);
            if (Global.GetInstance().useracc.regstate == false)
            {
                //处理用户登录失败
                onFinish(false);
            }
            else
            {
                EnterGame(onFinish); // 进入游戏
            }
        }
        else
        {
            //处理用户登录失败
            onFinish(false);
        }
    }


    //进入游戏
    private static void EnterGame(OnFinish onFinish)
    {
        // Sends the user id together with the selected serverInfo.serverID; useracc must already
        // hold the id, either from a login or from an earlier session.
        int userId = Global.GetInstance().useracc.userid;
        NetManager.EnterGame(MonoMainScene.mono, Global.GetInstance().serverInfo.serverID, userId, receive1 =>
        {
            if (receive1.state == E_NetState.done)
            {
                // When playerDto is null, the names list sent instead is stored on useracc and the
                // step reports false.
                if (receive1.body["playerDto"] == null)
                {
                    Global.GetInstance().useracc.DeserializeName(receive1.body["names"] as List<object>);
                    onFinish(false);
                }
                else
                {
                    // The session id and player data are both stored before onFinish(true), so the
                    // callback sees a fully populated user.
                    Global.GetInstance().useracc.sessionId = receive1.body["sessionId"].ToString();
                    Global.GetInstance().UpdateUserInfo(new MiniJsonData(receive1.body["playerDto"]));
                    onFinish(true);
                }
            }
            else
            {
                //处理用户登录失败
                onFinish(false);
            }
        });
    }

    // 加载文件资源
    public static void LoadGameData(OnFinish onFinish)
    {
        Global global = Global.GetInstance();
        // gameConfigData serves as the loaded marker. It is assigned inside the load callback, so
        // once a load has run, any later call reports true at once without touching the bundle.
        if (global.gameConfigData == null)
        {
            // 提前加载常用背景资源
            if (global.user.lv <= 40)
            {
                // For players at level 40 or below, two background assets are requested early with
                // no callback, and their result is not awaited.
                SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, "LvUp", AssetType.Background, null);
                SingleAssetsManage.FindSingleAssetData(MonoMainScene.mono, "BattleLightWin", AssetType.Background, null);
            }
            string path = Global.GameDataPath;
            // If a load of this path is already in progress, this call starts nothing.
            if (!LoadAssetsMgr.HasLoading(path))
            {
                LoadAssetsMgr.LoadResByPath(MonoMainScene.mono, path, delegate(System.Object obj)
                {
                    // The bundle is opened in memory once, and each config table is pulled from it
                    // by type; tables that have an Init call are prepared right after retrieval.
                    AssetBundleData assetData = LoadAssetsMgr.LoadResInMemory(path, true);
                    global.fetterData = LoadAssetsMgr.GetDataByAsset<FetterData>(assetData);
                    global.fetterData.Init();
                    global.ScenesAssetData = LoadAssetsMgr.GetDataByAsset<ScenesAssetData>(assetData);
                    global.townMapData = LoadAssetsMgr.GetDataByAsset<TownMapData>(assetData);
                    //task
                    global.copyInfoData.Init(LoadAssetsMgr.GetDataByAsset<CopyMapData>(assetData), LoadAssetsMgr.GetDataByAsset<CopyRewardData>(assetData));
                    // These wrappers are filled through Init with one or more tables and expose
                    // initok, which the final check reads instead of a null test.
                    global.worldInfoData.Init(LoadAssetsMgr.GetDataByAsset<WorldMapData>(assetData), LoadAssetsMgr.GetDataByAsset<TaskMapData>(assetData), LoadAssetsMgr.GetDataByAsset<NPCData>(assetData));
                    global.taskInfo.Init(LoadAssetsMgr.GetDataByAsset<TaskData>(assetData));
                    global.taskTalkInfo.Init(LoadAssetsMgr.GetDataByAsset<TaskTalkData>(assetData));

                    global.gameConfigData = LoadAssetsMgr.GetDataByAsset<GameConfigData>(assetData);
                    global.assetSizeData = LoadAssetsMgr.GetDataByAsset<AssetSizeData>(assetData);
                    global.assetSizeData.Init();
                    // The guide table is stored on GuideMgr rather than Global, and the check
                    // below reads it through its initok.
                    GuideMgr.GetInstance().guideData = LoadAssetsMgr.GetDataByAsset<GuideData>(assetData);
                    GuideMgr.GetInstance().guideData.Init();
                    global.platformDate = LoadAssetsMgr.GetDataByAsset<PlatformData>(assetData);
                    global.skillEffectData = LoadAssetsMgr.GetDataByAsset<SkillEffectData>(assetData);
                    global.skillEffectData.Init();
                    global.vipData = LoadAssetsMgr.GetDataByAsset<VipData>(assetData);
                    global.vipData.Init();

                    global.guildNpcData = LoadAssetsMgr.GetDataByAsset<GuildNpcData>(assetData);
                    global.guildLevelData = LoadAssetsMgr.GetDataByAsset<GuildLevelData>(assetData);
                    global.guildLevelData.Init();
                    global.guildSkillData = LoadAssetsMgr.GetDataByAsset<GuildSkillData>(assetData);
                    global.guildSkillData.Init();
                    global.guildIntimacyAddData = LoadAssetsMgr.GetDataByAsset<GuildIntimacyAddData>(assetData);
                    global.openFunData = LoadAssetsMgr.GetDataByAsset<OpenFunData>(assetData);
                    global.levelExpData = LoadAssetsMgr.GetDataByAsset<LevelExpData>(assetData);
                    global.gameHelpData = LoadAssetsMgr.GetDataByAsset<GameHelpData>(assetData);
                    global.gameSmallHelpData = LoadAssetsMgr.GetDataByAsset<GameSmallHelpData>(assetData);
                    Trace.Log("LevelExpData Load Over");

                    global.matrixData = LoadAssetsMgr.GetDataByAsset<MatrixData>(assetData);
                    Trace.Log("matrixData Load Over");
                    global.chestData = LoadAssetsMgr.GetDataByAsset<ChestData>(assetData);
                    global.chestData.Init();
                    global.materialData = LoadAssetsMgr.GetDataByAsset<CardMaterialData>(assetData);
                    global.materialData.Init();
                    Trace.Log("materialData Load Over");
                    global.skillData = LoadAssetsMgr.GetDataByAsset<SkillData>(assetData);
                    global.skillData.Init();
                    Trace.Log("skillData Load Over");
                    
                    global.equipCardData = LoadAssetsMgr.GetDataByAsset<EquipCardData>(assetData);
                    global.equipCardData.Init();
                    Trace.Log("equipCardData Load Over");
                    global.roleCardData = LoadAssetsMgr.GetDataByAsset<RoleCardData>(assetData);
                    global.roleCardData.Init();
                    global.innConfigData = LoadAssetsMgr.GetDataByAsset<InnConfigData>(assetData);
                    global.innConfigData.Init();
                    global.wakeConfigData = LoadAssetsMgr.GetDataByAsset<WakeConfigData>(assetData);
                    global.wakeConfigData.Init();
                    //宝石数据
                     global.gemData = LoadAssetsMgr.GetDataByAsset<GemData>(assetData);
                    global.gemData.Init();
                         global.gemEffectData = LoadAssetsMgr.GetDataByAsset<GemEffectData>(assetData);
                     global.gemEffectData.Init();
                     global.gemSuitEffectData = LoadAssetsMgr.GetDataByAsset<GemSuitEffectData>(assetData);
                    global.gemSuitEffectData.Init();
                       Trace.Log("roleCardData Load Over");
                    // Called once the role, equipment, inn, wake and gem tables above have all
                    // been assigned.
                    RoleCardHelper.RefEConfig();

                    // Any missing table, or any wrapper whose initok is false, fails the whole
                    // load; the step reports true only when every listed item is present.
                    if (global.ScenesAssetData == null ||
                        global.townMapData == null ||
                        global.copyInfoData.initok == false ||
                        global.worldInfoData.initok == false ||
                        global.taskInfo.initok == false ||
                        global.taskTalkInfo.initok == false ||
                        global.gameConfigData == null ||
                        global.guildNpcData == null ||
                        global.guildLevelData.initok == false ||
                        global.guildSkillData.initok == false ||
                        global.assetSizeData == null ||
                        global.roleCardData == null ||
                        global.equipCardData == null ||
                        global.skillEffectData == null ||
                        global.fetterData == null ||
                        global.gemData == null ||
                        global.gemEffectData == null ||
                        global.gemSuitEffectData == null ||
                        GuideMgr.GetInstance().guideData.initok == false ||
                        global.gameHelpData == null ||
                        global.guildIntimacyAddData == null
                        )
                    {
                        onFinish(false);
                    }
                    else
                    {
                        onFinish(true);
                    }
                });
            }
        }
        else
        {
            // The tables were already loaded by an earlier call.
            onFinish(true);
        }
    }
    /// <summary>
    /// Callback for LoadNewVersion. It receives whatever the XML parser returned, and CheckVersion
    /// treats a null value as failure.
    /// </summary>
    public delegate void FinishNewVersion(ProjectVersionItem newVersion);
    // 检测版本
    public static void CheckVersion(OnFinish onFinish)
    {
        // Asks the server for version info for this platform and web platform, then queues the
        // handling onto MonoMainScene.mainCallBack instead of running it inside the network
        // callback.
        NetManager.GetVersion(MonoMainScene.mono, Global.platform,Global.GetWebPlatform(), receive =>
        {
            MonoMainScene.mainCallBack.Add(new NetEvent(null, data1 =>
            {
                if (receive.isComplate)
                {
                    try
                    {
                        VersionUrl versionUrl = new VersionUrl();
                        versionUrl.Deserialize(receive.body);
                        Global.GetInstance().versionURL = versionUrl;
                        // The flags are tested in order. A required reinstall or a full update
                        // both report false, so startup stops. Only an XML update continues, and
                        // only after the new asset version list has been downloaded.
                        if (versionUrl.IsUpInstall)  
                        {
                            onFinish(false);
                        }
                        else if (versionUrl.IsUpdata)
                        {
                            onFinish(false);
                        }
                        else if (versionUrl.IsUpXml)
                        {
                            // Downloading the version XML needs a coroutine, so onFinish is called
                            // later from its callback.
                            MonoMainScene.mono.StartCoroutine(LoadNewVersion(newVersion =>
                            {
                                if (newVersion != null)
                                {
                                    // The new version lists replace the single-asset and package
                                    // download tables before startup continues.
                                    SingleAssetsManage.NewLoadAssetData = newVersion.singleVersionItem;
                                    LoadAssetsMgr.m_NetLoadPaths = newVersion.packageVersionItem;
                                    onFinish(true);
                                }
                                else
                                {
                                    onFinish(false);
                                }
                            }));
                        }
                        else
                        {
                            onFinish(true);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception while deserializing or reading the flags is logged and
                        // turned into a false result.
                        Trace.LogError( e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:"
                            + e.InnerException);
                        onFinish(false);
                    }

                }
                else
                {
                    onFinish(false);
                }
            }));
        });
    }
    // 加载新版本
    public static IEnumerator LoadNewVersion(FinishNewVersion OnLoadNewVersion)
    {
        // The file URL is the version base URL followed by the file name; the yield hands control
        // back to the caller until the download ends.
        WWW www = new WWW(Global.urlVersion +  Global.fileVersion);
        yield return www;
        ProjectVersionItem newVersion = XMLAssetVersionConfig.LoadAssetVersionConfig(www.bytes);
        // The bytes are parsed first, and the request is disposed before the callback runs.
        www.Dispose();
        OnLoadNewVersion(newVersion);
    }
    //检查是否已经将该两次请求加载完成
    private static bool CheckNetLoad()
    {
        // Example: after the first chain finishes, the count is 1 and this returns false. After
        // the second, it is 2, loadNetFinish is set and this returns true.
        if (_curNetLoadCount < Max_NetLoad_Count)
        {
            return false;
        }
        loadNetFinish = true;
        return true;
    }
    // 加载网络资源
    public static void LoadNetData(OnFinish onFinish)
    {
        // The flag and the count are both reset before the two chains start, so a repeated call
        // begins a fresh count.
        loadNetFinish = false;
        Global global = Global.GetInstance();
        _curNetLoadCount = 0;
        // Chain one loads the user cards, then the materials, then appends the equipment values.
        // Each failure reports false and ends the chain without counting.
        global.rolecards.LoadUserCard(MonoMainScene.mono, loadok =>
        {
            if (!loadok)
            {
                onFinish(loadok);
                return;
            }
            MaterialManager.LoadNetData(MonoMainScene.mono, loadok2 =>
            {
                
                if (!loadok2)
                {
                    onFinish(loadok2);
                    return;
                }
                    RoleCardHelper.AppendEquipValues();
                    _curNetLoadCount++;
                    if (CheckNetLoad())
                    {
                        onFinish(true);
                    }
            });
        });
        // Chain two runs in parallel with chain one and initialises guide, aptitude, daily check,
        // daily reward, task and optional active info from a single response. Whichever chain
        // completes second triggers onFinish(true), while a failing chain reports false on its
        // own.
        NetManager.FirstGetInfo(MonoMainScene.mono, receive =>
        {
            if (receive.isComplate)
            {
                GuideMgr.GetInstance().InitGuide(new MiniJsonData(receive.body["guideInfo"]));
                global.userAptitudeInfo.Deserialize(new MiniJsonData(receive.body["aptitudeInfo"]));
                global.userDayReward.Deserialize(new MiniJsonData(receive.body["dailyCheckInfo"]));
                global.userDayActive.Deserialize(new MiniJsonData(receive.body["dailyRewardList"]));
                Global.GetInstance().usertask.InitUserTask(new MiniJsonData(receive.body["taskInfo"]));
                // activeInfo is optional in the response and is read only when present.
                if (receive.body.Contains("activeInfo"))
                {
                    ServerNoteInfo.GetActiveInfo(receive.body["activeInfo"] as List<object>);
                }
                _curNetLoadCount++;
                if (CheckNetLoad())
                {
                    onFinish(true);
                }
            }
            else
            {
                onFinish(false);
            }
        });

    }

    //初始数据加载完成后，重新获取卡牌数据进行刷新
    public static void RefreshCard(OnFinish onFinish)
    {
        Global global = Global.GetInstance();
        // Reloads cards and materials the same way as chain one of LoadNetData but without
        // incrementing the count. CheckNetLoad then returns true only if the count already reached
        // 2 during an earlier LoadNetData.
        global.rolecards.LoadUserCard(MonoMainScene.mono, loadok =>
        {
            if (!loadok)
            {
                onFinish(loadok);
                return;
            }
            MaterialManager.LoadNetData(MonoMainScene.mono, loadok2 =>
            {

                if (!loadok2)
                {
                    onFinish(loadok2);
                    return;
                }

                // The equipment values are appended again after the reload.
                RoleCardHelper.AppendEquipValues();
                if (CheckNetLoad())
                {
                    onFinish(true);
                }
            });
        });

    }

}
