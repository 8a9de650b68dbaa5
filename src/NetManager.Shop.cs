/*
 * Wraps the game server's shop, payment, prayer, task, daily activity, sign-in and share actions,
 * with one static method per action. Each method puts its arguments into a NetSender and posts it
 * through the six-argument CallServer. The target is server_user_game plus an "area!action" path,
 * sent unzipped with the stored session id, and the caller's handler is passed on. The handler
 * gets the answer after any "update" entries are applied, on the main thread while isMainCallback
 * is true. A request that fails outright opens the load-fail alert instead of reaching the
 * handler. Only GetPayInfo handles its own answer.
 */
using UnityEngine;

/// <summary>
/// 商城、充值、祈福、任务、活动与分享相关的服务器调用
/// </summary>
public partial class NetManager
{
    #region 元宝商城

    /// <summary>
    /// 元宝商城的商品列表；body 是列表。
    /// </summary>
    public static void GetGoldShopList(MonoBehaviour mono, callback fun)
    {
        // An empty NetSender still yields a request body from send.ToJson(); passing null instead
        // would post no body at all.
        NetSender send = new NetSender();
        // server_user_game is read from Global at call time, and CallServer stores
        // "goldShop!getList" in LastFunName for error logs. iszip false keeps the body plain JSON,
        // and the sessionId header is left off when useracc.sessionId is empty.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/goldShop!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 购买元宝商城的商品；body 含 crit 与 shopDto。
    /// </summary>
    public static void BuyItem(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // The id becomes one JSON pair, so id 3 posts {"id":3} to goldShop!buy. The key is sent
        // exactly as written, so it must match the key the server reads.
        send.AddMessage("id", id);
        // If the answer carries "update" entries, such as "items" for new bag contents,
        // ApplyUpdate writes them into Global's data before fun runs, so fun already sees the
        // changed bag.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/goldShop!buy", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 神秘商店

    /// <summary>
    /// 神秘商店的商品列表。
    /// </summary>
    public static void GetGoodsList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/sshop!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 刷新神秘商店的商品列表。
    /// </summary>
    public static void RefreshGoodsList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Differs from GetGoodsList only in the action name; both send an empty sender and pass
        // the raw answer to fun.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/sshop!refresh", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 购买神秘商店的商品；body 是新的商店信息及 bagList。
    /// </summary>
    public static void BuyGoods(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // Uses the same "id" key as BuyItem; only the sshop!buy path decides which shop's goods
        // the id refers to, so swapping the two calls sends the id to the other shop.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/sshop!buy", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 兑换：exchangeStr 形如 "ID:奖励类型:数量;"，可多项相连。
    /// </summary>
    public static void ExchangeDan(MonoBehaviour mono, string exchangeStr, callback fun)
    {
        NetSender send = new NetSender();
        // exchangeStr is sent unparsed as one string value. Several "ID:type:count;" entries are
        // joined end to end, each closed by its own semicolon, and the server splits them.
        send.AddMessage("exchangeStr", exchangeStr);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/sshop!exchangeDan", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 充值

    /// <summary>
    /// 充值项目、礼包与月卡的信息，读入 payInfo。
    /// </summary>
    public static void GetPayInfo(MonoBehaviour mono, PayInfo payInfo, OnFinish onBack)
    {
        NetSender send = new NetSender();
        // Unlike the other calls, the answer is handled here: the lambda fills the caller's
        // payInfo and reports only success or failure through onBack.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           // onBack(false) comes only from an answer that arrived without
                           // isComplate. A request that fails outright takes the TimeoutType.Fail
                           // path and opens the load-fail alert, so onBack is never called in that
                           // case.
                           if (receive.isComplate)
                           {
                               // payInfo is the caller's own object, filled in place before
                               // onBack(true), so the caller can read it inside onBack.
                               payInfo.Deserialize(receive.body);
                               onBack(true);
                           }
                           else
                           {
                               onBack(false);
                           }
                       });
    }

    /// <summary>
    /// 向服务器下单；body 是订单号。下单不等于已付款：是否到账只看服务器对验证请求的回答。
    /// </summary>
    public static void Pay(MonoBehaviour mono, int itemId, callback fun)
    {
        NetSender send = new NetSender();
        // The answer's body is the order id that PayCK, PayCKQQ and AppPayCK take as orderId;
        // creating the order grants nothing by itself.
        send.AddMessage("itemId", itemId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!order", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 问服务器订单是否已付款；body 的 state 为服务器的结论（PayState），回答原样交给调用方。
    /// </summary>
    public static void PayCK(MonoBehaviour mono, string orderId, callback fun)
    {
        NetSender send = new NetSender();
        // Only the order id is sent, and fun gets the raw answer, so the caller reads the body's
        // state to learn the server's verdict.
        send.AddMessage("orderId", orderId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!check", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// QQ 平台的付款验证：把平台支付回调的各段交给服务器验证；body 的 qqstate 为服务器的结论（0 为已付款）。
    /// </summary>
    public static void PayCKQQ(MonoBehaviour mono, string orderId, string openId, string openKey, string payToken,
                               string pf, string pfKey, string qqSessionId, string qqSessionType, int zoneId, callback fun)
    {
        NetSender send = new NetSender();
        // Nine pairs are sent, each under its own key; the key names are part of the request, so
        // renaming any one of them changes what the server receives.
        send.AddMessage("orderId", orderId);
        send.AddMessage("openId", openId);
        send.AddMessage("openKey", openKey);
        send.AddMessage("payToken", payToken);
        send.AddMessage("pf", pf);
        send.AddMessage("pfKey", pfKey);
        send.AddMessage("qqSessionId", qqSessionId);
        send.AddMessage("qqSessionType", qqSessionType);
        // zoneId goes out as a number, while the other eight values go out as strings exactly as
        // given.
        send.AddMessage("zoneId", zoneId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!checkQQ", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// App Store 的付款验证：把收据交给服务器验证；body 的 state 为服务器的结论（PayState）。
    /// </summary>
    public static void AppPayCK(MonoBehaviour mono, string orderId, string receipt, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("orderId", orderId);
        // Both values go in one JSON body, {"orderId":..,"receipt":..}, and the receipt is sent as
        // plain unzipped text because iszip is false.
        send.AddMessage("receipt", receipt);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!checkApp", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 没有商店支付的平台上的测试充值：由服务器决定是否发放，失败（服务器不允许）时 isComplate 为 false。
    /// </summary>
    public static void TestPay(MonoBehaviour mono, int itemId, callback fun)
    {
        NetSender send = new NetSender();
        // Sends the same "itemId" pair as Pay but to pay!testPay; there is no separate check step,
        // because this answer alone carries the server's decision.
        send.AddMessage("itemId", itemId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pay!testPay", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 祈福

    /// <summary>
    /// 祈福项目列表；body 是列表。
    /// </summary>
    public static void GetPrayInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pray!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 祈福 count 次；body 含 prayInfo 与奖励。
    /// </summary>
    public static void DoPray(MonoBehaviour mono, int id, int count, callback fun)
    {
        NetSender send = new NetSender();
        // Both pairs go in one body: id 2 with count 10 posts {"id":2,"count":10}, and count is
        // sent as given.
        send.AddMessage("id", id);
        send.AddMessage("count", count);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pray!doPray", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 广告祈福的信息。
    /// </summary>
    public static void GetAdPrayInfo(MonoBehaviour mono, callback fun)
    {
        // getAdInfo and getAdItem send no pairs; apart from the action name, the request carries
        // only the session header.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pray!getAdInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取广告祈福的奖励；body 含 reward 列表。
    /// </summary>
    public static void GetAdPrayItem(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/pray!getAdItem", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 任务

    /// <summary>
    /// 接任务。
    /// </summary>
    public static void GetTask(MonoBehaviour mono, int taskId, callback fun)
    {
        NetSender send = new NetSender();
        // If the answer carries "tasks" update entries, ApplyTasks sets them on usertask and
        // dispatches Event_TaskUpdate before fun runs.
        send.AddMessage("taskId", taskId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!accept", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取任务（主线、日常、成就）奖励；body 是奖励列表。
    /// </summary>
    public static void GetTaskReward(MonoBehaviour mono, int taskId, callback fun)
    {
        NetSender send = new NetSender();
        // Sends the same "taskId" key to task!getReward. A task returned in "tasks" with state 4
        // is removed from usertask, and a task in any other state is set on it or added.
        send.AddMessage("taskId", taskId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 完成当前的采集任务。
    /// </summary>
    public static void TaskCollect(MonoBehaviour mono, callback fun)
    {
        // No task id is sent; the request carries only the session header and the task!collect
        // action.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!collect", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 正在进行的全部任务；body 是列表。
    /// </summary>
    public static void GetAllDoTask(MonoBehaviour mono, callback fun)
    {
        // getAllDo, getActive and getAchievements differ only in the action name and each hands
        // fun a list body.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!getAllDo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 日常任务列表；body 是列表。
    /// </summary>
    public static void GetActiveTask(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!getActive", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 成就列表；body 是列表。
    /// </summary>
    public static void GetAchievements(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/task!getAchievements", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 活跃度与签到

    /// <summary>
    /// 每日活跃度信息。
    /// </summary>
    public static void GetDayActiveInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/dayActive!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取活跃度奖励；body 是奖励列表。
    /// </summary>
    public static void GetDayActiveItem(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // id picks the activity reward to claim; if bag changes arrive as "items" update entries,
        // they are applied before fun runs.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/dayActive!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 签到信息。
    /// </summary>
    public static void GetDayRewardInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/dayReward!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取今天的签到奖励；body 含 rewards。
    /// </summary>
    public static void GetDayRewardItem(MonoBehaviour mono, callback fun)
    {
        // Sends no pairs, unlike GetDayActiveItem: the request names no day, only the session.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/dayReward!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 分享

    /// <summary>
    /// 分享项目列表；body 是列表。
    /// </summary>
    public static void GetShareInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/share!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 各分享项目的完成情况。
    /// </summary>
    public static void GetShareCInfo(MonoBehaviour mono, callback fun)
    {
        // getCInfo differs from getInfo only in the action name; both send an empty sender.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/share!getCInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取分享奖励；body 含 shareInfo 与 reward。
    /// </summary>
    public static void GetShareReward(MonoBehaviour mono, int shareType, callback fun)
    {
        NetSender send = new NetSender();
        // shareType is the same int key that SendDoShare uses, and the path share!getReward is
        // what marks this as a claim rather than a report.
        send.AddMessage("shareType", shareType);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/share!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 报告完成了一次分享；body 是新的分享项目列表。
    /// </summary>
    public static void SendDoShare(MonoBehaviour mono, int shareType, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("shareType", shareType);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/share!doShare", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion
}
