/*
 * Wraps the guild server actions as static calls that each build a NetSender, add their named
 * fields, and send them through CallServer to server_user_game plus an action path, with the
 * session id taken from Global and false as the fourth argument. Most methods hand the raw reply
 * straight to the caller's callback. ExitGuild, GuildChgJob and Cheer pass their own lambda
 * instead and reduce the reply to a bool or an int before calling the caller's delegate. ExitGuild
 * is the only method that changes shared client state: it clears Global's userGuild and guildID
 * after the player leaves.
 */
using UnityEngine;

/// <summary>
/// 公会（粉丝团）相关的服务器调用
/// </summary>
public partial class NetManager
{
    #region 公会列表、创建与加入

    /// <summary>
    /// 按名称查找公会，分页返回；body 含 list 与 totalPageNum。
    /// </summary>
    public static void GetGuildList(MonoBehaviour mono, string name, int page, callback fun)
    {
        // Both GetGuildList overloads use the guild!getList action. This one adds a "name" filter,
        // while the page-only overload leaves the key out entirely, which per the summaries gives
        // the recommended list instead of a search.
        NetSender send = new NetSender();
        send.AddMessage("name", name);
        send.AddMessage("page", page);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 推荐公会列表，分页返回；body 含 list 与 totalPageNum。
    /// </summary>
    public static void GetGuildList(MonoBehaviour mono, int page, callback fun)
    {
        NetSender send = new NetSender();
        // Only "page" is sent. Because there is no "name" key, the same getList action answers
        // with recommendations rather than matches.
        send.AddMessage("page", page);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 创建公会；body 是新公会的信息。
    /// </summary>
    public static void CreateGuild(MonoBehaviour mono, callback fun)
    {
        // No fields are added, so only the session id identifies the player creating the guild.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!create", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 申请加入公会；成功时 body 为 "1"。
    /// </summary>
    public static void ApplyGuild(MonoBehaviour mono, int guildId, callback fun)
    {
        NetSender send = new NetSender();
        // The target guild is the only field. ApplyGuild and CanCelApplyGuild send the same key to
        // different actions.
        send.AddMessage("guildId", guildId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!apply", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 取消加入申请；成功时 body 为 "1"。
    /// </summary>
    public static void CanCelApplyGuild(MonoBehaviour mono, int guildId, callback fun)
    {
        NetSender send = new NetSender();
        send.AddMessage("guildId", guildId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!cancelApply", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 处理入会申请：type 1 同意、0 拒绝、2 清空全部申请（playerId 为 0）；成功时 body 为 "1"。
    /// </summary>
    public static void AgreeJoinGuild(MonoBehaviour mono, int type, int playerId, callback fun)
    {
        NetSender send = new NetSender();
        // type selects the decision. For type 2 (clear all applications) playerId is still sent,
        // as 0, because the key is added unconditionally.
        send.AddMessage("type", type);
        send.AddMessage("playerId", playerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!agreeJoin", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 退出公会（playerId 为 0）或踢出成员（playerId 为成员）。成功时 body 为 "1"；
    /// 自己退出成功后清掉本地的公会数据。
    /// </summary>
    public static void ExitGuild(MonoBehaviour mono, int playerId, OnFinish onBack)
    {
        NetSender send = new NetSender();
        // playerId 0 means the caller leaves; any other value kicks that member. The lambda below
        // captures the same value to decide whether to wipe local data.
        send.AddMessage("playerId", playerId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!exit", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           // Success needs both a completed request and the exact body "1". Any
                           // other body counts as failure, even when the request itself completed.
                           if (receive.isComplate && receive.body.strData == "1")
                           {
                               // Only a self-exit clears local data. Kicking someone leaves
                               // userGuild and guildID as they were, because the caller is still a
                               // member.
                               if (playerId == 0)
                               {
                                   // Local state is reset before onBack runs, so the callback
                                   // already sees the player as having no guild, with guildID set
                                   // to 0.
                                   Global.GetInstance().userGuild.Clear();
                                   Global.GetInstance().user.guildID = 0;
                               }
                               onBack(true);
                           }
                           else
                           {
                               // A failed request and a refused exit both arrive here with false,
                               // so onBack cannot tell the two apart.
                               onBack(false);
                           }
                       });
    }

    /// <summary>
    /// 解散公会；成功时 body 为 "1"。
    /// </summary>
    public static void DismissGuild(MonoBehaviour mono, int type, callback fun)
    {
        NetSender send = new NetSender();
        // type is passed through uninterpreted; this method adds no meaning to it.
        send.AddMessage("type", type);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!dismiss", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 本公会信息与管理

    /// <summary>
    /// 自己所在公会的信息；不在公会时 body 是一个字符串。
    /// </summary>
    public static void GetMeGuildInfo(MonoBehaviour mono, callback fun)
    {
        // The body is not parsed here. Callers must handle both the guild-info shape and the plain
        // string that comes back when the player belongs to no guild.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getMyInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 成员列表（isApply 为 true 时是申请列表）；body 是成员列表。
    /// </summary>
    public static void GetMemberList(MonoBehaviour mono, bool isApply, callback fun)
    {
        NetSender send = new NetSender();
        // The bool is sent as 1 or 0. For example, isApply true sends 1 and asks for the
        // application list instead of the member list.
        send.AddMessage("isApply", isApply ? 1 : 0);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getMemberList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 任免成员职位；回调得到新职位的 int 值，失败时为 0。
    /// </summary>
    public static void GuildChgJob(MonoBehaviour mono, int playerId, GuildJobType jobType, OnBackData onBack)
    {
        NetSender send = new NetSender();
        send.AddMessage("playerId", playerId);
        // The enum is sent as its int value, which is the same form the server returns on success.
        send.AddMessage("jobType", (int)jobType);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!changeJob", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           int job;
                           // TryParse guards against a body that is not a number. A completed
                           // reply with body "3" calls onBack(3); a body such as "ok", or an
                           // incomplete request, falls through to onBack(0).
                           if (receive.isComplate && int.TryParse(receive.body.strData, out job))
                           {
                               onBack(job);
                           }
                           else
                           {
                               // Every failure path, whether the request was incomplete or the
                               // body could not be parsed, yields 0 rather than an error.
                               onBack(0);
                           }
                       });
    }

    /// <summary>
    /// 修改公会文字：type 1 签名、2 公告；成功时 body 为 "1"。
    /// </summary>
    public static void GuildEditInfo(MonoBehaviour mono, string info, int type, callback fun)
    {
        NetSender send = new NetSender();
        // info is the raw text, and type decides which field it replaces (1 signature, 2
        // announcement). No length or content checks happen on this side.
        send.AddMessage("info", info);
        send.AddMessage("type", type);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!editInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 公会升级；成功时 body 为 "1"。
    /// </summary>
    public static void GuildLvUp(MonoBehaviour mono, callback fun)
    {
        // Level-up sends no fields; the session alone determines whose guild is upgraded.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!levelUp", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 公会动态：type 1 公会动态、2 成员动态；body 是动态列表。
    /// </summary>
    public static void GetGuildMovement(MonoBehaviour mono, int type, callback fun)
    {
        NetSender send = new NetSender();
        // type 1 fetches guild-wide movements and 2 fetches member movements; the value is not
        // range-checked here.
        send.AddMessage("type", type);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getMovement", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 给全体成员发邮件；成功时 body 为 "1"。
    /// </summary>
    public static void GuildSendMails(MonoBehaviour mono, string content, callback fun)
    {
        NetSender send = new NetSender();
        // A single request carries the text, and it goes to every member.
        send.AddMessage("content", content);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!sendMails", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 公会技能与膜拜

    /// <summary>
    /// 公会技能列表；body 是技能列表。
    /// </summary>
    public static void GetGuildSkills(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getSkills", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 研究（升级）公会技能。
    /// </summary>
    public static void GuildSkillLvUp(MonoBehaviour mono, int skillId, callback fun)
    {
        NetSender send = new NetSender();
        // Only skillId is sent, and the reply is passed through unparsed to fun.
        send.AddMessage("skillId", skillId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!skillLevelUp", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 被膜拜的收益（isGet 为 true 时领取）；body 含 silver 与 worshipBeCount。
    /// </summary>
    public static void GetGuildWorship(MonoBehaviour mono, bool isGet, callback fun)
    {
        NetSender send = new NetSender();
        // With isGet false (sent as 0) the call only reports the pending silver and
        // worshipBeCount; with true (sent as 1) it also collects them.
        send.AddMessage("isGet", isGet ? 1 : 0);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!getWorship", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 膜拜；body 是今日已膜拜次数。
    /// </summary>
    public static void GuildWorship(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // id selects whom to worship. The returned count of today's worships lets callers update
        // their display without a separate query.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guild!worship", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 公会商店

    /// <summary>
    /// 公会商店的商品列表。
    /// </summary>
    public static void GetGuildShopList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Parameterless; the list comes back unparsed.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildShop!getList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 刷新公会商店的商品列表。
    /// </summary>
    public static void RefreshGuildShopList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Differs from GetGuildShopList only in the action path. Both calls carry only the session
        // id.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildShop!refresh", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 购买公会商店的商品；body 是新的商店信息及 bagList。
    /// </summary>
    public static void BuyGuildShopGoods(MonoBehaviour mono, int id, callback fun)
    {
        NetSender send = new NetSender();
        // id identifies the shop entry. Because the reply carries both the updated shop and
        // bagList, callers can refresh both from one response.
        send.AddMessage("id", id);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildShop!buy", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 公会副本

    /// <summary>
    /// 可开启的BOSS列表；body 是列表。
    /// </summary>
    public static void GetGuildOpenBossList(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Parameterless; it lists the bosses that can be opened.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!getOpenList", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 开启BOSS；body 是公会的BOSS信息。
    /// </summary>
    public static void GuildOpenBoss(MonoBehaviour mono, int bossId, callback fun)
    {
        NetSender send = new NetSender();
        // bossId picks which boss opens, and the reply is the guild's boss information.
        send.AddMessage("bossId", bossId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!open", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 当前BOSS的信息（旧版公会，只有一个BOSS）；body 含 bossDto。
    /// </summary>
    public static void GetGuildBossInfo(MonoBehaviour mono, callback fun)
    {
        // The parameterless overloads of GetGuildBossInfo, GuildBossExcite and ResetGuildBossCount
        // send no bossId, so they address the single boss of the old-style guild. Their int
        // overloads send the same action with "bossId" added.
        NetSender send = new NetSender();
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 指定BOSS的信息；body 含 bossDto。
    /// </summary>
    public static void GetGuildBossInfo(MonoBehaviour mono, int bossId, callback fun)
    {
        NetSender send = new NetSender();
        // Adding "bossId" to the same getInfo action selects one specific boss.
        send.AddMessage("bossId", bossId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 鼓舞（旧版公会）；body 是新的鼓舞次数。
    /// </summary>
    public static void GuildBossExcite(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Without a bossId, this excite applies to the old-style guild's only boss.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!excite", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 鼓舞指定BOSS；body 是新的鼓舞次数。
    /// </summary>
    public static void GuildBossExcite(MonoBehaviour mono, int bossId, callback fun)
    {
        NetSender send = new NetSender();
        // Same excite action as above, narrowed to bossId; the reply is the new excite count.
        send.AddMessage("bossId", bossId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!excite", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 重置挑战次数（旧版公会）；body 是新的已用次数。
    /// </summary>
    public static void ResetGuildBossCount(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Without a bossId, this reset applies to the old-style guild's only boss.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!resetCount", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 重置指定BOSS的挑战次数；body 是新的已用次数。
    /// </summary>
    public static void ResetGuildBossCount(MonoBehaviour mono, int bossId, callback fun)
    {
        NetSender send = new NetSender();
        // Same resetCount action as above, narrowed to bossId; the reply is the new used count.
        send.AddMessage("bossId", bossId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildBoss!resetCount", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    #endregion

    #region 公会战

    /// <summary>
    /// 公会战（资格赛、季后赛）的信息。
    /// </summary>
    public static void GetGuildWarInfo(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // No fields; the qualifier and playoff information arrive together in one body.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!getInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 报名公会战；body 与 GetGuildWarInfo 相同。
    /// </summary>
    public static void AddGuildWar(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // join returns the same shape as getInfo, so a caller can parse both replies with the same
        // code.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!join", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 指定公会的参战队伍列表。
    /// </summary>
    public static void GetGuildWarTeamInfo(MonoBehaviour mono, int guildId, callback fun)
    {
        NetSender send = new NetSender();
        // guildId can name any guild, so the team list is not limited to the player's own.
        send.AddMessage("guildId", guildId);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!getTeamInfo", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 自己公会的公会战阵容。
    /// </summary>
    public static void GetGuildBattleFormation(MonoBehaviour mono, callback fun)
    {
        NetSender send = new NetSender();
        // Parameterless; the session determines which guild's formation is returned.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!getFormation", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 保存公会战阵容：fight 为以 ";" 分隔的站位，matrix 为阵法ID。
    /// </summary>
    public static void UpdateGuildBattleFormation(MonoBehaviour mono, string fight, int matrix, callback fun)
    {
        NetSender send = new NetSender();
        // fight is a ";"-separated list of positions, sent as given; its format is not checked
        // here.
        send.AddMessage("fight", fight);
        // matrix is the formation method ID that is saved with the positions.
        send.AddMessage("matrix", matrix);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!updateFormation", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 季后赛某一轮的对阵记录。
    /// </summary>
    public static void GetPlayoffs(MonoBehaviour mono, PlayoffsType type, callback fun)
    {
        NetSender send = new NetSender();
        // The enum's int value selects which playoff round is returned.
        send.AddMessage("type", (int)type);
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!getPlayoffs", send, false, Global.GetInstance().useracc.sessionId,
                       fun);
    }

    /// <summary>
    /// 为公会助威（消耗鲜花）；成功时 body 为 "1"。
    /// </summary>
    public static void Cheer(MonoBehaviour mono, int guildId, OnFinish onBack)
    {
        NetSender send = new NetSender();
        send.AddMessage("guildId", guildId);
        // Unlike the raw-callback methods, Cheer turns the reply into a bool before calling
        // onBack.
        NetManager.CallServer(mono,
                   NetManager.server_user_game + "/guildWar!cheer", send, false, Global.GetInstance().useracc.sessionId,
                       (receive) =>
                       {
                           // true only when the request completed and the body is exactly "1",
                           // which is the same test ExitGuild uses; any other outcome reports
                           // false.
                           onBack(receive.isComplate && receive.body.strData == "1");
                       });
    }

    #endregion
}
