using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The start as a player sees it: LoadMain, the version check, LoginMain, the login, GameMain.</summary>
public class StartTests
{
    [Fact]
    public void The_player_reaches_GameMain_with_the_name_the_server_sends()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-start-").FullName);
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        GameServer server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "data"));
        server.Start();
        try
        {
            NetManager.server_version = server.Address;
            Engine.Reset();
            MonoMainScene.NowScene = ScenesID.Count;
            Engine.LoadScene("LoadMain");

            Assert.True(Run(() => Application.loadedLevelName == "LoginMain"), "stopped at " + Application.loadedLevelName);
            // The server panel takes the click once the login and the server list are in.
            Assert.True(Run(() => Engine.Click("EnterGame")), "EnterGame can't be clicked");
            Assert.True(Run(() => Application.loadedLevelName == "GameMain"), "stopped at " + Application.loadedLevelName);
            Assert.Equal("Tester", Global.GetInstance().user.name);
        }
        finally
        {
            server.Stop();
            Engine.Reset();
            MonoMainScene.NowScene = ScenesID.Count;
        }
    }

    static bool Run(Func<bool> reached)
    {
        return Engine.RunUntil(() => { Thread.Sleep(2); return reached(); }, 3000);
    }
}
