using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>A purchase through the gold shop screen against the stand-in server, which answers payment actions unpaid.</summary>
public class PaymentTests : IDisposable
{
    readonly string data = Directory.CreateTempSubdirectory("game-server-").FullName;
    readonly GameServer server;

    public PaymentTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-player"));
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Loading;
        new GameObject("Loading").AddComponent<MonoMainScene>();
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
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
        Global.GetInstance().user_game_address = string.Empty;
        Directory.Delete(data, true);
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
