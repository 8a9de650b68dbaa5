using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using signal.osnet.signals;

/// <summary>
/// 全局数据：the player's data, the game tables, the server addresses, the window state and the
/// build settings, shared by every scene. One instance lives for the whole process.
/// </summary>
public class Global
{
    #region 版本与平台
    /// <summary>
    /// 系统平台. The desktop build runs as Windows, so PhoneInfo picks Phoneinfo_Windows.
    /// </summary>
    public static SysPlatform platform = SysPlatform.Windows;

    /// <summary>
    /// 发行渠道. The desktop build is the default channel: no SDK, device-ID login.
    /// </summary>
    public static WebPlatform webPlatform = WebPlatform.Defaule;

    /// <summary>
    /// 程序版本 "major.minor", compared with the server's clientVersion by VersionUrl.
    /// </summary>
    public const string Version = "1.0";

    /// <summary>
    /// 资源版本 "major.minor" shipped with the program, compared with clientAssetVersion.
    /// </summary>
    public const string AssetVersion = "1.0";

    /// <summary>
    /// 服务器资源版本: the folder of the asset server the downloads come from. The version reply
    /// replaces it (VersionUrl.Deserialize); until then it is the program's own version.
    /// </summary>
    public static string ServerVersion = Version;

    /// <summary>
    /// 版本列表文件, read from urlVersion + fileVersion.
    /// </summary>
    public const string fileVersion = "/AssetVersion.xml";

    /// <summary>
    /// 每页显示数量 of the paged lists.
    /// </summary>
    public const int MAX_PAGE_SHOW = 10;

    /// <summary>
    /// App Store build (store payment, store review rules). Off for the desktop build.
    /// </summary>
    public static bool IsAppStore = false;

    /// <summary>
    /// Set by the battle test scene.
    /// </summary>
    public static bool isBattleTest = false;

    /// <summary>
    /// Android 5 device: invites and some effects are left out. HUDFPS decides on Android.
    /// </summary>
    public static bool HasAndroid5 = false;

    /// <summary>
    /// The GPU reports PVRTC texture compression (HUDFPS.HasPVRTC callback).
    /// </summary>
    public static bool HasPVRTC = false;

    /// <summary>WeChat share is set up for this build.</summary>
    public static bool HasWXShare = false;

    /// <summary>WeChat share goes through the platform SDK (PhoneInfo).</summary>
    public static bool HasWXBAShare = false;

    /// <summary>The channel SDK must be initialised before the version check.</summary>
    public static bool HasSDKInit = false;

    /// <summary>The channel SDK shows its own exit dialog.</summary>
    public static bool HasSDKExit = false;

    /// <summary>The channel SDK shows its own logo at start.</summary>
    public static bool HasSDKLogo = false;

    /// <summary>Report entering the server to the SDK (PhoneInfo.SetExtData).</summary>
    public static bool HasEnterServer = false;

    /// <summary>Report role data to the LJ SDK (PhoneInfo.SetExtData).</summary>
    public static bool IsUseLJSetExt = false;

    /// <summary>
    /// 版本服务器地址: the first server the client calls (version check, login, server list).
    /// A setting: the environment variable GAME_SERVER_URL, else the stand-in server on
    /// 127.0.0.1:8080.
    /// </summary>
    public static string user_center_address = ReadServerUrl();

    private static string ReadServerUrl()
    {
        string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        if (string.IsNullOrEmpty(url))
        {
            url = "http://127.0.0.1:8080";
        }
        return url.TrimEnd('/');
    }

    /// <summary>
    /// 资源服务器地址 given by the version reply (SetUrlVersion).
    /// </summary>
    private static string _assetAddress = string.Empty;

    /// <summary>
    /// 资源下载地址: the asset server folder of ServerVersion, e.g. "http://host/1.0". Package
    /// paths ("/1/X.abd") and fileVersion are appended to it.
    /// </summary>
    public static string urlVersion
    {
        get { return _assetAddress + "/" + ServerVersion; }
    }

    public static void SetUrlVersion(string assetAddress)
    {
        _assetAddress = assetAddress == null ? string.Empty : assetAddress.TrimEnd('/');
    }

    /// <summary>
    /// 本地资源目录: where downloaded packages are kept; package paths are appended to it.
    /// </summary>
    public static string docFile
    {
        get { return Application.persistentDataPath; }
    }

    /// <summary>
    /// 游戏数据表: the package path of the game-table data, read by InitHelper.LoadGameData. Like
    /// every package path it is shipped under Application.streamingAssetsPath and, once updated,
    /// kept under docFile.
    /// </summary>
    public const string GameDataPath = "/1/GameData.abd";

