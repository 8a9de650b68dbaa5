using UnityEngine;

/// <summary>
/// 副本、战斗、巴别塔、星战 boss 与竞技场挑战相关的服务器调用
/// </summary>
public partial class NetManager
{
    #region 副本

    /// <summary>
    /// 副本进度：body {"process":{..}}.
    /// </summary>
    public static void GetUserCopy(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!getProcess", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 副本各关卡的星级和次数：body is the list of the copy's level data.
    /// </summary>
    public static void GetCopyExInfo(MonoBehaviour mono, int copyId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("copyId", copyId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!getExInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 活动副本：body is the list of ActiveCopyItem data.
    /// </summary>
    public static void GetActiveCopyList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!getActiveList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 扫荡关卡 count times.
    /// </summary>
    public static void RaidsCopyLevel(MonoBehaviour mono, int levelId, int count, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("levelId", levelId);
        send.AddMessage("count", count);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!raids", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 重置关卡 boss 次数
    /// </summary>
    public static void ResetBossCount(MonoBehaviour mono, int levelId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("levelId", levelId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!resetBossCount", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 战斗回放 of type 1 (copy fight) or 2 (boss fight): body is the fight.
    /// </summary>
    public static void FightRecord(MonoBehaviour mono, int id, int type, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        send.AddMessage("type", type);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!getFightRecord", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 副本战斗 of the level copyId with formation flag; helperId and listId are sent only when not
    /// -1 (none). body is the Battlefield data.
    /// </summary>
    public static void GetBattlefield(MonoBehaviour mono, int copyId, int flag, int helperId, int listId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("copyId", copyId);
        send.AddMessage("flag", flag);
        if (helperId != -1)
        {
            send.AddMessage("helperId", helperId);
        }
        if (listId != -1)
        {
            send.AddMessage("listId", listId);
        }
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/copy!fight", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 巴别塔

    /// <summary>
    /// 挑战当前层：body is the fight.
    /// </summary>
    public static void AttackBabel(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!attack", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 巴别塔信息：body is BabelInfoData's and BabelFightInfo's data.
    /// </summary>
    public static void GetBabelInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 领取通关宝箱：body is the list of rewards.
    /// </summary>
    public static void GetBabelReward(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!getReward", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 重置巴别塔：body as GetBabelInfo.
    /// </summary>
    public static void ResetBabel(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!reset", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 巴别塔阵容：ids is six slots' card IDs (0 empty) joined by commas; body 1 on success.
    /// </summary>
    public static void UpdateBabelFormation(MonoBehaviour mono, string ids, int matrixMethodId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("ids", ids);
        send.AddMessage("matrixMethodId", matrixMethodId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!updateFormation", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 雇佣神将：body is the HireItem.
    /// </summary>
    public static void HirePlayer(MonoBehaviour mono, int cardId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("cardId", cardId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!hire", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 出租神将：ids joined by commas; body is the list of RentItem data.
    /// </summary>
    public static void RentPlayer(MonoBehaviour mono, string ids, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("ids", ids);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!rent", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 收回出租的神将：body is the silver earned.
    /// </summary>
    public static void DelRentPlayer(MonoBehaviour mono, int cardId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("cardId", cardId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!delRent", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 出租与雇佣信息：body is RentHireInfoData's data.
    /// </summary>
    public static void GetRentInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/babel!getRentInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 星战 boss

    /// <summary>
    /// 星战 boss 信息：body is StarVsBossInfo's data, or null when there is no boss.
    /// </summary>
    public static void GetStarBossInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/starBoss!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 上次战况：body is SVBOldInfo's data.
    /// </summary>
    public static void GetStarBossRecords(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/starBoss!getRecords", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 挑战星战 boss：body is the fight.
    /// </summary>
    public static void StarFightBoss(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/starBoss!fight", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 星战：body is the fight.
    /// </summary>
    public static void AttackStarWar(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/starBoss!attackWar", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 扫荡公会 boss the server picks: body {"bossState", ..}.
    /// </summary>
    public static void ScoutBossWar(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!scout", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 扫荡公会 boss bossId: body {"bossState", ..}.
    /// </summary>
    public static void ScoutBossWar(MonoBehaviour mono, int bossId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("bossId", bossId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!scout", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 竞技场与打劫

    /// <summary>
    /// 挑战竞技场排名 ranking：body is the fight.
    /// </summary>
    public static void ArenaChallenge(MonoBehaviour mono, int ranking, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("ranking", ranking);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!challenge", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 竞技场商店：body is the list of ShopItem data.
    /// </summary>
    public static void GetArenaShopList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/arena!getShopList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 打劫客栈 id：body is the fight.
    /// </summary>
    public static void RobFight(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!robFight", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 打劫战况回放 id：body is the fight.
    /// </summary>
    public static void RobFightRecord(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/inn!getRobFight", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion
}
