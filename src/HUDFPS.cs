/*
 * Runs share-service setup once per process, handles the Escape key, shows an FPS readout in the
 * PC test build, and receives string callbacks for login, payment, sharing, alerts and pause. The
 * static OnBackData fields are one-shot hooks: each result method invokes the registered handler
 * and clears it, except payment on PP. Start registers "FPS" as the ShareSDK callback object name
 * and sets per-service keys chosen by Global.webPlatform.
 */
using System;
using System.Collections;
using UnityEngine;

public class HUDFPS : MonoBehaviour {
    #region 组件绑定

    public UIMessage uiMessage;
    #endregion

    /// <summary>
    /// delegate to get login sdk token key
    /// </summary>
    public static OnBackData onLogin;

    /// <summary>
    /// delegate to check for payment successed or failed
    /// </summary>
    public static OnBackData onPay;
    public static OnBackData onWXResp;
    public static OnBackData onWBResp;
    public static OnBackData onAppScore;

    /// <summary>
    /// Holds the last message delivered to LoginResult.
    /// </summary>
    public static string LoginToKenKey;

    private bool openAlterLoad = false;

    /// <summary>
    /// Seconds of real time between FPS samples.
    /// </summary>
    public float updateInterval = 0.5f;
    private float timeleft;
    private float fps;

    private string StrMessage = string.Empty;

    // Use this for initialization
    private static bool initShareOk = false;
    void Awake() { }