    /// <summary>
    /// The platform row of platformDate for this channel and system (the channel's Defaule row if
    /// it has none). Needs the game tables loaded.
    /// </summary>
    public static PlatformItem GetPlatform()
    {
        return GetInstance().platformDate.GetPlatform(webPlatform, platform);
    }

    /// <summary>
    /// The channel sent to the server with the version check and SDK login.
    /// </summary>
    public static WebPlatform GetWebPlatform()
    {
        return webPlatform;
    }

    /// <summary>
    /// 服务器时间文本 such as "2014-06-01 12:30:00" to a DateTime; empty text gives MinValue.
    /// </summary>
    public static DateTime GetWebDate(string date)
    {
        if (string.IsNullOrEmpty(date))
        {
            return DateTime.MinValue;
        }
        DateTime result;
        if (DateTime.TryParseExact(date.Trim(), WebDateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
        {
            return result;
        }
        return DateTime.Parse(date, CultureInfo.InvariantCulture);
    }

    private static readonly string[] WebDateFormats =
    {
        "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm:ss.f", "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm", "yyyy-MM-dd"
    };
    #endregion

    static Global _instance;
    public static Global GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Global();
        }
        return _instance;
    }

    #region 玩家数据
    public User user = new User();
    public UserAcc useracc = new UserAcc();
    public UserCopy usercopy = new UserCopy();
    public UserTask usertask = new UserTask();
    public Guild userGuild = new Guild();
    public UserFriend userfriend = new UserFriend();
    public UserRequestFriend userRequestFriend = new UserRequestFriend();
    public UserEmail userEmail = new UserEmail();
    public UserHelpers userHelpers = new UserHelpers();
    public UserDayActive userDayActive = new UserDayActive();
    public UserDayReward userDayReward = new UserDayReward();
    public UserAptitudeInfo userAptitudeInfo = new UserAptitudeInfo();
    public UserPray userPray = new UserPray();
    public UserRoleCard rolecards = new UserRoleCard();
    public UserEquipCard equipcards = new UserEquipCard();
    public PayInfo payInfo = new PayInfo();
    /// <summary>可开启的公会BOSS; null until the list is first fetched.</summary>
    public GuildOpenBossList bossList;
    #endregion

    #region 服务器
    /// <summary>版本信息, null until the version check answered.</summary>
    public VersionUrl versionURL;
    public ServerList serverlist = new ServerList();
    /// <summary>The chosen server; a blank one (serverID -1) until one is chosen.</summary>
    public ServerInfo serverInfo = new ServerInfo();
    public ServerNoteInfo serverNoteInfo = new ServerNoteInfo();
    /// <summary>0 while no server has been chosen.</summary>
    public int serverid;
    public string platServerId;
    /// <summary>游戏服务器地址 "http://host:port" of the chosen server.</summary>
    public string user_game_address = string.Empty;

    /// <summary>
    /// 文件服务器地址 (server photos) from the version reply; the first server before that.
    /// </summary>
    public string game_file_address
    {
        get
        {
            if (versionURL != null && !string.IsNullOrEmpty(versionURL.Game_file_address))
            {
                return versionURL.Game_file_address;
            }
            return user_center_address;
        }
    }
    #endregion

    #region 游戏数据表 (InitHelper.LoadGameData)
    public GameConfigData gameConfigData;
    public PlatformData platformDate;
    public ScenesAssetData ScenesAssetData;
    public TownMapData townMapData;
    public AssetSizeData assetSizeData;
    public CopyMgr copyInfoData = CopyMgr.GetInstance();
    public WorldMapMgr worldInfoData = WorldMapMgr.GetInstance();
    public TaskMgr taskInfo = TaskMgr.GetInstance();
    public TaskTalkMgr taskTalkInfo = TaskTalkMgr.GetInstance();
    public RoleCardData roleCardData;
    public EquipCardData equipCardData;
    public SkillData skillData;
    public SkillEffectData skillEffectData;
    public VipData vipData;
    public FetterData fetterData;
    public GuildNpcData guildNpcData;
    public GuildLevelData guildLevelData;
    public GuildSkillData guildSkillData;
    public GuildIntimacyAddData guildIntimacyAddData;
    public OpenFunData openFunData;
    public LevelExpData levelExpData;
    public GameHelpData gameHelpData;
    public GameSmallHelpData gameSmallHelpData;
    public MatrixData matrixData;
    public ChestData chestData;
    public CardMaterialData materialData;
    public InnConfigData innConfigData;
    public WakeConfigData wakeConfigData;
    public GemData gemData;
    public GemEffectData gemEffectData;
    public GemSuitEffectData gemSuitEffectData;

