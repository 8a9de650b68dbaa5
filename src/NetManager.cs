using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 服务器接口：每个服务器调用都经 CallServer 发出。
/// The calls of each area are in the partial files NetManager.&lt;Area&gt;.cs.
/// </summary>
public partial class NetManager
{
    /// <summary>
    /// 服务器应答的处理
    /// </summary>
    public delegate void callback(NetReceive receive);

    /// <summary>
    /// True: answers are queued as NetEvent in MonoMainScene.mainCallBack, so the handler runs on the
    /// main thread (in Update, or the StartMainCall timer while Update is off).
    /// False: the handler runs straight in the network thread; the caller moves to the main thread
    /// itself (as InitHelper.CheckVersion does). The value at the time of the call counts.
    /// </summary>
    public static bool isMainCallback = true;

    /// <summary>
    /// 最后一次调用的命令（如 "arena!getInfo"），错误日志里用
    /// </summary>
    public static string LastFunName = string.Empty;

    /// <summary>
    /// 网络是否超时：HttpHelper sets it when a request fails; the next answer clears it.
    /// </summary>
    public static bool NetTimeOut = false;

    /// <summary>
    /// 超时的请求：HttpHelper adds each failed request; CallServer takes out the ones it reports.
    /// </summary>
    public static List<NetSenderUrl> TimeOutUrl = new List<NetSenderUrl>();

    /// <summary>
    /// How long CallServer watches a request for a failure report; HttpHelper gives up after 10 s.
    /// </summary>
    public const double AnswerWaitSeconds = 30;

    /// <summary>
    /// 游戏服务器地址，如 "http://host:port"
    /// </summary>
    public static string server_user_game
    {
        get { return Global.GetInstance().user_game_address; }
    }

    /// <summary>
    /// 版本服务器地址：the first server the client asks (GetVersion); its answer names the user
    /// centre. The setting Global.user_center_address (GAME_SERVER_URL).
    /// </summary>
    public static string server_version = Global.user_center_address;

    /// <summary>
    /// 用户中心地址（账号、服务器列表）：from the version answer; before that, the version server.
    /// </summary>
    public static string server_user_center
    {
        get
        {
            VersionUrl version = Global.GetInstance().versionURL;
            string address = (version != null && !string.IsNullOrEmpty(version.User_center_address))
                ? version.User_center_address : server_version;
            return address + "/user_center";
        }
    }

    /// <summary>
    /// Sends one call with TimeoutType.Fail: a request that fails opens the load-fail alert.
    /// </summary>
    public static void CallServer(MonoBehaviour mono, string url, NetSender send, bool iszip, string sessionId, callback fun)
    {
        CallServer(mono, url, send, iszip, sessionId, fun, TimeoutType.Fail);
    }

    /// <summary>
    /// 调用服务器。
    /// Request: HTTP POST to url (e.g. server_user_game + "/arena!getInfo"), header "sessionId" when
    /// sessionId is not empty, body = send.ToJson(), a JSON object of the AddMessage pairs, e.g.
    /// {"id":3,"count":1} (no body when send is null). With iszip the body is that JSON
    /// zlib-deflated (DeflateHelper.DeflateCompress; it starts with byte 0x78, JSON with '{').
    /// Answer (NetReceive), a JSON object, deflated when the response header Accept-Encoding is
    /// "deflate":
    ///   {"state":"done","errCount":0,"errmsg":"","body":...}
    ///   state: the E_NetState name ("done" = success; a number is read as the enum value too);
    ///   errCount: error code, 0 when none (1001 = session data stale, see MonoMainScene.CheckRefresh);
    ///   errmsg: message shown to the player on failure;
    ///   body: the call's data: an object, a list (body.listData) or a plain value (body.strData);
    ///   left out when the call returns nothing (then NetReceive.body is null; "body":null gives
    ///   a body with IsNull);
    ///   update (optional): changes to the player's data, applied before the handler runs, e.g.
    ///   {"user":{playerDto},"cards":[..],"delCards":[3,4],"items":[..],"delEquips":[..]}
    ///   (see ApplyUpdate).
    /// A failed request (HttpHelper puts it in TimeOutUrl) is reported by outType: FunFail hands fun
    /// a NetReceive with state timeout, Fail opens UIAlter's load-fail alert.
    /// </summary>
    public static void CallServer(MonoBehaviour mono, string url, NetSender send, bool iszip, string sessionId, callback fun, TimeoutType outType)
    {
        LastFunName = FunName(url);
        NetSenderUrl sendUrl = new NetSenderUrl(url, DateTime.Now, outType);
        string data = null;
        byte[] bytedata = null;
        if (send != null)
        {
            data = send.ToJson();
            if (iszip)
            {
                bytedata = DeflateHelper.DeflateCompress(data);
            }
        }
        NetCall call = new NetCall(sendUrl, fun, isMainCallback);
        HttpHelper.AsynSendData(sendUrl, data, bytedata, HttpMethod.POST, iszip,
            string.IsNullOrEmpty(sessionId) ? null : sessionId, call.OnAnswer);
        // The watch runs on the caller's behaviour, or on the scene's when that one is inactive.
        MonoBehaviour runner = mono;
        if (runner == null || !runner.gameObject.activeInHierarchy)
        {
            runner = MonoMainScene.mono;
        }
        if (runner != null && runner.gameObject.activeInHierarchy)
        {
            runner.StartCoroutine(call.WaitAnswer());
        }
    }

