/*
 * Each test drives one manager's server call against a local GameServer and checks what the
 * manager builds from the answer. The GameServer runs on a free port and serves JSON answer files
 * from a fresh temp directory. xUnit makes a new instance per test, so the constructor gives every
 * test its own server and directory, and Dispose tears both down and resets the shared statics.
 * Answers arrive asynchronously. Each handler stores its result in a nullable local, and the test
 * polls Engine until that local is set before asserting.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Server calls through NetManager.CallServer against the in-process stand-in server (which answers payment
/// actions unpaid); answers reach their handlers in the scene's Update.</summary>
public class NetTests : IDisposable
{
    /// <summary>
    /// Unique per test instance; the server reads the answer files the tests write here, and
    /// Dispose deletes it recursively.
    /// </summary>
    readonly string data = Directory.CreateTempSubdirectory("game-server-").FullName;
    readonly GameServer server;
    readonly MonoBehaviour scene;

    public NetTests()
    {
        // The persistent data path goes to a fixed folder under the temp path; unlike data, this
        // folder is shared by all tests and Dispose does not delete it.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-player"));
        Engine.Reset();
        // The current scene is Loading, matching the GameObject whose MonoMainScene is passed as
        // the scene to every call below.
        MonoMainScene.NowScene = ScenesID.Loading;
        scene = new GameObject("Loading").AddComponent<MonoMainScene>();
        // InGame.FreePort supplies the port, so tests do not depend on a fixed port being
        // available.
        server = new GameServer(InGame.FreePort(), data);
        server.Start();
        // NetManager builds its call URLs from this address, so every call in the tests reaches
        // this instance's server.
        Global.GetInstance().user_game_address = server.Address;
    }

    /// <summary>
    /// Undoes the constructor: stops the server, resets NetManager and Engine, and clears the scene
    /// and address, then removes the answer directory.
    /// </summary>
    public void Dispose()
    {
        server.Stop();
        NetManager.SetDef();
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
        Global.GetInstance().user_game_address = string.Empty;
        Directory.Delete(data, true);
    }

    /// <summary>
    /// Each step sleeps 5 before checking, which gives the server thread time to answer; if the
    /// condition is not met within the bound of 1000 given to Engine.RunUntil, the test fails with
    /// "no answer".
    /// </summary>
    static void RunUntil(Func<bool> answered)
    {
        Assert.True(Engine.RunUntil(() => { Thread.Sleep(5); return answered(); }, 1000), "no answer");
    }

    [Fact]
    public void GetArenaInfo_reads_the_answer_and_sorts_opponents_by_ranking()
    {
        // The opponents are written with rankings 9, 2, 4, out of order, so the sort is visible;
        // cdTime 90000 is expected to come back as 90 seconds.
        File.WriteAllText(Path.Combine(data, "arena.getInfo.json"),
            "{\"arenaMy\":{\"ranking\":5,\"playerId\":7,\"freeCount\":3,\"buyCount\":1,\"rewardFlag\":2,\"buyGold\":20,"
            + "\"clearCd\":3,\"clearGold\":10,\"cdTime\":90000,\"rewardTime\":0},"
            + "\"reward\":[],"
            + "\"list\":[" + Opponent(9, "c") + "," + Opponent(2, "a") + "," + Opponent(4, "b") + "]}");
        // Null means the handler has not run yet; the handler's bool tells success from failure.
        bool? ok = null;

        ArenaNetManager.GetArenaInfo(scene, r => ok = r);
        RunUntil(() => ok != null);

        // GetArenaInfo keeps its parsed result in the static arenaInfo rather than passing it to
        // the handler.
        ArenaInfo info = ArenaNetManager.arenaInfo;
        Assert.True(ok);
        Assert.Equal(5, info.Ranking);
        Assert.Equal(3, info.FreeCount);
        Assert.Equal(TimeSpan.FromSeconds(90), info.CDTime);
        // Rankings 9, 2, 4 come out as 2, 4, 9, and the first card is named "a", which shows that
        // whole entries moved and not only their rankings.
        Assert.Equal(new[] { 2, 4, 9 }, info.ArenaCards.ConvertAll(c => c.Ranking));
        Assert.Equal("a", info.ArenaCards[0].PlayerName);
    }

    /// <summary>
    /// Builds one opponent entry; playerId is 100 plus the ranking, so Opponent(2, "a") gets
    /// playerId 102 and every entry has a distinct id.
    /// </summary>
    static string Opponent(int ranking, string name)
    {
        return "{\"ranking\":" + ranking + ",\"playerId\":" + (100 + ranking) + ",\"playerName\":\"" + name
            + "\",\"level\":10,\"staticId\":1001,\"fightForce\":500,\"icon\":\"1\"}";
    }

    [Fact]
    public void A_call_with_no_answer_reaches_its_handler_as_a_failure_with_the_message()
    {
        // No answer file is written, so neither call has an answer.
        NetReceive receive = null;
        bool? ok = null;
        // Preset Ranking 8 lets the last assertion show that a failed GetArenaInfo keeps the old
        // arenaInfo instead of replacing it.
        ArenaNetManager.arenaInfo = new ArenaInfo { Ranking = 8 };

        // Both calls are issued before waiting, so they are in flight together; the raw CallServer
        // handler receives the whole NetReceive, including errmsg.
        NetManager.CallServer(scene, NetManager.server_user_game + "/arena!getList20", new NetSender(), false, "s1", r => receive = r);
        ArenaNetManager.GetArenaInfo(scene, r => ok = r);
        RunUntil(() => receive != null && ok != null);

        Assert.False(receive.isComplate);
        // The error message names the path that was called.
        Assert.Contains("arena!getList20", receive.errmsg);
        Assert.False(ok);
        Assert.Equal(8, ArenaNetManager.arenaInfo.Ranking);
    }

    [Fact]
    public void A_call_to_a_server_that_is_down_hands_the_heartbeat_a_timeout()
    {
        // The server stops before the call, so the heartbeat cannot connect and must end in the
        // timeout state.
        server.Stop();
        NetReceive receive = null;

        NetManager.GameHeart(scene, r => receive = r);
        RunUntil(() => receive != null);

        Assert.Equal(E_NetState.timeout, receive.state);
        Assert.False(receive.isComplate);
        // The timeout sets NetManager's NetTimeOut flag and leaves TimeOutUrl empty.
        Assert.True(NetManager.NetTimeOut);
        Assert.Empty(NetManager.TimeOutUrl);
    }

    [Fact]
    public void LoadUserCard_fills_the_players_cards_from_the_answer()
    {
        // Two heroes, hid 1 and hid 2; hero 2 has lv 8 and sid 2002, which the assertions look up
        // by FindCard(2).
        File.WriteAllText(Path.Combine(data, "hero.getList.json"),
            "[{\"hid\":1,\"lv\":10,\"exp\":100,\"ql\":3,\"ap\":100,\"lc\":1,\"lc2\":1,\"lc3\":1,\"sid\":1001,\"state\":0,\"sks\":[]},"
            + "{\"hid\":2,\"lv\":8,\"exp\":0,\"ql\":4,\"ap\":120,\"lc\":0,\"lc2\":0,\"lc3\":0,\"sid\":2002,\"state\":0,\"sks\":[]}]");
        bool? tables = null, ok = null;
        // The game tables are loaded first; here only completion is awaited and the result is not
        // asserted, unlike in LoadTables.
        InitHelper.LoadGameData(r => tables = r);
        RunUntil(() => tables != null);
        UserRoleCard cards = Global.GetInstance().rolecards;

        cards.LoadUserCard(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(2, cards.dataList.Count);
        Assert.Equal(8, cards.FindCard(2).Level);
        Assert.Equal(2002, cards.FindCard(2).StaticID);
        // There is no hid 3 in the answer, so FindCard returns null instead of throwing.
        Assert.Null(cards.FindCard(3));
    }

    [Fact]
    public void An_unpaid_purchase_shows_the_failure_and_credits_nothing()
    {
        // LoadFailMessage is set to a known text, so the alert label showing it proves that the
        // failure reached the UI.
        UIAlter alter = InGame.Build<UIAlter>(a => a.LoadFailMessage = "load failed");
        AddGoldUI shop = InGame.Build<AddGoldUI>(s => { });
        AddGoldItemCog item = InGame.Build<AddGoldItemCog>(i => i.mainUI = shop);
        // Recharge entry 3 priced 6 for 60 gold plus 6 extra; it is not expected to be credited.
        item.SetInfo(new Recharge { ID = 3, Money = 6, Gold = 60, AddGold = 6 });
        User user = Global.GetInstance().user;
        // gold 10 plus vgold 20 gives the total of 30 that GetAllGold must still report after the
        // purchase fails.
        user.gold = 10;
        user.vgold = 20;
        int vipLv = user.viplv, vipExp = user.vipExp;

        // Clicking the item opens the shop's buy message, and its enter button confirms the
        // purchase.
        UIEventListener.Get(item.buyClick).OnClick();
        UIEventListener.Get(shop.uiBuyMessage.btnEnter).OnClick();
        // Engine.RunUntil is called directly, so a missing failure is reported with its own
        // message instead of "no answer".
        bool shown = Engine.RunUntil(() => { Thread.Sleep(5); return alter.LabMessage.text == "load failed"; }, 1000);

        Assert.True(shown, "no failure shown");
        Assert.Equal(30, user.GetAllGold());
        Assert.Equal(vipLv, user.viplv);
        Assert.Equal(vipExp, user.vipExp);
    }

    /// <summary>
    /// Loads the game tables and asserts that the load succeeded; the later tests call this before
    /// parsing answers that refer to static ids.
    /// </summary>
    static void LoadTables()
    {
        bool? tables = null;
        InitHelper.LoadGameData(r => tables = r);
        RunUntil(() => tables != null);
        Assert.True(tables);
    }

    [Fact]
    public void GetGuildMemberList_sorts_fans_by_job_then_online_then_last_login_and_keeps_the_star()
    {
        // Player 2 has role 4 and comes first; among role 1, only player 3 is online and comes
        // next; offline players 4 and 1 follow with the later lastLoginTime first. The two login
        // strings differ in form, one with a time and one without.
        File.WriteAllText(Path.Combine(data, "guild.getMemberList.json"), "[" + Fan(1, 1, false, "2026-01-01 10:00:00", 30) + ","
            + Fan(2, 4, false, "2025-01-01", 1) + "," + Fan(3, 1, true, "2024-01-01", 5) + "," + Fan(4, 1, false, "2026-03-01", 1) + "]");
        LoadTables();
        // fansList is static and a previous test could have filled it, so it is reset before the
        // call.
        GuildDataManager.fansList = new System.Collections.Generic.List<GuildMember>();
        bool? ok = null;

        GuildDataManager.GetGuildMemberList(scene, false, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(new[] { 2, 3, 4, 1 }, GuildDataManager.fansList.ConvertAll(m => m.playerid));
        // Role 4 is read as the Star job, and StarMember holds that member, player 2.
        Assert.Equal(GuildJobType.Star, GuildDataManager.StarMember.guildJob);
        Assert.Equal(2, GuildDataManager.StarMember.playerid);
        // Player 1 was written with level 30, which ends up on the member's main card.
        Assert.Equal(30, GuildDataManager.GetFansByID(1).maincard.Level);
    }

    /// <summary>
    /// Builds one guild member entry; name is "f" followed by the id, and only role, id, online,
    /// login and level vary.
    /// </summary>
    static string Fan(int id, int role, bool online, string login, int lv)
    {
        return "{\"role\":" + role + ",\"playerId\":" + id + ",\"name\":\"f" + id + "\",\"icon\":\"1\",\"level\":" + lv
            + ",\"vipLevel\":0,\"classId\":1,\"staticId\":1001,\"onLine\":" + (online ? "true" : "false")
            + ",\"acceptFlowerNum\":0,\"starRanking\":0,\"bettleRanking\":0,\"signature\":\"\",\"fightForce\":0,"
            + "\"mainHeroForce\":0,\"guildExp\":0,\"lastLoginTime\":\"" + login + "\"}";
    }

    [Fact]
    public void LoadUserFriend_reads_the_friends_and_spells_out_their_team_bonuses()
    {
        // Friend 5's addEffect has two entries separated by ';'. The one with the extra ":1" field
        // comes out with a percent sign and the other as a plain number, joined by a newline.
        // Friend 6's empty addEffect gives an empty string.
        File.WriteAllText(Path.Combine(data, "friend.getList.json"), "{\"friends\":["
            + "{\"friendId\":5,\"name\":\"a\",\"icon\":\"1\",\"level\":12,\"vipLevel\":1,\"intimacy\":40,\"onLine\":true,"
            + "\"staticId\":1001,\"addEffect\":\"att:50;crit:10:1\",\"helpCount\":2},"
            + "{\"friendId\":6,\"name\":\"b\",\"icon\":\"1\",\"level\":3,\"vipLevel\":0,\"intimacy\":0,\"onLine\":false,"
            + "\"staticId\":1001,\"addEffect\":\"\",\"helpCount\":0}]}");
        LoadTables();
        UserFriend friends = Global.GetInstance().userfriend;
        bool? ok = null;

        friends.LoadUserFriend(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(2, friends.friendlist.Count);
        Assert.Equal("攻击 + 50\n暴击 + 10%", friends.GetFriend(5).AddProperty);
        Assert.Equal(12, friends.GetFriend(5).maincard.Level);
        Assert.Equal(string.Empty, friends.GetFriend(6).AddProperty);
        // No friend 7 was sent, so the lookup returns null.
        Assert.Null(friends.GetFriend(7));
    }

    [Fact]
    public void LoadUserTask_splits_the_tasks_by_state_and_finds_the_main_task()
    {
        // Task states 0, 2 and 3: the state-2 task becomes the current one, the state-3 task can
        // be handed in, none can be taken, and the state-0 task 9 is what GetMainTask returns.
        File.WriteAllText(Path.Combine(data, "task.getAllDo.json"),
            "[{\"taskId\":9,\"taskState\":0,\"taskType\":1,\"staticId\":4,\"taskNum\":\"0\"},"
            + "{\"taskId\":7,\"taskState\":2,\"taskType\":1,\"staticId\":2,\"taskNum\":\"0,5\"},"
            + "{\"taskId\":8,\"taskState\":3,\"taskType\":1,\"staticId\":3,\"taskNum\":\"1\"}]");
        LoadTables();
        UserTask tasks = Global.GetInstance().usertask;
        bool? ok = null;

        tasks.LoadUserTask(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.True(tasks.loadok);
        Assert.Equal(3, tasks.Count);
        Assert.Empty(tasks.CanGetTask);
        Assert.Equal(7, Assert.Single(tasks.NowTask).ID);
        Assert.Equal(8, Assert.Single(tasks.CanFinishTask).ID);
        Assert.Equal(9, tasks.GetMainTask().ID);
        // The rate text "0/1" comes from taskNum "0,5" together with the loaded task table.
        Assert.Equal("0/1", tasks.NowTask[0].ToRateString());
    }

    [Fact]
    public void LoadUserCopy_reads_the_progress_and_selects_the_current_chapter_copy_and_level()
    {
        // currAreaId, currPowerId and currPowerPointId select chapter 1, copy 11 and level 1102.
        // RaidsLimit 3 equals maxClearCount 5 minus clearCount 2.
        File.WriteAllText(Path.Combine(data, "copy.getProcess.json"), "{\"process\":{\"currAreaId\":1,\"currPowerId\":11,"
            + "\"currPowerPointId\":1102,\"clearCount\":2,\"maxClearCount\":5,\"resetGold\":20,\"resetCount\":1}}");
        LoadTables();
        // A fresh UserCopy instead of a global one, so no earlier progress is present.
        UserCopy copy = new UserCopy();
        bool? ok = null;

        copy.LoadUserCopy(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(1, copy.selectchapter.nowid);
        Assert.Equal(11, copy.selectcopy.nowid);
        Assert.Equal(1102, copy.selectlevel.nowid);
        Assert.Equal("1/3", copy.MakeScheduleText(copy.selectcopy));
        // Copy 12 of the same chapter has no progress yet and shows "0/0".
        Assert.Equal("0/0", copy.MakeScheduleText(copy.selectchapter.FindCopyDataByID(12)));
        Assert.Equal(3, copy.RaidsLimit);
    }

    [Fact]
    public void LoadNetData_sorts_the_bag_into_equipment_materials_and_chests_and_skips_other_codes()
    {
        // Four item codes: equip goes to the equipment cards, material and chest go to the
        // materials, and skill_chip is skipped. The "in" field is the count, 5 for material 3001
        // and 2 for chest 6001.
        File.WriteAllText(Path.Combine(data, "bag.getList.json"), "[{\"ic\":\"chest\",\"iid\":3,\"sid\":6001,\"in\":2},"
            + "{\"ic\":\"equip\",\"iid\":1,\"sid\":5003,\"istar\":1,\"hid\":0,\"istate\":0},"
            + "{\"ic\":\"material\",\"iid\":2,\"sid\":3001,\"in\":5},{\"ic\":\"skill_chip\",\"iid\":4,\"sid\":3002,\"in\":1}]");
        LoadTables();
        bool? ok = null;

        MaterialManager.LoadNetData(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(5003, Assert.Single(Global.GetInstance().equipcards.dataList).StaticID);
        Assert.Equal(5, MaterialManager.GetMaterial(3001).Count);
        Assert.Null(MaterialManager.GetMaterial(3002));
        // GetAllMaterial lists material 3001 before chest 6001.
        Assert.Equal(new[] { 3001, 6001 }, MaterialManager.GetAllMaterial().ConvertAll(m => m.StaticID));
        Assert.Equal(2, MaterialManager.GetAllMaterial()[1].Count);
    }
}
