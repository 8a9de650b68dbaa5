using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>Server calls through NetManager.CallServer against the in-process stand-in server (which answers payment
/// actions unpaid); answers reach their handlers in the scene's Update.</summary>
public class NetTests : IDisposable
{
    readonly string data = Directory.CreateTempSubdirectory("game-server-").FullName;
    readonly GameServer server;
    readonly MonoBehaviour scene;

    public NetTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-player"));
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Loading;
        scene = new GameObject("Loading").AddComponent<MonoMainScene>();
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        server = new GameServer(port, data);
        server.Start();
        Global.GetInstance().user_game_address = server.Address;
    }

    public void Dispose()
    {
        server.Stop();
        NetManager.SetDef();
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
        Global.GetInstance().user_game_address = string.Empty;
        Directory.Delete(data, true);
    }

    static void RunUntil(Func<bool> answered)
    {
        Assert.True(Engine.RunUntil(() => { Thread.Sleep(5); return answered(); }, 1000), "no answer");
    }

    [Fact]
    public void GetArenaInfo_reads_the_answer_and_sorts_opponents_by_ranking()
    {
        File.WriteAllText(Path.Combine(data, "arena.getInfo.json"),
            "{\"arenaMy\":{\"ranking\":5,\"playerId\":7,\"freeCount\":3,\"buyCount\":1,\"rewardFlag\":2,\"buyGold\":20,"
            + "\"clearCd\":3,\"clearGold\":10,\"cdTime\":90000,\"rewardTime\":0},"
            + "\"reward\":[],"
            + "\"list\":[" + Opponent(9, "c") + "," + Opponent(2, "a") + "," + Opponent(4, "b") + "]}");
        bool? ok = null;

        ArenaNetManager.GetArenaInfo(scene, r => ok = r);
        RunUntil(() => ok != null);

        ArenaInfo info = ArenaNetManager.arenaInfo;
        Assert.True(ok);
        Assert.Equal(5, info.Ranking);
        Assert.Equal(3, info.FreeCount);
        Assert.Equal(TimeSpan.FromSeconds(90), info.CDTime);
        Assert.Equal(new[] { 2, 4, 9 }, info.ArenaCards.ConvertAll(c => c.Ranking));
        Assert.Equal("a", info.ArenaCards[0].PlayerName);
    }

    static string Opponent(int ranking, string name)
    {
        return "{\"ranking\":" + ranking + ",\"playerId\":" + (100 + ranking) + ",\"playerName\":\"" + name
            + "\",\"level\":10,\"staticId\":1001,\"fightForce\":500,\"icon\":\"1\"}";
    }

    [Fact]
    public void A_call_with_no_answer_reaches_its_handler_as_a_failure_with_the_message()
    {
        NetReceive receive = null;
        bool? ok = null;
        ArenaNetManager.arenaInfo = new ArenaInfo { Ranking = 8 };

        NetManager.CallServer(scene, NetManager.server_user_game + "/arena!getList20", new NetSender(), false, "s1", r => receive = r);
        ArenaNetManager.GetArenaInfo(scene, r => ok = r);
        RunUntil(() => receive != null && ok != null);

        Assert.False(receive.isComplate);
        Assert.Contains("arena!getList20", receive.errmsg);
        Assert.False(ok);
        Assert.Equal(8, ArenaNetManager.arenaInfo.Ranking);
    }

    [Fact]
    public void A_call_to_a_server_that_is_down_hands_the_heartbeat_a_timeout()
    {
        server.Stop();
        NetReceive receive = null;

        NetManager.GameHeart(scene, r => receive = r);
        RunUntil(() => receive != null);

        Assert.Equal(E_NetState.timeout, receive.state);
        Assert.False(receive.isComplate);
        Assert.True(NetManager.NetTimeOut);
        Assert.Empty(NetManager.TimeOutUrl);
    }

    [Fact]
    public void LoadUserCard_fills_the_players_cards_from_the_answer()
    {
        File.WriteAllText(Path.Combine(data, "hero.getList.json"),
            "[{\"hid\":1,\"lv\":10,\"exp\":100,\"ql\":3,\"ap\":100,\"lc\":1,\"lc2\":1,\"lc3\":1,\"sid\":1001,\"state\":0,\"sks\":[]},"
            + "{\"hid\":2,\"lv\":8,\"exp\":0,\"ql\":4,\"ap\":120,\"lc\":0,\"lc2\":0,\"lc3\":0,\"sid\":2002,\"state\":0,\"sks\":[]}]");
        bool? tables = null, ok = null;
        InitHelper.LoadGameData(r => tables = r);
        RunUntil(() => tables != null);
        UserRoleCard cards = Global.GetInstance().rolecards;

        cards.LoadUserCard(scene, r => ok = r);
        RunUntil(() => ok != null);

        Assert.True(ok);
        Assert.Equal(2, cards.dataList.Count);
        Assert.Equal(8, cards.FindCard(2).Level);
        Assert.Equal(2002, cards.FindCard(2).StaticID);
        Assert.Null(cards.FindCard(3));
    }

    /// <summary>A component on an object built as a prefab would be: its fields filled before it wakes.</summary>
    static T Build<T>(Action<T> set) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set(c);
        Engine.FillPlaceholders(c, 3);
        go.SetActive(true);
        return c;
    }

    [Fact]
    public void An_unpaid_purchase_shows_the_failure_and_credits_nothing()
    {
        UIAlter alter = Build<UIAlter>(a => a.LoadFailMessage = "load failed");
        AddGoldUI shop = Build<AddGoldUI>(s => { });
        AddGoldItemCog item = Build<AddGoldItemCog>(i => i.mainUI = shop);
        item.SetInfo(new Recharge { ID = 3, Money = 6, Gold = 60, AddGold = 6 });
        User user = Global.GetInstance().user;
        user.gold = 10;
        user.vgold = 20;
        int vipLv = user.viplv, vipExp = user.vipExp;

        UIEventListener.Get(item.buyClick).OnClick();
        UIEventListener.Get(shop.uiBuyMessage.btnEnter).OnClick();
        bool shown = Engine.RunUntil(() => { Thread.Sleep(5); return alter.LabMessage.text == "load failed"; }, 1000);

        Assert.True(shown, "no failure shown");
        Assert.Equal(30, user.GetAllGold());
        Assert.Equal(vipLv, user.viplv);
        Assert.Equal(vipExp, user.vipExp);
    }
}
