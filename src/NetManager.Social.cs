/*
 * Wraps the game server's friend, chat, mail, assist and inn actions, plus a player action that
 * sets the signature. Each method posts its arguments as one JSON object through the six-argument
 * CallServer, to server_user_game plus an "area!action" path with the stored session header. Every
 * method except BuySpeaker hands fun the raw answer after any "update" entries are applied.
 * BuySpeaker copies the new horn count and gold into Global's user before reporting through
 * onBack. GetMyselfAssist and GetFansAssist are both overloaded: without playerId they fetch a
 * list, and with it they send an invitation.
 */
using UnityEngine;

/// <summary>
/// 好友、聊天、邮件、助战与客栈相关的服务器调用
/// </summary>
public partial class NetManager
{
    #region 好友

    /// <summary>
    /// 好友列表；body 含 friends。
    /// </summary>
    public static void GetUserFriend(MonoBehaviour mono, callback fun)
    {
        // As with every call here, a request that fails outright opens the load-fail alert through
        // TimeoutType.Fail, and fun is not called.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 请求加我为好友的列表；body 含 friends。
    /// </summary>
    public static void GetUserFriendAdd(MonoBehaviour mono, callback fun)
    {
        // Differs from GetUserFriend only in the action name, getAddList instead of getList.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!getAddList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 按名字查找玩家；body 含 friends。
    /// </summary>
    public static void GetFindFriends(MonoBehaviour mono, string name, callback fun)
    {
        NetSender send = new NetSender();
        // The name is sent as given, with no trimming or length check on this side.
        send.AddMessage("name", name);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!find", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 申请加好友：对方由 friendId 指定，friendName 与 message 可为空。
    /// </summary>
    public static void AddFriend(MonoBehaviour mono, string friendName, string message, int friendId, callback fun)
    {
        NetSender send = new NetSender();
        // All three pairs are always sent; friendId picks the player, so an empty friendName or
        // message still goes out under its key.
        send.AddMessage("friendName", friendName);
        send.AddMessage("message", message);
        send.AddMessage("friendId", friendId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!add", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 同意（agree 为 true）或拒绝好友申请。
    /// </summary>
    public static void AssentFriendAdd(MonoBehaviour mono, bool agree, int friendId, callback fun)
    {
        NetSender send = new NetSender();
        // agree is sent as the number 1 or 0, not as a JSON boolean: accepting player 12 posts
        // {"agree":1,"friendId":12}.
        send.AddMessage("agree", agree ? 1 : 0);
        send.AddMessage("friendId", friendId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!assent", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 删除好友；body 的 state 表示是否删除成功。
    /// </summary>
    public static void DelFriend(MonoBehaviour mono, int friendId, callback fun)
    {
        NetSender send = new NetSender();
        // Only the friend's id is sent; fun reads the body's state to learn whether the friend was
        // removed.
        send.AddMessage("friendId", friendId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/friend!del", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 修改个人签名。
    /// </summary>
    public static void UpdateSignature(MonoBehaviour mono, string signature, callback fun)
    {
        NetSender send = new NetSender();
        // Sent to player!updateSignature, not to a friend action, so a change to the friend paths
        // does not affect it.
        send.AddMessage("signature", signature);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/player!updateSignature", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 聊天

    /// <summary>
    /// 发送聊天；toPlayerId 为私聊对象（其他频道为 0）。body 与 GetChatMsg 相同：
    /// worldMsg、guildMsg、sysMsg、playerMsg。
    /// </summary>
    public static void SendChat(MonoBehaviour mono, string message, ChatType channel, int toPlayerId, callback fun)
    {
        NetSender send = new NetSender();
        // channel is cast to int, so the enum's number goes on the wire, not its name, and
        // renumbering ChatType changes what the server receives. toPlayerId is sent on every
        // channel.
        send.AddMessage("message", message);
        send.AddMessage("channel", (int)channel);
        send.AddMessage("toPlayerId", toPlayerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/chat!send", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 取新的聊天消息；body 含 hornGold、worldMsg、guildMsg、sysMsg、playerMsg。
    /// </summary>
    public static void GetChatMsg(MonoBehaviour mono, callback fun)
    {
        // Takes no arguments; besides the message lists, the body carries hornGold.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/chat!getMsg", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 购买喇叭。服务器回答玩家新的喇叭数（hornCount）与元宝（userGold、sysGold），
    /// 写入用户数据后回调，调用方从用户数据读取新数量。
    /// </summary>
    public static void BuySpeaker(MonoBehaviour mono, int count, OnFinish onBack)
    {
        NetSender send = new NetSender();
        // count is sent as the only pair; the answer is then handled here rather than passed on
        // raw.
        send.AddMessage("count", count);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/chat!buyHorn", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           // onBack(false) covers only an answer without isComplate; a request
                           // that fails outright opens the load-fail alert, and onBack is never
                           // called.
                           if (receive.isComplate)
                           {
                               User user = Global.GetInstance().user;
                               // Any "update" entries were applied before this lambda runs, so
                               // these body values are written last and are the ones that stay.
                               user.speaker = (int)receive.body["hornCount"];
                               // userGold and sysGold are written only when present: a body
                               // holding only hornCount 5 sets speaker to 5 and leaves both gold
                               // fields unchanged.
                               if (receive.body.hasKey("userGold"))
                               {
                                   user.gold = (int)receive.body["userGold"];
                               }
                               if (receive.body.hasKey("sysGold"))
                               {
                                   user.vgold = (int)receive.body["sysGold"];
                               }
                               Global.GetInstance().UpdateUserInfo(null);
                               // onBack(true) runs only after all the fields are set and
                               // UpdateUserInfo has been called, so the caller sees the new values
                               // when it reads them inside onBack.
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    #endregion

    #region 邮件

    /// <summary>
    /// 邮件列表；body 是邮件列表。
    /// </summary>
    public static void GetAllEmail(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/email!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 一封邮件的详细内容。
    /// </summary>
    public static void GetOneEmail(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // The id selects one mail for email!getOne; the same key is used by GiveEmailAtt for a
        // different action.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/email!getOne", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 发送邮件：可附赠元宝（gold）与鲜花（flower），reId 为所回复的邮件（0 为新邮件）。
    /// </summary>
    public static void SendEmail(MonoBehaviour mono, int toId, string contant, int gold, int flower, string attachment, int reId, callback fun)
    {
        NetSender send = new NetSender();
        // The key "contant" is sent exactly as spelled and must match the server's key. All six
        // pairs go out on every call, including a gold or flower count of 0.
        send.AddMessage("toId", toId);
        send.AddMessage("contant", contant);
        send.AddMessage("gold", gold);
        send.AddMessage("flower", flower);
        send.AddMessage("attachment", attachment);
        send.AddMessage("reId", reId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/email!send", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 删除邮件：ids 为以逗号分隔的邮件ID，如 "3,7,9"。
    /// </summary>
    public static void DelEmail(MonoBehaviour mono, string ids, callback fun)
    {
        NetSender send = new NetSender();
        // ids is one string value, not a list: deleting mails 3, 7 and 9 posts {"ids":"3,7,9"}.
        send.AddMessage("ids", ids);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/email!del", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取邮件附件。
    /// </summary>
    public static void GiveEmailAtt(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // If the attachment's contents come back as "items" update entries, ApplyItems adds them
        // to the bag before fun runs.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/email!getAttachment", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 助战

    /// <summary>
    /// 我的助战（帮我助战的粉丝）列表。
    /// </summary>
    public static void GetMyselfAssist(MonoBehaviour mono, callback fun)
    {
        // This overload takes no playerId and calls assist!getMyself to fetch the list.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/assist!getMyself", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 请 playerId 为我助战；body 为状态值（1 成功）。
    /// </summary>
    public static void GetMyselfAssist(MonoBehaviour mono, int playerId, callback fun)
    {
        NetSender send = new NetSender();
        // Adding playerId selects this overload and the inviteMyself action, so dropping the
        // argument quietly fetches the list instead of inviting.
        send.AddMessage("playerId", playerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/assist!inviteMyself", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 粉丝团助战列表。
    /// </summary>
    public static void GetFansAssist(MonoBehaviour mono, callback fun)
    {
        // This overload takes no playerId and calls assist!getFans, the list action.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/assist!getFans", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 邀请粉丝团成员 playerId 助战；body 为状态值：1 成功、2 达到上限、3 不是同一个粉丝团。
    /// </summary>
    public static void GetFansAssist(MonoBehaviour mono, int playerId, callback fun)
    {
        NetSender send = new NetSender();
        // This overload calls assist!inviteFans. fun reads the numeric status in the body: 1 means
        // success, and 2 and 3 are the refusals listed in the summary.
        send.AddMessage("playerId", playerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/assist!inviteFans", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 客栈

    /// <summary>
    /// 客栈信息。
    /// </summary>
    public static void GetInnInfo(MonoBehaviour mono, callback fun)
    {
        // Sends no pairs; the request carries only the session header to inn!getInfo.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取客栈收益；body 含 innDto。
    /// </summary>
    public static void GetInnReward(MonoBehaviour mono, callback fun)
    {
        // Sends no pairs, like GetInnInfo, and fun finds innDto in the body.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 开始打工；body 是新的客栈信息。
    /// </summary>
    public static void StartInnWork(MonoBehaviour mono, int workId, callback fun)
    {
        NetSender send = new NetSender();
        // workId is the only pair, e.g. workId 2 posts {"workId":2} to inn!startWork.
        send.AddMessage("workId", workId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!startWork", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 搜索打劫对象；body 含 robSearchSilver 与 robDto。
    /// </summary>
    public static void SltInnRob(MonoBehaviour mono, callback fun)
    {
        // The search sends no pairs, so the server chooses the target; fun reads robSearchSilver
        // and robDto from the body.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!searchRob", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 诅咒。
    /// </summary>
    public static void InnCurse(MonoBehaviour mono, callback fun)
    {
        // Sends no pairs and names no target.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!curse", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 打劫战报列表。
    /// </summary>
    public static void GetRobFightRecord(MonoBehaviour mono, callback fun)
    {
        // Sends no pairs; fun gets the raw answer from inn!getRobRecord.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!getRobRecord", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion
}
