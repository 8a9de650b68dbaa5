/*
 * Base behaviour for each scene's root object. Awake records the scene in the static mono field.
 * When the version data is not loaded yet, Awake loads game data, checks the version and logs in,
 * keeping the component disabled until each pending step reports back through StartMono. Callbacks
 * queued in the static mainCallBack list run from Update, or from a GTimer while Update is
 * stopped, and OnUpDate carries per-frame handlers such as FrameUpdate. Scene switches go through
 * OpenScenes, which preloads net data and scene assets before LoadScenes moves NowScene into
 * FrontScene. It also defers SetActive calls to the end of the frame and caches player head images
 * in shared atlases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonoMainScene : MonoBehaviour
{
    /// <summary>
    /// 场景点击后的声音
    /// </summary>
    public UISound sound;
    /// <summary>
    /// Passed to HeadsAtlas.AddTexture each time a downloaded head texture is added to an atlas.
    /// </summary>
    public GameObject headAtlas;
    /// <summary>
    /// Set to the most recently awakened scene in Awake. GetNowScene, the log handler and the
    /// static GuideUI and RewardUI properties read the current scene through it.
    /// </summary>
    public static MonoBehaviour mono;
    /// <summary>
    /// Raised once per Update of the current scene. FrameUpdate adds handlers here and each one
    /// removes itself while the delegate is running.
    /// </summary>
    public static OnBack OnUpDate;
    //是否要检查UIMask
    private bool _needCheckMask = false;
    /// <summary>
    /// Counts outstanding SetEnable(false) calls. The component is enabled again only when matching
    /// SetEnable(true) calls bring it back to zero or below.
    /// </summary>
    private int enabledCount = 0;

    public bool needCheckMask
    {
        get { return _needCheckMask; }
        set { _needCheckMask = value; }
    }
    public GuideMainUI guideUI;
    public GameObject limitShow;
    public OnLoadPhoto onLoadPhoto;

    private DateTime PauseDate;
    /// <summary>
    /// Static, so callbacks queued in one scene are run by whichever scene drains the list next.
    /// ReMainCall clears it after running every entry.
    /// </summary>
    public static List<ICallEvent> mainCallBack = new List<ICallEvent>();
    public delegate void OnOpen(ScenesID id);
    public delegate void OnLoadPhoto(string path);
    public static OnOpen onOpenScenes;

    /// <summary>
    /// Timer from StartMainCall that runs queued callbacks while this component is disabled;
    /// ClearMC cancels it.
    /// </summary>
    private GTimer MCGTimer;
    /// <summary>
    /// Setting mono first lets static helpers reach this scene during the loads below. When
    /// versionURL is still null, the component is disabled and is only enabled again after
    /// LoadGameData, CheckVersion and, where needed, Login have all reported through StartMono.
    /// </summary>
    protected virtual void Awake()
    {
        Time.timeScale = 1;
        Application.targetFrameRate = 30;
        UserConfigMgr.GetInstance();
        mono = this;
        Trace.SetMono(this);
        NetManager.isMainCallback = true;
        // ScenesID.Count is the initial value of NowScene and FrontScene and marks them as unset,
        // so only the first scene of the process derives its id from ScenesAssetData.
        if (NowScene == ScenesID.Count)
        {
            NowScene = ScenesAssetData.DetermineScenes();
        }
        Trace.Log(NowScene);
        // LoadMain checks the version and loads the data itself before any login.
        if (NowScene != ScenesID.Loading && NowScene != ScenesID.LoadMain)
        {
            Global global = Global.GetInstance();
            if (global.versionURL == null)
            {
                SetEnable(false);
                InitHelper.LoadGameData((success) =>
                {
                    if (success)
                    {
                        // Cleared while CheckVersion runs; Login and SetEnable(true) set it back
                        // to true.
                        NetManager.isMainCallback = false;
                        InitHelper.CheckVersion((successV) =>
                        {
                            Trace.Log("CheckVersion:" + successV);
                            if (successV)
                            {
                                if (NowScene != ScenesID.LoginMain)
                                {
                                    // A login is needed when the account is not registered or no
                                    // server is chosen. Login disables the component a second
                                    // time, so enabledCount goes 1 to 2. The StartMono on the next
                                    // line brings it back to 1, and only Login's own StartMono
                                    // reaches 0 and enables the component.
                                    if (!Global.GetInstance().useracc.regstate || Global.GetInstance().serverid == 0)
                                    {
                                        Login();
                                    }
                                }
                                StartMono(successV);
                            }
                            else
                            {
                                StartMono(successV);
                            }
                        });
                        // Update does not run while the component is disabled, so a timer drains
                        // mainCallBack meanwhile. With AutoClose true, the timer removes itself
                        // after its first pass that finds callbacks.
                        StartMainCall(true);
                    }
                    else
                    {
                        StartMono(success);
                    }
                });
            }
            else if (NowScene != ScenesID.LoginMain)
            {
                if (!global.useracc.regstate || global.serverid == 0)
                {
                    Login();
                }
            }
        }
        // Frees the previous scene's assets once the new scene is up, unless there was no previous
        // scene or the same scene was reloaded.
        if (FrontScene != ScenesID.Count && FrontScene != NowScene)
        {
            ScenesAssetManage.UnLoadScenesAsset(FrontScene);
        }
        // Applies a value SetLimitShow stored while no scene existed.
        SetLimitShow(isLimitShow);
        // _firstLoad is static, so notifications are cleared only on the first scene Awake of the
        // process.
        if (_firstLoad)
        {
            PhoneInfo.CleanNotification();
            _firstLoad = false;
        }
        PhotoManager.ClearLoadHead();
    }

    private static bool _firstLoad = true;
    public static bool HasCheckRefresh = false;
    private static bool isLimitShow = false;
    /// <summary>
    /// Also runs each time SetEnable re-enables the component, so the guide check and the log
    /// callback registration repeat then.
    /// </summary>
    protected virtual void OnEnable()
    {
        CheckGuide();
        Application.RegisterLogCallbackThreaded(HandleLog);
    }
    protected virtual void OnDisable()
    {
        Application.RegisterLogCallbackThreaded(HandleLog);
    }
    /// <summary>
    /// Only the game and battle scenes do this: they schedule a guide refresh on OTimer with a
    /// delay of 100 and check the game heart.
    /// </summary>
    private void CheckGuide()
    {
        if (this is GameMainScene || this is BattleMainScene)
        {
            OTimer.AddTimer(this, 100, (obj) =>
            {
                GuideMgr.GetInstance().Refresh();
            }, true);
            GameHeartMgr.GetInstance().CheckGameHeart();
        }
    }
    /// <summary>
    /// Reports only LogType.Error messages, and only once a game address and a session id exist.
    /// Each report is prefixed with NetManager.LastFunName, and the reply is ignored. It is
    /// registered as a threaded log callback, so it may run off the main thread.
    /// </summary>
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Error)
        {
            if (!string.IsNullOrEmpty(Global.GetInstance().user_game_address)
                && Global.GetInstance().useracc.sessionId != string.Empty)
            {
                NetManager.SendLog(mono, "command:" + NetManager.LastFunName + " ; " + logString + " ;   " + stackTrace,
                    (receive) =>
                    {
                    });
            }
        }
    }
    /// <summary>
    /// Hands the path to the pending onLoadPhoto handler and then drops it, so each registration
    /// receives at most one photo.
    /// </summary>
    private void OnGetPhoto(string imgpath)
    {
        Trace.Log("OnGetPhoto " + imgpath);
        if (onLoadPhoto != null)
        {
            onLoadPhoto(imgpath);
            onLoadPhoto = null;
        }
    }

    /// <summary>
    /// Runs when the app resumes. It does nothing without a session or when refresh checks are
    /// cancelled. The Loading scene only sets HasCheckRefresh. The game and battle scenes ask the
    /// server whether cached data must be reloaded, with the alert open while they wait.
    /// </summary>
    protected void CheckRefresh()
    {
        if (string.IsNullOrEmpty(Global.GetInstance().useracc.sessionId))
        {
            return;
        }
        if (Global.GetInstance().cancelCheckRefresh)
        {
            return;
        }
        if (this is LoadingScene)
        {
            HasCheckRefresh = true;
        }
        if (this is GameMainScene || this is BattleMainScene)
        {
            HasCheckRefresh = false;
            UIAlter.Open();
            NetManager.CheckRefresh(this, (receive) =>
            {
                // A locally set needRefresh flag forces the reload whatever the server answers.
                if (Global.GetInstance().needRefresh)
                {
                    RefreshCache();
                }
                else if (receive.isComplate)
                {
                    // The reply body carries the answer as text: "True" reloads the data and
                    // "False" just closes the alert.
                    bool needRefresh = bool.Parse(receive.body.strData);
                    if (needRefresh)
                    {
                        RefreshCache();
                    }
                    else
                    {
                        UIAlter.Close();
                    }
                }
                else
                {
                    // Error code 1001 keeps the player in the game: the copy caches and the
                    // activity list are dropped, and the battle scene returns to GameMain. Any
                    // other failure goes back to LoadMain.
                    if (receive.errCount != 1001)
                    {
                        ClearMC();
                        gameObject.SetActive(false);
                        LoadScenes(ScenesID.LoadMain);
                    }
                    else
                    {
                        UIAlter.Close();
                        ClearCache(true);
                        if (mono is BattleMainScene)
                        {
                            LoadScenes(ScenesID.GameMain);
                        }
                        else if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                        {
                            Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                        }
                    }
                }

            });
        }
    }

    /// <summary>
    /// Queues the refresh instead of running it, so it happens on the next ReMainCall pass from
    /// Update or the main-call timer.
    /// </summary>
    public void ReadyRefreshCache()
    {
        mainCallBack.Add(new MainCallEvent(null, (obj) =>
        {
            UIAlter.Open();
            RefreshCache();
        }));
    }
    /// <summary>
    /// Reloads net data. On success it clears needRefresh and the copy caches, keeps the activity
    /// list and returns the window state to GameMain. On failure it deactivates the object and
    /// loads LoadMain.
    /// </summary>
    private void RefreshCache()
    {
        InitHelper.LoadNetData((success2) =>
        {
            if (success2)
            {
                Global.GetInstance().needRefresh = false;
                ClearCache(false);
                if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                {
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                }
            }
            else
            {
                ClearMC();
                gameObject.SetActive(false);
                LoadScenes(ScenesID.LoadMain);
            }
        });
    }
    /// <summary>
    /// isClearActivity also empties the static activity list; the 1001 error path passes true and
    /// RefreshCache passes false.
    /// </summary>
    private void ClearCache(bool isClearActivity)
    {
        Global.GetInstance().copyInfoData.Clear();//副本关卡缓存
        Global.GetInstance().usercopy.Clear();//副本次数缓存
        if (isClearActivity)
        {
            ServerNoteInfo.activeList.Clear();
        }
    }
    /// <summary>
    /// Going to the background queues local notifications. Coming back clears them and re-checks
    /// server data through CheckRefresh.
    /// </summary>
    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            NotificationMessageMgr.GetInstance().ReadySendNotification();
        }
        else
        {
            NotificationMessageMgr.GetInstance().CleanNotification();
            CheckRefresh();
        }
    }
    private void OnAppDestroy(string str)
    {
    }

    /// <summary>
    /// Adds one disabled step until FastLogin and, if it succeeds, LoadNetData finish. A failure in
    /// either reaches StartMono(false) and returns to LoadMain. StartMainCall(false) keeps a timer
    /// draining queued callbacks until SetEnable(true) clears it.
    /// </summary>
    private void Login()
    {
        SetEnable(false);
        NetManager.isMainCallback = true;
        InitHelper.FastLogin((success) =>
        {
            Trace.Log("FastLogin:" + success);
            if (success)
            {
                InitHelper.LoadNetData((success2) =>
                {
                    Trace.Log("LoadNetData");
                    StartMono(success2);
                });
            }
            else
            {
                StartMono(success);
            }
        });
        StartMainCall(false);
    }


    /// <summary>
    /// Cancels the main-call timer if one is running; once it is null, further calls do nothing.
    /// </summary>
    protected void ClearMC()
    {
        if (MCGTimer != null)
        {
            MCGTimer.DelThis();
            MCGTimer = null;
        }
    }

    /// <summary>
    /// Ends one disabled step begun by SetEnable(false). A failed step deactivates the object,
    /// stops the main-call timer and loads LoadMain; SetEnable(true) still runs afterwards.
    /// </summary>
    private void StartMono(bool success)
    {
        if (!success)
        {
            ClearMC();
            gameObject.SetActive(false);
            LoadScenes(ScenesID.LoadMain);
        }
        SetEnable(true);
    }
    /// <summary>
    /// Counter that lets overlapping async steps each disable the component. With two disables and
    /// one enable, the count is 1 and the component stays off. The second enable drops it to 0,
    /// restores isMainCallback, stops the timer and enables the component. Resetting to 0 keeps
    /// extra enables from counting ahead.
    /// </summary>
    private void SetEnable(bool isEnable)
    {
        if (!isEnable)
        {
            enabledCount++;
            enabled = false;
        }
        else
        {
            enabledCount--;
            if (enabledCount <= 0)
            {
                NetManager.isMainCallback = true;
                ClearMC();
                enabledCount = 0;
                enabled = true;
                Trace.Log(enabled);
            }
        }
    }
    public void OpenScenes(ScenesID scene)
    {
        OpenScenes(scene, false);
    }

    /// <summary>
    /// Opens UIMask, preloads any network data the target needs, then loads its scene asset before
    /// switching. If the asset fails and DetermineScenes picks Loading, it goes straight to
    /// LoadMain. Otherwise it shows the load-fail alert, whose onFinsh handler loads LoadMain. The
    /// catch covers only exceptions thrown while these calls run synchronously.
    /// </summary>
    public void OpenScenes(ScenesID scene, bool hasAsync)
    {
        try
        {
            UIMask.Open();
            LoadSceneNetDate(scene, (isSucces) =>
            {
                ScenesAssetManage.LoadScenesAsset(this, scene, (isSuccess) =>
                {
                    Trace.Log("Load:" + scene + " " + isSuccess);
                    if (isSuccess)
                    {
                        LoadScenes(scene, hasAsync);
                    }
                    else
                    {
                        if (ScenesAssetData.DetermineScenes() == ScenesID.Loading)
                        {
                            LoadScenes(ScenesID.LoadMain);
                        }
                        else
                        {
                            UIAlter.onFinsh = () =>
                            {
                                LoadScenes(ScenesID.LoadMain);
                            };
                            UIMask.Close();
                            UIAlter.Open(UIAlter.AlterType.LoadFail);
                        }
                    }
                });
            });
        }
        catch (System.Exception e)
        {
            Trace.LogError("ReMainCallErr:" + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);

            UIAlter.OpenFail();
            LoadScenes(ScenesID.LoadMain);
        }
    }
    /// <summary>
    /// Without a current scene, the value is stored in isLimitShow and the next scene's Awake
    /// applies it. Otherwise it toggles that scene's limitShow object if one is assigned.
    /// </summary>
    public static void SetLimitShow(bool bshow)
    {
        if ((MonoBehaviour)GetNowScene() == null)
        {
            isLimitShow = bshow;
            return;
        }
        if (GetNowScene().limitShow != null)
        {
            GetNowScene().limitShow.SetActive(bshow);
        }
    }
    
    /// <summary>
    /// Loads the Loading scene's asset, stores the real target in the static LoadSecene and
    /// switches to Loading. Unlike LoadScenes, it does not update NowScene or FrontScene.
    /// </summary>
    public void LoadOpenSecenes(ScenesID scene)
    {
        ScenesAssetManage.LoadScenesAsset(this, ScenesID.Loading, (isSuccess) =>
        {
            if (isSuccess)
            {
                LoadSecene = scene;
                Application.LoadLevel(ScenesID.Loading.ToString());
            }
            else
            {
                UIAlter.onFinsh = () =>
                {
                    LoadScenes(ScenesID.LoadMain);
                };
                UIMask.Close();
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }
    public static ScenesID LoadSecene = ScenesID.LoginMain;
    protected void LoadScenes(ScenesID scene)
    {
        LoadScenes(scene, false);
    }
    /// <summary>
    /// Moves NowScene into FrontScene before naming the new scene, so the next scene's Awake can
    /// unload the previous scene's assets. Unity receives the enum member's name, so the members
    /// must match scene names in the build.
    /// </summary>
    private void LoadScenes(ScenesID scene, bool hasAsync)
    {
        FrontScene = NowScene;
        NowScene = scene;
        if (onOpenScenes != null)
        {
            onOpenScenes(NowScene);
        }
        if (!hasAsync)
        {
            Application.LoadLevel(scene.ToString());
        }
        else
        {
            Application.LoadLevelAsync(scene.ToString());
        }
    }
    /// <summary>
    /// Only GameMain needs fresh net data, and not when coming from BattleMain. Every other target
    /// reports success at once, synchronously.
    /// </summary>
    public void LoadSceneNetDate(ScenesID scene, OnFinish onFinish)
    {
        Trace.Log("预加载网络数据");
        switch (scene)
        {
            case ScenesID.GameMain:
                {
                    if (NowScene != ScenesID.BattleMain)
                    {
                        InitHelper.LoadNetData(onFinish);
                    }
                    else
                    {
                        onFinish(true);
                    }
                    break;
                }
            default:
                {
                    onFinish(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Order each frame: queued callbacks, then any pending mask check, then an end-of-frame
    /// coroutine for queued SetActive requests, then the OnUpDate handlers.
    /// </summary>
    public virtual void Update()
    {
        ReMainCall();
        if (_needCheckMask)
        {
            CheckMask();
            _needCheckMask = false;
        }
        if (setActiveList.Count != 0)
        {
            StartCoroutine(OnUpdateActiveList());
        }
        if (OnUpDate != null)
        {
            OnUpDate();
        }
    }
    protected virtual void OnGUI()
    {
    }

    protected virtual void LateUpdate()
    {
    }
    /// <summary>
    /// Hook for subclasses; the base class does nothing.
    /// </summary>
    protected virtual void CheckMask()
    {

    }
    #region 延迟至下一帧set active
    /// <summary>
    /// Static, so requests made from any scene are applied by whichever scene's Update sees them
    /// next.
    /// </summary>
    private static List<GameObjectActiveItem> setActiveList = new List<GameObjectActiveItem>();
    private IEnumerator OnUpdateActiveList()
    {
        yield return new WaitForEndOfFrame();
        UpdateActiveList();
    }
    /// <summary>
    /// Copies the list and clears it before applying, so items queued during the loop wait for the
    /// next frame and do not change the list being walked. Afterwards it flags a mask check for the
    /// next Update.
    /// </summary>
    private void UpdateActiveList()
    {
        if (setActiveList.Count == 0)
        {
            return;
        }
        GameObjectActiveItem[] items = new GameObjectActiveItem[setActiveList.Count];
        setActiveList.CopyTo(items);
        setActiveList.Clear();
        for (int i = 0; i < items.Length; i++)
        {
            items[i].UpdateActive();
        }
        needCheckMask = true;
    }
    #endregion
    #region MainCallBack
    /// <summary>
    /// Polls mainCallBack on a GTimer with interval 200 and keeps it in MCGTimer. With AutoClose,
    /// the timer deletes itself on the first pass that finds callbacks; otherwise it runs until
    /// ClearMC.
    /// </summary>
    public void StartMainCall(bool AutoClose)
    {
        MCGTimer = GTimer.AddTimer(this, 200, (obj) =>
        {
            if (mainCallBack.Count > 0)
            {
                if (AutoClose)
                {
                    (obj as GTimer).DelThis();
                    MCGTimer = null;
                }
                ReMainCall();
            }
        }, true);
    }
    /// <summary>
    /// Also called directly from Update, so callbacks queued anywhere run on the next frame of the
    /// active scene.
    /// </summary>
    private void ReMainCall()
    {
        if (mainCallBack.Count > 0)
        {
            // Each callback is isolated: one that throws shows the fail alert and the rest still
            // run, those a callback adds too. The whole list is then cleared.
            for (int i = 0; i < mainCallBack.Count; i++)
            {
                ICallEvent netEvent = mainCallBack[i];
                try
                {
                    netEvent.CallEvent();
                }
                catch (System.Exception e)
                {
                    UIAlter.OpenFail();
                    Trace.LogError("ReMainCallErr:" + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
                }
            }
            mainCallBack.Clear();
        }
    }
    #endregion
    #region 动态等待帧Update
    /// <summary>
    /// Calls onBack after frameNumber OnUpDate ticks and then unsubscribes. For example, with
    /// frameNumber 2 the first Update raises indexNumber to 1 and the second raises it to 2, which
    /// fires onBack and removes the handler. Values below 1 call onBack at once. The ticks stop
    /// while the scene is disabled.
    /// </summary>
    public static void FrameUpdate(int frameNumber, OnBack onBack)
    {
        if (frameNumber < 1)
        {
            onBack();
            return;
        }
        int indexNumber = 0;
        // back is declared before it is assigned so the lambda can refer to itself when it
        // unsubscribes.
        OnBack back = null;
        back = () =>
        {
            indexNumber++;
            if (indexNumber == frameNumber)
            {
                frameNumber = 0;
                indexNumber = 0;
                if (onBack != null)
                {
                    onBack();
                }
                OnUpDate -= back;
            }
        };
        OnUpDate += back;
    }
    #endregion

    /// <summary>
    /// Returns null when the current scene is not a T; for example, RewardUI returns null outside
    /// GameMainScene.
    /// </summary>
    public static T GetNowScene<T>()
        where T : MonoMainScene
    {
        return mono as T;
    }

    public static MonoMainScene GetNowScene()
    {
        return mono as MonoMainScene;
    }
    /// <summary>
    /// Reads the current scene without a null check, so a scene must exist.
    /// </summary>
    public static GuideMainUI GuideUI
    {
        get
        {
            return GetNowScene().guideUI;
        }
    }
    public static RewardUI RewardUI
    {
        get
        {
            GameMainScene main = GetNowScene<GameMainScene>();
            if (main != null)
            {
                return main.rewardUI;
            }
            return null;
        }
    }
    public void PlaySound()
    {
        sound.Play();
    }
    public void PlaySound(bool restart)
    {
        sound.Play(restart);
    }
    public void PlaySound(string name)
    {
        sound.Load(name, SoundType.Sound, true, () =>
        {
        }, true);
    }
    public void StopSound()
    {
        sound.Stop();
    }
    /// <summary>
    /// The change is applied at the end of a frame by the next Update that sees the queue.
    /// </summary>
    public static void AddSetActive(GameObject obj, bool active)
    {
        AddSetActive(obj, active, null);
    }
    public static void AddSetActive(GameObject obj, bool active, OnBack onBack)
    {
        setActiveList.Add(new GameObjectActiveItem(obj, active, onBack));
    }

    /// <summary>
    /// Atlases are filled in order. Only the last one receives new heads, and a new atlas is
    /// started once that one reports isMaxTexture.
    /// </summary>
    private List<HeadsAtlas> headsAtlas = new List<HeadsAtlas>();
    /// <summary>
    /// The atlas and sprite name already built for each player, so later requests are answered at
    /// once.
    /// </summary>
    private Dictionary<int, HeadPhotoData> headAtlasList = new Dictionary<int, HeadPhotoData>();

    /// <summary>
    /// Forgets the cached entry, so the next GetHeaderAtlas for that player downloads the head
    /// again.
    /// </summary>
    public void DelHeaderAtlas(int playerid)
    {
        if (headAtlasList.ContainsKey(playerid))
        {
            headAtlasList.Remove(playerid);
        }
    }

    public delegate void OnGetHeader(UIAtlas atlas, string imgname);
    /// <summary>
    /// Callbacks waiting for each player while a download runs. The first request starts the
    /// download, and later ones only join the list.
    /// </summary>
    private Dictionary<int, List<OnGetHeader>> _getHeadList = new Dictionary<int, List<OnGetHeader>>();
    public void GetHeaderAtlas(int playerid, OnGetHeader onGetHeader)
    {
        GetHeaderAtlas(playerid, 0, onGetHeader);
    }
    /// <summary>
    /// serverid is only passed through to PhotoManager. A cached player is answered synchronously;
    /// otherwise the answer comes when the download finishes.
    /// </summary>
    public void GetHeaderAtlas(int playerid, int serverid, OnGetHeader onGetHeader)
    {
        if (headAtlasList.ContainsKey(playerid))
        {
            HeadPhotoData data = headAtlasList[playerid];
            onGetHeader(data.atlas, data.spriteName);
        }
        else
        {
            if (!_getHeadList.ContainsKey(playerid))
            {
                _getHeadList[playerid] = new List<OnGetHeader>();
            }
            _getHeadList[playerid].Add(onGetHeader);
            if (_getHeadList[playerid].Count > 1)
            {
                return;
            }
            PhotoManager.GetUserHead(playerid, serverid, (Texture2D tex) =>
            {
                if (tex != null)
                {
                    HeadsAtlas head;
                    if (headsAtlas.Count == 0)
                    {
                        head = new HeadsAtlas();
                        headsAtlas.Add(head);
                    }
                    else
                    {
                        head = headsAtlas[headsAtlas.Count - 1];
                    }
                    if (head.isMaxTexture)
                    {
                        head = new HeadsAtlas();
                        headsAtlas.Add(head);
                    }
                    Debug.LogWarning("GetUserHead  " + playerid);


                    // Sprite name built from the player id and the current time text.
                    string pick = "Head_" + playerid + "_" + DateTime.Now.ToString();

                    head.AddTexture(headAtlas, tex, pick);

                    headAtlasList[playerid] = new HeadPhotoData(head.atlas, pick);
                    // Every waiting callback gets the same atlas and sprite. The list is then
                    // emptied, so the next cache miss starts a new download.
                    foreach (OnGetHeader back in _getHeadList[playerid])
                    {
                        back(head.atlas, pick);
                    }
                    _getHeadList[playerid].Clear();
                    // Refreshes the visible head icons: the user info on the main window, the
                    // dynamic card icons and an open BigPhotoUI.
                    if (Global.GetInstance().gamewindowstate == GameWindowState.GameMain)
                    {
                        GetNowScene<GameMainScene>().baseui.userinfo.RefreshDIcon();
                    }
                    UICardICO.RefreshDynamicIcon();
                    BigPhotoUI big = UIBaseMgr.GetInstance().GetUI("BigPhotoUI") as BigPhotoUI;
                    if (big != null)
                    {
                        big.Refresh();
                    }
                }
            });
        }
    }
    /// <summary>
    /// Queues a callback for the next ReMainCall. Because the list is static, code without a scene
    /// reference can schedule work.
    /// </summary>
    public static void MainCallBack(MainCallEvent.CallBack callFun)
    {
        MainCallBack(null, callFun);
    }
    public static void MainCallBack(object obj, MainCallEvent.CallBack callFun)
    {
        mainCallBack.Add(new MainCallEvent(obj, callFun));
    }

    /// <summary>
    /// Static so they survive scene loads; ScenesID.Count means not set yet.
    /// </summary>
    public static ScenesID FrontScene = ScenesID.Count;
    public static ScenesID NowScene = ScenesID.Count;

    public static bool IsTransJob = false;
    public static int TransJobGold = 0;

}