    /// <summary>
    /// The action part of a url: "http://h:1/arena!getInfo" gives "arena!getInfo".
    /// </summary>
    private static string FunName(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            return string.Empty;
        }
        int index = url.LastIndexOf('/');
        return index >= 0 ? url.Substring(index + 1) : url;
    }

    /// <summary>
    /// Hands an answer to its handler, its "update" entries applied first: queued for the main
    /// thread, or at once.
    /// </summary>
    private static void Deliver(NetReceive receive, callback fun, bool mainCallback)
    {
        if (fun == null && receive.updates.Count == 0)
        {
            return;
        }
        if (mainCallback)
        {
            lock (MonoMainScene.mainCallBack)
            {
                MonoMainScene.mainCallBack.Add(new NetEvent(receive, (r) =>
                {
                    ApplyUpdate(r);
                    if (fun != null)
                    {
                        fun(r);
                    }
                }));
            }
        }
        else
        {
            try
            {
                ApplyUpdate(receive);
                if (fun != null)
                {
                    fun(receive);
                }
            }
            catch (Exception e)
            {
                Trace.LogError("NetCallErr:" + e.Message + "; Source:" + e.StackTrace);
            }
        }
    }

    #region 数据更新

    /// <summary>
    /// Applies an answer's "update" entries to Global's data, by key:
    ///   "user": the player's base data (as playerDto), through Global.UpdateUserInfo;
    ///   "cards": list of cards (RoleCard data: "hid", "lv" ...), read into the player's card of
    ///            that id, or added when new;
    ///   "delCards": list of IDs of cards the player no longer has;
    ///   "items": list of bag entries by "ic" code (see ApplyItems);
    ///   "delEquips": list of IDs of equipment the player no longer has;
    ///   "tasks": list of tasks' new states (see ApplyTasks).
    /// </summary>
    private static void ApplyUpdate(NetReceive receive)
    {
        foreach (NetUpdateData update in receive.updates)
        {
            try
            {
                ApplyUpdate(update.UpdateKey, update.UpdateData);
            }
            catch (Exception e)
            {
                Trace.LogError("NetUpdateErr:" + update.UpdateKey + "; " + e.Message + "; Source:" + e.StackTrace);
            }
        }
    }

    private static void ApplyUpdate(string key, object data)
    {
        Global global = Global.GetInstance();
        switch (key)
        {
            case "user":
                global.UpdateUserInfo(new MiniJsonData(data));
                break;
            case "cards":
                ApplyCards(data as List<object>);
                break;
            case "delCards":
                global.rolecards.DelCards(data as List<object>);
                break;
            case "items":
                ApplyItems(data as List<object>);
                break;
            case "delEquips":
                List<object> equipIds = data as List<object>;
                if (equipIds != null)
                {
                    foreach (object id in equipIds)
                    {
                        global.equipcards.DltEquip((int)id);
                    }
                }
                break;
            case "tasks":
                ApplyTasks(data as List<object>);
                break;
            default:
                Trace.LogError("NetUpdate: unknown key " + key);
                break;
        }
    }

    /// <summary>
    /// Each task is {"taskId", "staticId", "taskState"}: state 4 (handed in, as DayActiveState.Geted)
    /// removes it from the player's tasks, any other state is set on it (or adds it); then
    /// Event_TaskUpdate tells the task map.
    /// </summary>
    private static void ApplyTasks(List<object> tasks)
    {
        if (tasks == null)
        {
            return;
        }
        UserTask usertask = Global.GetInstance().usertask;
        foreach (object one in tasks)
        {
            MiniJsonData data = new MiniJsonData(one);
            int state = (int)data["taskState"];
            if (state == (int)DayActiveState.Geted)
            {
                usertask.DelTask((int)data["taskId"]);
            }
            else
            {
                usertask.UpdateTask((int)data["taskId"], (int)data["staticId"], (TaskState)state);
            }
        }
        Global.GetInstance().Event_TaskUpdate.dispatch();
    }

    private static void ApplyCards(List<object> cards)
    {
        if (cards == null)
        {
            return;
        }
        UserRoleCard rolecards = Global.GetInstance().rolecards;
        foreach (object one in cards)
        {
            MiniJsonData data = new MiniJsonData(one);
            RoleCard card = rolecards.FindCard((int)data["hid"]);
            if (card != null)
            {
                card.Deserialize(data);
            }
            else
            {
                card = new RoleCard();
                card.Deserialize(data);
                rolecards.AddCard(card);
            }
        }
    }

    /// <summary>
    /// Each item is the new state of one bag entry, by its "ic" code: materials, card and
    /// equipment chips, chests and gems ("iid", "sid", "in"; count 0 removes the entry) and
    /// equipment ("iid", "sid", "istar", "hid", "istate"; read into the piece of that id or added).
    /// </summary>
    private static void ApplyItems(List<object> items)
    {
        if (items == null)
        {
            return;
        }
        MaterialManager materials = MaterialManager.GetInstance();
        foreach (object item in items)
        {
            MiniJsonData data = new MiniJsonData(item);
            switch (RewardCode.GetRewardType((string)data["ic"]))
            {
                case RewardType.Material:
                    ApplyMaterial(data, materials.CardMaterials, MaterialManager.UpMaterial, MaterialManager.AddMaterial);
                    break;
                case RewardType.CardChip:
                    ApplyMaterial(data, materials.CardChips, MaterialManager.UpCardChip, MaterialManager.AddCardChip);
                    break;
                case RewardType.EquipChip:
                    ApplyMaterial(data, materials.EquipChips, MaterialManager.UpEquipChip, MaterialManager.AddEquipChip);
                    break;
                case RewardType.Chest:
                    {
                        int iid = (int)data["iid"];
                        if (FindMaterial(materials.Chests, iid) != null)
                        {
                            MaterialManager.UpChests(iid, (int)data["in"]);
                        }
                        else if ((int)data["in"] > 0)
                        {
                            CardMaterial chest = new CardMaterial();
                            chest.ChestDeserialize(data);
                            MaterialManager.AddChests(chest);
                        }
                        break;
                    }
                case RewardType.Gem:
                    {
                        int iid = (int)data["iid"];
                        if (materials.Gems.Exists(g => g.ID == iid))
                        {
                            MaterialManager.UpGems(iid, (int)data["in"]);
                        }
                        else if ((int)data["in"] > 0)
                        {
                            Gem gem = new Gem();
                            gem.Deserialize(data);
                            MaterialManager.AddGems(gem);
                        }
                        break;
                    }
                case RewardType.Equip:
                    {
                        UserEquipCard equips = Global.GetInstance().equipcards;
                        int iid = (int)data["iid"];
                        EquipCard equip = equips.dataList == null ? null : equips.dataList.Find(e => e.ID == iid);
                        if (equip != null)
                        {
                            equip.UpDataDeserialize(data);
                        }
                        else
                        {
                            equip = new EquipCard();
                            equip.UpDataDeserialize(data);
                            equips.AddEquip(equip);
                        }
                        break;
                    }
            }
        }
    }

    private delegate void UpMaterialFun(int materialID, int count);
    private delegate void AddMaterialFun(CardMaterial material);

    private static void ApplyMaterial(MiniJsonData data, List<CardMaterial> list, UpMaterialFun up, AddMaterialFun add)
    {
        int iid = (int)data["iid"];
        if (FindMaterial(list, iid) != null)
        {
            up(iid, (int)data["in"]);
        }
        else if ((int)data["in"] > 0)
        {
            CardMaterial material = new CardMaterial();
            material.Deserialize(data);
            add(material);
        }
    }

    private static CardMaterial FindMaterial(List<CardMaterial> list, int iid)
    {
        return list == null ? null : list.Find(m => m.ID == iid);
    }

    /// <summary>
    /// Removes a whole stack (material, chest, chip or gem) by its id.
    /// </summary>
    private static void RemoveBagItem(int id)
    {
        MaterialManager materials = MaterialManager.GetInstance();
        if (FindMaterial(materials.CardMaterials, id) != null)
        {
            MaterialManager.UpMaterial(id, 0);
        }
        else if (FindMaterial(materials.Chests, id) != null)
        {
            MaterialManager.UpChests(id, 0);
        }
        else if (FindMaterial(materials.CardChips, id) != null)
        {
            MaterialManager.UpCardChip(id, 0);
        }
        else if (FindMaterial(materials.EquipChips, id) != null)
        {
            MaterialManager.UpEquipChip(id, 0);
        }
        else if (materials.Gems.Exists(g => g.ID == id))
        {
            MaterialManager.UpGems(id, 0);
        }
    }

    #endregion

    /// <summary>
    /// 一次调用：its answer or its failure is handed on once.
    /// </summary>
    private class NetCall
    {
        private NetSenderUrl sendUrl;
        private callback fun;
        private bool mainCallback;
        private bool answered;

        public NetCall(NetSenderUrl sendUrl, callback fun, bool mainCallback)
        {
            this.sendUrl = sendUrl;
            this.fun = fun;
            this.mainCallback = mainCallback;
        }

        /// <summary>
        /// HttpHelper's answer (network thread). An answer after the failure was reported is dropped.
        /// </summary>
        public void OnAnswer(string text, NetSenderUrl url)
        {
            lock (this)
            {
                if (answered || sendUrl.IsOver)
                {
                    return;
                }
                answered = true;
            }
            NetTimeOut = false;
            Deliver(new NetReceive(text), fun, mainCallback);
        }

        /// <summary>
        /// Runs on the main thread until the answer comes, HttpHelper reports the request failed, or
        /// AnswerWaitSeconds pass (a failure HttpHelper does not report, e.g. chat polling).
        /// </summary>
        public IEnumerator WaitAnswer()
        {
            while (!answered)
            {
                if (TakeTimeOut())
                {
                    if (MarkOver())
                    {
                        OnTimeOut();
                    }
                    yield break;
                }
                if ((DateTime.Now - sendUrl.time).TotalSeconds > AnswerWaitSeconds)
                {
                    yield break;
                }
                yield return null;
            }
        }

        private bool TakeTimeOut()
        {
            lock (TimeOutUrl)
            {
                return TimeOutUrl.Remove(sendUrl);
            }
        }

        private bool MarkOver()
        {
            lock (this)
            {
                if (answered)
                {
                    return false;
                }
                sendUrl.IsOver = true;
                return true;
            }
        }

        private void OnTimeOut()
        {
            if (sendUrl.type == TimeoutType.FunFail)
            {
                Deliver(NetReceive.TimeOut(), fun, mainCallback);
            }
            else
            {
                UIAlter.OpenFail();
            }
        }
    }

    #region 启动与账号

    /// <summary>
    /// 恢复网络默认状态：clears the timeout flag, the failed requests and the last command, as the
    /// load scene starts over.
    /// </summary>
    public static void SetDef()
    {
        NetTimeOut = false;
        lock (TimeOutUrl)
        {
            TimeOutUrl.Clear();
        }
        LastFunName = string.Empty;
    }

    /// <summary>
    /// 版本检查（版本服务器）：body is VersionUrl's data (clientVersion, userServerIp ...).
    /// </summary>
    public static void GetVersion(MonoBehaviour mono, SysPlatform platform, WebPlatform webPlatform, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("platform", platform.ToString());
        send.AddMessage("webPlatform", webPlatform.ToString());
        NetManager.CallServer(mono,
                   NetManager.server_version + "/user_center/version!getVersion", send, false, null,
                       fun);
    }

    /// <summary>
    /// 账号登录（用户中心）：body is UserAcc's data (regState, userId, userName ...).
    /// </summary>
    public static void Login(MonoBehaviour mono, string userName, string password, callback fun, TimeoutType outType)
    {
        NetSender send = new NetSender();
        send.AddMessage("userName", userName);
        send.AddMessage("password", password);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!login", send, false, null,
                       fun, outType);
    }

    /// <summary>
    /// 设备号登录（用户中心）：body is UserAcc's data; regState false when the device has no account.
    /// </summary>
    public static void TryIMEILogin(MonoBehaviour mono, string imei, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("imei", imei);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!imeiLogin", send, false, null,
                       fun);
    }

    /// <summary>
    /// 用设备号创建账号（用户中心）：body is UserAcc's data.
    /// </summary>
    public static void imeiCreateUser(MonoBehaviour mono, string imei, string webPlatform, string version, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("imei", imei);
        send.AddMessage("webPlatform", webPlatform);
        send.AddMessage("version", version);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!imeiCreate", send, false, null,
                       fun);
    }

    /// <summary>
    /// 渠道 SDK 登录（用户中心）：body is UserAcc's data.
    /// </summary>
    public static void SDKLogin(MonoBehaviour mono, string tokenKey, string imei, WebPlatform webPlatform, string version, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("tokenKey", tokenKey);
        send.AddMessage("imei", imei);
        send.AddMessage("webPlatform", webPlatform.ToString());
        send.AddMessage("version", version);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!sdkLogin", send, false, null,
                       fun);
    }

    /// <summary>
    /// 删除设备号的账号（用户中心）：body {"state":bool}.
    /// </summary>
    public static void DelUserData(MonoBehaviour mono, string imei, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("imei", imei);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!delete", send, false, null,
                       fun);
    }

    /// <summary>
    /// 绑定账号（用户中心）：binds the logged-in account to userName/password; body 1 on success.
    /// </summary>
    public static void BindUser(MonoBehaviour mono, string userName, string password, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("userId", Global.GetInstance().useracc.userid);
        send.AddMessage("userName", userName);
        send.AddMessage("password", password);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!bind", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 修改密码（用户中心）：body 1 on success, when oldPassword is right.
    /// </summary>
    public static void ResetPassword(MonoBehaviour mono, string password, string oldPassword, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("userId", Global.GetInstance().useracc.userid);
        send.AddMessage("password", password);
        send.AddMessage("oldPassword", oldPassword);
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/user!resetPassword", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 服务器列表（用户中心）：body is the list of ServerInfo data.
    /// </summary>
    public static void GetServerList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/server!getList", send, false, null,
                       fun);
    }

    /// <summary>
    /// 进入游戏服务器：body {"sessionId":..,"playerDto":{..}}, or {"playerDto":null,"names":[..]}
    /// when the account has no role on this server yet.
    /// </summary>
    public static void EnterGame(MonoBehaviour mono, int serverId, int userId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("serverId", serverId);
        send.AddMessage("userId", userId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!enterGame", send, false, null,
                       fun);
    }

    /// <summary>
    /// 创建角色：body {"sessionId":..,"playerDto":{..}}.
    /// </summary>
    public static void CreateRole(MonoBehaviour mono, int userId, string name, int job, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("userId", userId);
        send.AddMessage("name", name);
        send.AddMessage("job", job);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!create", send, false, null,
                       fun);
    }

    /// <summary>
    /// 随机名字：body {"names":[..]}.
    /// </summary>
    public static void GetRandomName(MonoBehaviour mono, bool isMale, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("isMale", isMale);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!getRandomName", send, false, null,
                       fun);
    }

    /// <summary>
    /// 进入后的首批数据：body {"guideInfo","aptitudeInfo","dailyCheckInfo","dailyRewardList",
    /// "taskInfo", optional "activeInfo"}.
    /// </summary>
    public static void FirstGetInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!firstGetInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 心跳：body {"serverTime":..}. A failed beat goes to fun, so the next check sends again.
    /// </summary>
    public static void GameHeart(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!heart", send, false, Global.GetInstance().useracc.sessionId,
                       fun, TimeoutType.FunFail);
    }

    /// <summary>
    /// 是否需要刷新缓存：body "true"/"false"; errCount 1001 when the session's data is stale.
    /// A failed request goes to fun, which then returns to the load scene.
    /// </summary>
    public static void CheckRefresh(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!checkRefresh", send, false, Global.GetInstance().useracc.sessionId,
                       fun, TimeoutType.FunFail);
    }

    /// <summary>
    /// 上报错误日志; a failed report opens no alert. Nothing is sent while requests are failing
    /// (NetTimeOut): the failure's own error log would otherwise report itself over and over.
    /// </summary>
    public static void SendLog(MonoBehaviour mono, string log, callback fun)
    {
        if (NetTimeOut)
        {
            return;
        }
        NetSender send = new NetSender();
        send.AddMessage("log", log);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/system!log", send, false, Global.GetInstance().useracc.sessionId,
                       fun, TimeoutType.FunFail);
    }

    /// <summary>
    /// 服务器公告：body is the list of ServerNoteItem data. Asked on the login screen, before a
    /// server is chosen, so it comes from the user centre.
    /// </summary>
    public static void GetServerNote(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_center + "/note!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 活动信息：body is the list of activities.
    /// </summary>
    public static void GetActiveInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/active!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 本地通知内容：body is the list of NotificationMessageItem data.
    /// </summary>
    public static void GetNotificationMsg(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/notification!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 新消息状态：body is NewStateItem's data.
    /// </summary>
    public static void GetNewState(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!getNewState", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 新手引导进度：body is the saved guide string, empty when none is saved.
    /// </summary>
    public static void GetGuideInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guide!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 保存新手引导进度
    /// </summary>
    public static void UpdateGuideInfo(MonoBehaviour mono, string guideInfo, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("guideInfo", guideInfo);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guide!update", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 意见反馈
    /// </summary>
    public static void FeedBack(MonoBehaviour mono, string msg, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("msg", msg);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/system!feedBack", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 兑换码领奖：body is the list of reward items.
    /// </summary>
    public static void GetCodeReward(MonoBehaviour mono, string code, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("code", code);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/system!getCodeReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 改名、转职的价格：body {"cnGold","cnLv","ccGold","ccLv"}.
    /// </summary>
    public static void GetChangeInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!getChangeInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 改名
    /// </summary>
    public static void ChangeName(MonoBehaviour mono, string name, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("name", name);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!changeName", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 转职：new name and the new job's static id.
    /// </summary>
    public static void ChangeJob(MonoBehaviour mono, string name, int staticId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("name", name);
        send.AddMessage("staticId", staticId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!changeJob", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 玩家基本信息：body {"baseInfoDto":{..}}.
    /// </summary>
    public static void GetBaseUserInfo(MonoBehaviour mono, int userid, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("objId", userid);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!getBaseInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 上传头像（JPG 的 base64）：body 1 on success.
    /// </summary>
    public static void UpLoadUserHeader(MonoBehaviour mono, string img, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("img", img);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!upLoadHeader", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 确认使用上传的头像：body 1 on success.
    /// </summary>
    public static void EnterChgHeader(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!enterChgHeader", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 恢复默认头像
    /// </summary>
    public static void RestoreDefHeader(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!restoreDefHeader", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 举报头像
    /// </summary>
    public static void ReportPhoto(MonoBehaviour mono, int playerId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("objId", playerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!reportPhoto", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion
}