    /// <summary>启动界面的预设包: AlterTips, ProgressTool, UIMessage, SpriteTop, SpriteBtm.</summary>
    public string MainPrefabPaths = "/1/LoadMainPrefab.abd";

    /// <summary>启动界面要加载的包.</summary>
    public List<string> LoadMainPaths;
    #endregion

    #region 事件
    /// <summary>玩家信息已更新 (UpdateUserInfo).</summary>
    public Signal Event_UserUpdate = new Signal();
    /// <summary>提示状态已更新.</summary>
    public Signal Event_NewStateUpdate = new Signal();
    /// <summary>任务已更新.</summary>
    public Signal Event_TaskUpdate = new Signal();
    /// <summary>主界面状态已改变; the argument is the new GameWindowState as an int.</summary>
    public Signal Event_WindowStateUpdate = new Signal();
    #endregion

    #region 主界面状态
    /// <summary>
    /// The state itself; set it directly to change the state without raising the event.
    /// </summary>
    public GameWindowState _gamewindowstate = GameWindowState.GameMain;

    /// <summary>The state before the last change.</summary>
    public GameWindowState lastwindowstate = GameWindowState.GameMain;

    /// <summary>
    /// 主界面状态. Setting it keeps the previous state in lastwindowstate and raises
    /// Event_WindowStateUpdate with the new state.
    /// </summary>
    public GameWindowState gamewindowstate
    {
        get { return _gamewindowstate; }
        set
        {
            if (value != _gamewindowstate)
            {
                lastwindowstate = _gamewindowstate;
                _gamewindowstate = value;
            }
            Event_WindowStateUpdate.dispatch((int)value);
        }
    }

    /// <summary>Dialog to open when the main scene is shown next.</summary>
    public NeedOpenDlg needOpenDlg = NeedOpenDlg.None;

    /// <summary>UI to open when the main scene is shown next.</summary>
    public UIBase needOpenUI;

    /// <summary>UIRoot scale (x: current height scale, y: default height scale).</summary>
    public Vector2 RootScale = new Vector2(1f, 1f);
    #endregion

    #region 战斗与临时标记
    /// <summary>The copy level being fought, null outside a copy fight.</summary>
    public CopyLevelData AttackCopyLevel;
    public bool AttackBabel;
    public bool AttackStarWar;
    public bool AttackStarBoss;
    /// <summary>The guild boss being fought.</summary>
    public GuildBossItem AttackGuildEnemy;
    /// <summary>Record IDs of fights to replay; 0 when none.</summary>
    public int ArenaFightRecordID;
    public int NormalFightRecordID;
    public int RobFightRecordID;
    public int BossFightRecordID;
    public int InnRobID;
    /// <summary>Arena rank being attacked.</summary>
    public int BattleRank;

    /// <summary>The server said cached data is stale: reload it on the next check.</summary>
    public bool needRefresh;
    /// <summary>Skip the stale-data check (a store payment is in progress).</summary>
    public bool cancelCheckRefresh;
    public bool autoMoveTask;
    public bool talkLvUp;
    public bool taskFightFail;
    public DateTime lastCloseTaskTime = DateTime.MinValue;
    public int lastShowGuildBossID;
    #endregion

    public Global()
    {
        LoadMainPaths = new List<string> { MainPrefabPaths };
    }

    /// <summary>
    /// Applies the server's player data (playerDto) to user, or with null only announces a change
    /// made to user in place; raises Event_UserUpdate.
    /// </summary>
    public void UpdateUserInfo(MiniJsonData jsondata)
    {
        if (jsondata != null)
        {
            user.DeserializeBaseData(jsondata);
        }
        Event_UserUpdate.dispatch();
    }

    /// <summary>
    /// After a VIP level or payment change: the pay offers depend on it, so the cached pay info is
    /// dropped (the shop fetches it again), and user listeners are told.
    /// </summary>
    public void UpdateVipInfo()
    {
        payInfo = new PayInfo();
        Event_UserUpdate.dispatch();
    }

    /// <summary>
    /// Locks (true) or unlocks input during a show such as an effect, with the screen mask.
    /// </summary>
    public void SetShowLock(bool isLock)
    {
        if (isLock)
        {
            UIMask.Open();
        }
        else
        {
            UIMask.Close();
        }
    }
}
