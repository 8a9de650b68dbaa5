/*
 * Drives the login scene from start-up until a game server is entered. Start chooses one of two
 * paths. Players without a platform SDK account log in with saved credentials or fall back to a
 * device-ID login. SDK players get a token through SDKLoginShow and SDKLogin. Each successful
 * login ends in GetServerList, whose reply feeds ServerShow; that method picks the default server
 * and installs the handler for the server panel's enter, change-server and change-user buttons.
 * Entering either creates an account by device ID or calls EnterGame directly, and onEnterGame
 * loads the role-creation or main scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using signal.osnet.signals;

public class LoginMainScene : MonoMainScene
{
    /// <summary>
    /// True while the session rests on the device ID rather than a typed user name; ServerShow uses
    /// it to choose the user-name label text, and Login clears it after a successful account login.
    /// </summary>
    private bool isIMEI = true;
    /// <summary>
    /// Token from the platform SDK, set by SDKLoginShow or OnSDKLogin and sent by SDKLogin; on WP
    /// it also serves as the device ID.
    /// </summary>
    private string tokenKey = string.Empty;

    public UILogin uiLogin;
    public UIServerShow uiServerShow;
    public UIChangeServer uiChangeServer;
    public UIMessage uiMessage;
    public UIMessage uiSltLogin;
    public GameObject uiMask;
    public UIInput uiInput;

    public GameObject btnDel;

    public ServerNoteInfoUI serverNoteInfoUI;
    public UILabel gameVersion;

    /// <summary>
    /// Credentials of the last account login; Login fills it on success, and onLogin persists it
    /// for non-SDK players and reads it back to prefill the login form after a rejection.
    /// </summary>
    private UserPrefs userPrefs;
    public GameObject uiLogo;
    /// <summary>
    /// Pending delayed SDK login on the LJ platform; the enter button cancels it so that the login
    /// view is not shown a second time.
    /// </summary>
    private GTimer loginGT;
    /// <summary>
    /// Logo taps since the last wrap; the fifth tap enables GMLogin, which lets the enter handler
    /// in ServerShow skip the closed/maintenance check.
    /// </summary>
    private int gmCount = 0;
    private bool GMLogin;
    public GameObject testUserLogin;
    public GameObject testUserDlt;

    /// <summary>
    /// Set once in Start from whether the platform item has a user; it selects SDK or account
    /// handling in onLogin, ServerShow and the retry callbacks.
    /// </summary>
    bool isSDK;
    /// <summary>
    /// Device ID (or the SDK token on WP), used for device login, account creation and the test
    /// delete button.
    /// </summary>
    string imei;

	protected override void Awake ()
    {
        base.Awake();
    }
    /// <summary>
    /// 开始
    /// </summary>
	void Start ()
    {
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-Login");
        if (Global.webPlatform == WebPlatform.BD91)
        {
            gameVersion.text = "当前版本 : " + Global.Version;
        }
        else
        {
            // Non-BD91 platforms append the asset version, taking the stored game version's value
            // when one exists and Global.AssetVersion otherwise.
            gameVersion.text = "当前版本 : " + Global.Version + "." + (PlayerPrefsHelper.GameVersion == null ? Global.AssetVersion : PlayerPrefsHelper.GameVersion.AssetVersion);
        }
        PlatformItem item = Global.GetPlatform();
        testUserLogin.SetActive(false);
        testUserDlt.SetActive(false);
        if (!item.HasUser) //非sdk用户
        {
            isIMEI = true;
            isSDK = false;
            // The loading alert stays up until ServerShow closes it or a failure alert replaces
            // it.
            UIAlter.Open(UIAlter.AlterType.Loading);
            userPrefs = PlayerPrefsHelper.GetUserPrefs();
            if (userPrefs != null)
            {
                // Saved credentials are tried first with the FunFail timeout type; when the
                // callback reports failure, the device-ID login runs instead, so a stale password
                // still reaches the server list.
                Login(userPrefs.UserName, userPrefs.Password, (bool loadok) =>{
                    if (!loadok)
                    {
                        isIMEI = true;
                        TryIMEILogin();
                    }
                }, TimeoutType.FunFail);
            }
            else
            {
                TryIMEILogin();
            }

            // PCTest builds expose the test buttons; delete sends the current imei field, which
            // holds a value only once TryIMEILogin has read the device ID.
            if (Global.webPlatform == WebPlatform.PCTest)
            {
                testUserLogin.SetActive(true);
                testUserDlt.SetActive(true);

                UIEventListener.Get(btnDel).onClick = (GameObject go)=> {
                    uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
                    uiMessage.Load("是否确定删除该用户", () => {
                        uiMessage.Close();
                        OnDelUserData(imei);
                    }, true);
                };
            }
        }
        else
        {
            isSDK = true;
            // On LJ the login view appears only after the 2000 timer delay; every other SDK
            // platform shows it at once through SetEnterLogin(true).
            if (Global.webPlatform != WebPlatform.LJ)
            {
                SetEnterLogin(true);
            }
            else
            {
                SetEnterLogin(false);
                loginGT = GTimer.AddTimer(mono, 2000, (signal.osnet.signals.Signal.listen)((object obj) => {
                    SDKLoginShow();
                }));
            }
        }
        // Counts logo taps: counts 1–4 leave GMLogin false, 5 sets it true, and a sixth tap wraps
        // the count to 1 and clears it, so taps 5, 10, 15 and so on enable it.
        UIEventListener.Get(uiLogo).onClick = (GameObject obj) => {
            gmCount++;
            if (gmCount == 5)
            {
                GMLogin = true;
            }
            else if (gmCount > 5)
            {
                gmCount = 1;
                GMLogin = false;
            }
            else
            {
                GMLogin = false;
            }
        };
        GameMainScene.HasEnterServer = false;
    }

    /// <summary>
    /// Prepares the server panel for SDK players: clears its server label and change-server
    /// handler, optionally starts SDK login now, and makes the enter button cancel any pending
    /// delayed login before starting one.
    /// </summary>
    public void SetEnterLogin(bool isNow)
    {
        uiServerShow.Clear();
        if (isNow)
        {
            SDKLoginShow();
        }
        UIEventListener.Get(uiServerShow.EnterGame).onClick = (GameObject obj) => {
            if (loginGT != null)
            {
                loginGT.DelThis();
                loginGT = null;
            }
            SDKLoginShow();
        };
    }

    void SDKLoginShow()
    {
        Debug.LogWarning("SDK登录:" + (HUDFPS.LoginToKenKey != null));
        // A token already held in HUDFPS.LoginToKenKey is used once and then cleared, so a later
        // call, such as a retry, opens the SDK user view instead.
        if (HUDFPS.LoginToKenKey != null)
        {
            tokenKey = HUDFPS.LoginToKenKey;
            SDKLogin();
            HUDFPS.LoginToKenKey = null;
        }
        else
        {
            PhoneInfo.ShowUserView(false, OnSDKLogin);
        }
    }

    /// <summary>
    /// Callback from the SDK user view; a non-string or empty result counts as failure, and the
    /// alert's finish callback reopens the view.
    /// </summary>
    void OnSDKLogin(object obj)
    {
        tokenKey = obj as string;
        if (!string.IsNullOrEmpty(tokenKey))
        {
            SDKLogin();
        }
        else
        {
            UIAlter.onFinsh = () =>
            {
                SDKLoginShow();
            };
            UIAlter.ShowInfo("SDK登录失败请重新检查");
        }
    }

    void SDKLogin()
    {
        UIAlter.Open(UIAlter.AlterType.Loading);
        // Android reads the device ID here; WP treats the token as the device ID and takes the
        // device login instead of the SDK request; other platforms send whatever imei already
        // holds.
        if (Global.platform == SysPlatform.Android)
        {
            imei = PhoneInfo.GetDeviceID();
        }
        if (Global.platform == SysPlatform.WP)
        {
            imei = tokenKey;
            TryIMEILogin(imei);
        }
        else
        {
            NetManager.SDKLogin(this, tokenKey, imei, Global.GetWebPlatform(), PhoneInfo.GetVersion(), onLogin);
        }
    }

    /// <summary>
    /// Sends an account login. On completion it records the credentials in memory, marks the
    /// session as non-device and hands the reply to onLogin; otherwise it shows the server message
    /// and reports false to onFinish. Only exceptions thrown while issuing the request reach the
    /// catch, whose retry uses the Fail timeout and drops onFinish.
    /// </summary>
    void Login(string UserName, string Password, OnFinish onFinish, TimeoutType outType)
    {
        try
        {
            NetManager.Login(this, UserName, Password, (NetReceive receive)=>
            {
                if (receive.isComplate)
                {
                    userPrefs = new UserPrefs(UserName, Password);
                    isIMEI = false;
                    onLogin(receive);

                    if (onFinish != null)
                    {
                        onFinish(true);
                    }
                }
                else
                {
                    UIAlter.ShowInfo(receive.errmsg + " 可以“切换账号”使用正确用户名密码登录");

                    if (onFinish != null)
                    {
                        onFinish(false);
                    }
                }
            },outType);
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
            UIAlter.OpenFail();
            UIAlter.onFinsh = ()=> 
            {
                UIAlter.Open(UIAlter.AlterType.Loading);
                Login(UserName, Password);
            };
        }
    }

    /// <summary>
    /// Overload used by the login form and the retry callbacks: no completion callback, Fail
    /// timeout.
    /// </summary>
    void Login(string UserName, string Password)
    {
        Login(UserName, Password, null, TimeoutType.Fail);
    }

    /// <summary>
    /// Handles an account or SDK login reply. A done reply with regstate set closes the form if
    /// visible, saves non-SDK credentials, clears the cached token and requests the server list.
    /// With regstate false, SDK players get an error whose click restarts SDK login, while account
    /// players get the form prefilled with the rejected credentials.
    /// </summary>
    void onLogin(NetReceive receive)
    {
        try
        {
            if (receive.state == E_NetState.done)
            {
                UserAcc acc = Global.GetInstance().useracc;
                acc.Deserialize(receive.body);

                if (acc.regstate)
                {//登录成功
                    // Alpha 0 means the form is already hidden, so no close tween is needed.
                    if (uiLogin.uiPanel.alpha != 0)
                    {
                        uiLogin.Close(null);
                    }
                    if (!isSDK)
                    {
                        PlayerPrefsHelper.SetUserPrefs(userPrefs.UserName, userPrefs.Password);
                    }
                    HUDFPS.LoginToKenKey = null;

                    GetServerList();
                }
                else
                {
                    if(isSDK)
                    {
                        UIAlter.onClick = () =>
                        {
                            SDKLoginShow();
                        };
                        UIAlter.ShowInfo(uiLogin.ErrUserPass);
                    }
                    else
                    {
                        UIAlter.Open(uiLogin.ErrUserPass, UIAlter.AlterICO.Arrow);

                        // Backing out of the form returns to the server panel and falls back to
                        // device login.
                        uiLogin.onBack = () =>
                        {
                            uiLogin.Close(() =>
                            {
                                uiServerShow.Open();
                            });
                            TryIMEILogin();
                        };
                        uiLogin.onLogin = Login;
                        uiLogin.LabEmail.value = userPrefs.UserName;
                        uiLogin.LabPass.value = userPrefs.Password;
                        if (!uiLogin.IsShow)
                        {
                            uiServerShow.Close(() =>
                            {
                                uiLogin.Open();
                            });
                        }
                    }                    
                }
                // A non-done state, or an exception while handling, falls through to the generic
                // failure alert below, whose click repeats the SDK or account login.
                return;
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }

        UIAlter.onClick = () =>
        {
            if(isSDK)
            {
                SDKLoginShow();
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.Loading);
                Login(userPrefs.UserName, userPrefs.Password);
            }
        };
        UIAlter.OpenFail();
    }

    /// <summary>
    /// Reads the device ID (asynchronously on WP, synchronously elsewhere), stores it in the imei
    /// field for later account creation, then sends the device login.
    /// </summary>
    void TryIMEILogin()
    {
        if (Global.platform == SysPlatform.WP)
        {
            PhoneInfo.GetDeviceID((object date) => 
            {
                imei = date.ToString();
                TryIMEILogin(imei);
            });
        }
        else
        {
            imei = PhoneInfo.GetDeviceID();
            TryIMEILogin(imei);
        }
    }

    /// <summary>
    /// The parameter shadows the imei field; only the request is sent here.
    /// </summary>
    void TryIMEILogin(string imei)
    {
        NetManager.TryIMEILogin(this, imei, (NetReceive receive)=>
        {
            onTryIMEILogin(receive);
        });
    }

    /// <summary>
    /// Both regstate outcomes continue to the server list; an unregistered device gets an account
    /// only when the player enters a server, through imeiCreateUser.
    /// </summary>
    void onTryIMEILogin(NetReceive receive)
    {
        try
        {
            Trace.Log("TryIMEILogin:" + receive.state);
            if (receive.state == E_NetState.done)
            {
                Global.GetInstance().useracc.Deserialize(receive.body);
                if (!Global.GetInstance().useracc.regstate)
                {
                    Trace.Log("reg");
                    GetServerList();
                }
                else
                {
                    Trace.Log("imei_login");
                    GetServerList();
                }
                return;
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
        // The retry calls the parameterless TryIMEILogin, so the device ID is read again.
        UIAlter.onFinsh = ()=> 
        {
            UIAlter.Open(UIAlter.AlterType.Loading);
            TryIMEILogin();
        };
        UIAlter.OpenFail();
    }

    /// <summary>
    /// Requests an account for the given ID with the platform name and app version;
    /// onIMEICreateUser enters the currently selected server when regstate comes back set.
    /// </summary>
    void imeiCreateUser(string imei)
    {
        NetManager.imeiCreateUser(this, imei, Global.webPlatform.ToString(), PhoneInfo.GetVersion(), (NetReceive receive) => 
        {
            onIMEICreateUser(receive);
        });
    }

    void onIMEICreateUser(NetReceive receive)
    {
        try
        {
            if (receive.state == E_NetState.done)
            {
                Global.GetInstance().useracc.Deserialize(receive.body);

                if (Global.GetInstance().useracc.regstate)
                {
                    Trace.Log("reg_success");
                    EnterGame(uiServerShow.nowServer.serverID);
                    return;
                }
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }

        // A done reply with regstate unset also reaches this failure alert; the retry sends the
        // imei field.
        UIAlter.onFinsh = () =>
        {
            UIAlter.Open(UIAlter.AlterType.Loading);
            imeiCreateUser(imei);
        };
        UIAlter.OpenFail();
    }

    /// <summary>
    /// Opens the server notice panel with a one-element array holding null, then requests the
    /// server list; onServerList deserializes body.listData into Global's server list.
    /// </summary>
    void GetServerList()
    {
        serverNoteInfoUI.TryOpen(new object[1], (ui) => { ui.SetShow(true); });

        NetManager.GetServerList(this, (NetReceive receive)=>
        {
            onServerList(receive);
        });
    }

    void onServerList(NetReceive receive)
    {
        try
        {
            if (receive.state == E_NetState.done)
            {
                Global.GetInstance().serverlist.Deserialize(receive.body.listData);
                ServerShow();
                return;
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
        UIAlter.onFinsh = ()=> 
        {
            UIAlter.Open(UIAlter.AlterType.Loading);
            GetServerList();
        };
        UIAlter.OpenFail();
    }

    /// <summary>
    /// Server list, stored last-server IDs and chosen default, kept as fields so the enter handler
    /// and onEnterGame can read them after ServerShow returns.
    /// </summary>
    ServerList servers;
    int[] lastServer;
    ServerInfo nowInfo;
    /// <summary>
    /// Chooses the default server and wires the server panel. The result of GetLastServer is
    /// indexed at 0 and 1, so it must hold at least two entries.
    /// </summary>
    void ServerShow()
    {
        servers = Global.GetInstance().serverlist;
        
        lastServer = PlayerPrefsHelper.GetLastServer();
        ServerInfo[] lastServerInfo = new ServerInfo[2];

        // SDK players cannot switch accounts, so the change-user button is hidden; others see
        // their user name, or the switch-account label when logged in by device.
        if (isSDK)
        {
            uiServerShow.ChangeUser.SetActive(false);
        }
        else
        {
            if (!isIMEI)
            {
                uiServerShow.LabUserName.text = userPrefs.UserName;
            }
            else
            {
                uiServerShow.LabUserName.text = "切换账号";
            }
        }

        int lsID=Global.GetInstance().useracc.lastLoginServerId;
        // No branch stops the scan, so the last server in list order that matches any of the first
        // three tests becomes the default. Example: with B (Recommend, ID 7) before C (ID 9) and
        // lastServer[0] = 9, C replaces B. Only servers that match none of those tests reach the
        // fourth test.
        servers.serverlist.ForEach((info) =>
        {
            if (info.state == E_ServerState.Recommend)
            {
                nowInfo = info;
                lastServerInfo[0] = info;
            }
            else if (lastServer[0] != 0 && info.serverID == lastServer[0])
            {
                nowInfo = info;
                lastServerInfo[0] = info;
            }
            else if (lsID != 0 && info.serverID == lsID)
            {
                nowInfo = info;
                lastServerInfo[0] = info;
            }
            else if (lastServer[1] != 0 && info.serverID == lastServer[1])
            {
                lastServerInfo[1] = info;
            }
        });

        // Falls back to the first server when nothing matched; an empty list throws here. nowInfo
        // is not reset at the top of ServerShow, so a choice from an earlier call also skips this
        // fallback.
        if (nowInfo == null)
        {
            nowInfo = servers.serverlist[0];
            lastServerInfo[0] = nowInfo;
        }

        uiServerShow.nowServer = nowInfo;

        // Handler for the three server-panel buttons; UIServerShow invokes it only while the
        // handlers installed by its Open are attached.
        uiServerShow.onFinsh = (ServerShowType type) => 
        {
            if (type == ServerShowType.EnterGame)
            {
                // GM mode (five logo taps) may enter closed or maintained servers.
                if (!GMLogin)
                {
                    if (uiServerShow.nowServer.state == E_ServerState.Close ||
                    uiServerShow.nowServer.state == E_ServerState.Maintain)
                    {
                        UIAlter.Open("服务器维护中......", UIAlter.AlterICO.Arrow);
                        return;
                    }
                }
                
                
                // Built from the selected server's host and port and saved as LastURL before any
                // account creation or entry request is sent.
                Global.GetInstance().user_game_address = "http://" + uiServerShow.nowServer.serverHost + ":" + uiServerShow.nowServer.serverPort;
                Global.GetInstance().platServerId = uiServerShow.nowServer.platServerId;
                Trace.Log("EnterGame:" + Global.GetInstance().user_game_address);
                PlayerPrefsHelper.LastURL = Global.GetInstance().user_game_address;

                // Three paths. A non-empty input box, after confirmation, creates an account with
                // its text in place of the device ID. An unregistered device creates one from the
                // device ID. A registered account enters directly. Account creation then enters
                // the selected server itself.
                if (uiInput.value != string.Empty)
                {
                    uiMessage.Load("[4d2d09]是否使用输入框账号登陆[-]", () =>
                    {
                        uiMessage.Close();
                        imeiCreateUser(uiInput.value);
                    }, true);
                }
                else if (!Global.GetInstance().useracc.regstate)
                {
                    imeiCreateUser(imei);
                }
                else
                {
                    EnterGame(uiServerShow.nowServer.serverID);
                }
            }
            else if (type == ServerShowType.ChangeServer)
            {
                // isChangeServer makes the button a toggle for the change-server panel; picking a
                // server replaces the panel's current server and closes the list.
                if (!isChangeServer)
                {
                    isChangeServer = true;

                    uiChangeServer.onFinish = (ServerInfo info) =>
                    {
                        uiServerShow.nowServer = info;
                        uiChangeServer.Close(null);
                    };
                    uiChangeServer.Open(servers.serverlist);
                }
                else
                {
                    isChangeServer = false;
                    uiChangeServer.Close(null);
                }
            }
            else
            {
                // Remaining type (ChangeUser from UIServerShow): both panels close and the login
                // form opens, with back returning to the server panel and submit calling Login.
                uiChangeServer.Close(null);
                uiServerShow.Close(() =>
                {
                    uiLogin.onBack = () =>
                    {
                        uiLogin.Close(() =>
                        {
                            uiServerShow.Open();
                        });
                    };
                    uiLogin.onLogin = Login;
                    uiLogin.Open();
                });
            }
        };

        // Closing the alert here ends the loading alert opened in Start or by a retry.
        uiServerShow.Open();
        UIAlter.Close();
    }

    /// <summary>
    /// 删除账号函数
    /// </summary>
    void OnDelUserData(string IMEI)
    {
        // Sends the device ID with the mono reference; only a complete reply whose state is true
        // produces a message, and other outcomes stay silent.
        NetManager.DelUserData(mono, IMEI, (NetReceive receive) => 
        {
            if (receive.isComplate)
            {
                if ((bool)receive.body["state"])
                {
                    UIAlter.Open("提示", "删除用户成功", UIAlter.AlterICO.Arrow);
                }
            }
        });
    }

    /// <summary>
    /// True while the change-server panel was last opened by the toggle in ServerShow.
    /// </summary>
    bool isChangeServer;

    /// <summary>
    /// Sends the selected server ID with the account user ID; onEnterGame handles the reply.
    /// </summary>
    void EnterGame(int ServerID)
    {
        UIAlter.Open();
        NetManager.EnterGame(this, ServerID, Global.GetInstance().useracc.userid, (NetReceive receive)=> 
        {
            Trace.Log("currServerID:" + ServerID);
            onEnterGame(receive);
        });
    }

    void onEnterGame(NetReceive receive)
    {
        try
        {
            // On success the selected server becomes the session server and is added to the stored
            // last-server list together with the earlier lastServer values.
            if (receive.state == E_NetState.done)
            {
                UIAlter.Open();
                Global.GetInstance().serverid = uiServerShow.nowServer.serverID;
                Global.GetInstance().serverInfo = uiServerShow.nowServer;
                PlayerPrefsHelper.AddLastServer(Global.GetInstance().serverid, lastServer);
                // A null playerDto means no role exists on this server yet, so the reply's name
                // list goes to role creation; otherwise the session ID and player data are stored
                // and the main scene loads.
                if (receive.body["playerDto"] == null)
                {//创建角色
                    Global.GetInstance().useracc.DeserializeName(receive.body["names"] as List<object>);
                    LoadOpenSecenes(ScenesID.CreateRole);
                }
                else
                {
                    Global.GetInstance().useracc.sessionId = receive.body["sessionId"].ToString();
                    Global.GetInstance().UpdateUserInfo(new MiniJsonData(receive.body["playerDto"]));
                    LoadOpenSecenes(ScenesID.GameMain);
                }
                return;
            }
            // Failures show the server's message when it has one, and the generic failure alert
            // otherwise; no retry callback is set here.
            if (!string.IsNullOrEmpty(receive.errmsg))
            {
                UIAlter.ShowInfo(receive.errmsg);
            }
            else
            {
                UIAlter.OpenFail();
            }
            return;
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
        // Only an exception reaches this point; it is logged and no alert is shown.
        Trace.Log("onEnterGameLoadFail");
    }

    /// <summary>
    /// Shows a two-option chooser under a mask; each option opens the SDK user view with its own
    /// code and routes the result to OnSDKLogin, like the automatic path.
    /// </summary>
    public void SltLoginQQ()
    {
        uiMask.SetActive(true);
        uiSltLogin.Load(null, () =>
        {
            PhoneInfo.ShowUserView("4", OnSDKLogin);
            uiSltLogin.Close();
            uiMask.SetActive(false);
        }, () =>
        {
            PhoneInfo.ShowUserView("3", OnSDKLogin);
            uiSltLogin.Close();
            uiMask.SetActive(false);
        }, true);
    }
}