    void Start() {
        timeleft = updateInterval;
        // Static flag shared by every instance, so the SDK setup below runs only for the first
        // Start in the process.
        if (initShareOk) return;
        initShareOk = true;
        if (Global.platform == SysPlatform.Android) {
            string version = PhoneInfo.GetVersion();
			Debug.LogWarning("version:" + version);
            Global.HasAndroid5 = false;
        }
        cn.sharesdk.unity3d.ShareSDK.setCallbackObjectName("FPS");
        if (Global.platform == SysPlatform.Android) {
            cn.sharesdk.unity3d.ShareSDK.open(null);
        } else {
            cn.sharesdk.unity3d.ShareSDK.open("YOUR_SHARESDK_APP_KEY");
        }

        Hashtable wxconfig = new Hashtable();
        // The WeChat app id and secret depend on the web platform, with a default branch; KYing
        // skips WeChat timeline setup entirely.
        if(Global.webPlatform == WebPlatform.UC){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_UC");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_UC");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_UC");
        }else if(Global.webPlatform == WebPlatform.BD){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_BD");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_BD");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_BD");
        }else if(Global.webPlatform == WebPlatform.MI){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_MI");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_MI");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_MI");
        } else if(Global.webPlatform == WebPlatform.WDJ){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_WDJ");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_WDJ");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_WDJ");
        }else if(Global.webPlatform == WebPlatform.DL){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_DL");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_DL");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_DL");
        }else if(Global.webPlatform == WebPlatform.QQ){
            Debug.LogWarning("YOUR_WECHAT_APP_ID_QQ");
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID_QQ");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET_QQ");
        }else{
            wxconfig.Add("app_id", "YOUR_WECHAT_APP_ID");
            wxconfig.Add("app_secret", "YOUR_WECHAT_APP_SECRET");
        }        
        //这个平台没的用
        if(Global.webPlatform != WebPlatform.KYing)
            cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.WeChatTimeline, wxconfig);
        Hashtable sinaweibo = new Hashtable();
        sinaweibo.Add("app_key", "YOUR_WEIBO_APP_KEY");
        sinaweibo.Add("app_secret", "YOUR_WEIBO_APP_SECRET");
        sinaweibo.Add("redirect_uri", "http://game.example/");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.SinaWeibo, sinaweibo);
        Hashtable qqsdk = new Hashtable();

        qqsdk.Add("app_id", "YOUR_QQ_APP_ID");
        qqsdk.Add("app_key", "YOUR_QQ_APP_KEY");
        cn.sharesdk.unity3d.ShareSDK.setPlatformConfig(cn.sharesdk.unity3d.PlatformType.QZone, qqsdk);
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape goes either to the platform's own exit (LJ, or when the SDK exit flag is set)
            // or to the in-game confirmation.
            if (Global.webPlatform == WebPlatform.LJ || Global.HasSDKExit) {
                PhoneInfo.Exit();
            }
            else {
                ExitGame();
            }
        }
        if (Global.webPlatform != WebPlatform.PCTest)
            return;
        // Dividing by timeScale turns scaled delta time back into real time. Example: timeScale
        // 0.5 and deltaTime 0.01 subtract 0.02 seconds.
        timeleft -= Time.deltaTime / Time.timeScale;
        if (timeleft <= 0.0) {
            // Samples a single frame rather than averaging: deltaTime 0.02 at timeScale 1 gives 50
            // FPS and the text "50.00 FPS 0.02" followed by "1 20ms".
            fps = 1.0f / Time.deltaTime * Time.timeScale;
            StrMessage = string.Format("{0:F2} FPS " + Time.deltaTime * Time.timeScale, fps) + " \n\r" + Time.timeScale + " " + Time.deltaTime * 1000 + "ms";
            timeleft = updateInterval;
        }
    }

    protected void OnGUI() {
        GameConfigData gameConfig = Global.GetInstance().gameConfigData;
        if (Global.webPlatform == WebPlatform.PCTest) {
            if (gameConfig != null && Global.GetInstance().gameConfigData.DebugMode) {
                GUIStyle style = new GUIStyle();
                // Colour bands: under 10 red, under 30 yellow, otherwise green.
                if (fps < 10f)
                    style.normal.textColor = Color.red;
                else if (fps < 30f)
                    style.normal.textColor = Color.yellow;
                else
                    style.normal.textColor = Color.green;
                GUI.Label(new Rect(10, 50, 300, 300), StrMessage, style);
            }
        }
    }

    public void ExitGame() {
        // With a message box bound, quitting waits for confirmation with Exit as its callback;
        // without one the app quits at once.
        if(uiMessage != null){
            uiMessage.SetLabCancel(false);
            uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
            uiMessage.Load("[4d2d09]是否确定退出游戏？[-]", Exit, true);
        }else{
            Exit();
        }
    }

    public void Exit() {
        // Notifications are saved before Application.Quit.
        NotificationMessageMgr.GetInstance().SaveSendNotification();
        Debug.Log("Application.Quit");
        Application.Quit();
    }

    public void SendLog(string message) {
        Debug.LogWarning(message);
    }

    public void LoginResult(string message) {
        // The result is dropped if no handler is registered; the handler is cleared after one
        // call, so each registration receives one result.
        if (onLogin != null) {
            Debug.LogWarning("LoginResult");
            LoginToKenKey = message;
            onLogin(message);
            onLogin = null;
        }
    }

    public void PayResult(string message) {
        Debug.Log("PayResult:" + message + " onPay: " + onPay);
        if (onPay != null) {
            onPay(message);
            // On PP the pay handler stays registered after a result; every other platform clears
            // it.
            if (Global.webPlatform != WebPlatform.PP)
                onPay = null;
        }
    }

    public void LoginOut(string message) {
        GoldShopMgr.GetInstance().Clear();
        // On the login scene, the current scene switches to login entry; from any other scene the
        // login scene is loaded.
        if (MonoMainScene.NowScene == ScenesID.LoginMain) {
            (MonoMainScene.GetNowScene() as LoginMainScene).SetEnterLogin(true);
        } else {
            MonoMainScene.GetNowScene().LoadOpenSecenes(ScenesID.LoginMain);
        }
    }

    public void SltLogin(string message) {
        if (MonoMainScene.NowScene == ScenesID.LoginMain) {
            (MonoMainScene.GetNowScene() as LoginMainScene).SltLoginQQ();
        }
    }

    public void OpenAlter(string message) {
        UIAlter.ShowInfo(message);
    }

    void OnWXResp(string message) {
        if (onWXResp != null) {
            onWXResp(message);
            onWXResp = null;
        }
    }
    void OnWBResp(string message) {
        if (onWBResp != null) {
            onWBResp(message);
            onWBResp = null;
        }
    }
    void OnAppScore(string message) {
        if (onAppScore != null) {
            onAppScore(message);
            onAppScore = null;
        }
    }

    void HasPVRTC(string message) {
        // The flag is only ever set to true here, when the reported extension string names PVRTC
        // support.
        if (!string.IsNullOrEmpty(message) && message.Contains("GL_IMG_texture_compression_pvrtc")) {
            Debug.LogWarning(message);
            Global.HasPVRTC = true;
        }
    }

    void OpenAlterLoad(string message) {
        // Alternates between calls: the first opens a loading alert, the second rewrites the
        // current alert's text and resets the flag, so a third opens a new one.
        if (!openAlterLoad) {
            openAlterLoad = true;
            UIAlter.Open(message, UIAlter.AlterICO.Loading);
        } else {
            openAlterLoad = false;
            UIAlter.nowAlter.LabMessage.text = message;
        }
    }

    void OpenAlterClose() {
        UIAlter.Close();
    }
    void UnityPause() {
        Debug.LogWarning("UnityPause");
        // Pausing zeroes timeScale and drops the frame rate to 2; UnityGo restores 1 and 30.
        Time.timeScale = 0;
        Application.targetFrameRate = 2;
    }
    void UnityGo() {
        Debug.LogWarning("UnityGo");
        Time.timeScale = 1;
        Application.targetFrameRate = 30;
    }
}
