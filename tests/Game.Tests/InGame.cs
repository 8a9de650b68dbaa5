using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The game as a player has it after the start (LoadMain, the login, a click on EnterGame, GameMain), against the
/// server stand-in answering from a copy of its shipped data; and the scene parts that the placeholder scenes lack,
/// nothing else. One per test: <c>using (InGame game = new InGame())</c>.
/// </summary>
public sealed class InGame : IDisposable
{
    public readonly GameServer server;

    /// <summary>The folder the server answers from: the shipped answers; a test may write its own for a case.</summary>
    public readonly string data = Directory.CreateTempSubdirectory("game-data-").FullName;

    public InGame()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-player-").FullName);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "data")))
        {
            File.Copy(file, Path.Combine(data, Path.GetFileName(file)));
        }
        server = new GameServer(FreePort(), data);
        server.Start();
        NetManager.server_version = server.Address;
        // The game's state outlives a test in this process; a new player starts as in a new process: no shop list,
        // new-state flags or bag kept from a moment ago, and in the town with no fight or helper pending, the friends,
        // chips and arena ranks not yet loaded.
        foreach (Type cache in new[] { typeof(GoldShopMgr), typeof(NewStateMgr), typeof(MaterialManager) })
        {
            cache.GetField(cache == typeof(MaterialManager) ? "_impl" : "_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
        Global global = Global.GetInstance();
        global._gamewindowstate = GameWindowState.GameMain;
        global.BattleRank = 0;
        global.userHelpers.selectHelperUser = null;
        global.userfriend.forceRefresh = true;
        MaterialManager.isLoad = false;
        ArenaNetManager.ArenaRankRefresh = true;
        Engine.Reset();
        // Nor answers of the last player's calls, which came in once its server stopped.
        NetManager.SetDef();
        lock (MonoMainScene.mainCallBack)
        {
            MonoMainScene.mainCallBack.Clear();
        }
        MonoMainScene.NowScene = ScenesID.Count;
        Engine.LoadScene("LoadMain");
        Assert.True(Run(() => Application.loadedLevelName == "LoginMain"), "stopped at " + Application.loadedLevelName);
        // The server panel takes the click once the login and the server list are in.
        Assert.True(Run(() => Engine.Click("EnterGame")), "EnterGame can't be clicked");
        Assert.True(Run(() => Application.loadedLevelName == "GameMain"), "stopped at " + Application.loadedLevelName);
        TownShown(Scene);
    }

    /// <summary>A port on this machine that nothing listens on.</summary>
    public static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }

    /// <summary>The town's scene controller.</summary>
    public GameMainScene Scene
    {
        get { return (GameMainScene)MonoMainScene.mono; }
    }

    /// <summary>Runs frames until <paramref name="reached"/> holds (false after about 3000 frames).</summary>
    public static bool Run(Func<bool> reached)
    {
        return Engine.RunUntil(() => { Thread.Sleep(2); return reached(); }, 3000);
    }

    /// <summary>Runs frames until <paramref name="reached"/> holds, and fails the test with <paramref name="what"/> when it doesn't.</summary>
    public static void Until(Func<bool> reached, string what)
    {
        Assert.True(Run(reached), what);
    }

    /// <summary>The server's answer to <paramref name="action"/> ("arena!getInfo") from here on.</summary>
    public void Answer(string action, string json)
    {
        File.WriteAllText(Path.Combine(data, action.Replace('!', '.') + ".json"), json);
    }

    /// <summary>A component on an object built as a prefab would be: its fields filled before it wakes.</summary>
    public static T Build<T>(Action<T> set) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set(c);
        Engine.FillPlaceholders(c, 3);
        go.SetActive(true);
        return c;
    }

    /// <summary>The alert box: the real one is made under LoadMain and dies with it.</summary>
    public UIAlter Alert()
    {
        return Build<UIAlter>(a => a.LoadFailMessage = "load failed");
    }

    public void Dispose()
    {
        server.Stop();
        NetManager.SetDef();
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
        Directory.Delete(data, true);
    }

    /// <summary>The colliders the scene's buttons carry: one on each object under <paramref name="roots"/> that has none.</summary>
    public static void Colliders(params Component[] roots)
    {
        foreach (Component root in roots)
        {
            foreach (Transform t in root.gameObject.GetComponentsInChildren<Transform>(true))
            {
                if (t.collider == null)
                {
                    t.gameObject.AddComponent<BoxCollider>();
                }
            }
        }
    }

    /// <summary>The town's panels as the scene has them: shut, and the one the close-all path shows panels through
    /// named "Anchor_ResetAptitude".</summary>
    public static void Panels(GameMainScene scene)
    {
        scene.resetAptitudeMainUI.name = "Anchor_ResetAptitude";
        scene.resetAptitudeMainUI.gameObject.SetActive(false);
        scene.CloseMainUI();
        Engine.Run(1);
    }

    /// <summary>A tab control's tab list as its scene holds it; tryOpen: each tab opens through its own TryOpen.</summary>
    public static void Tabs(UITabControl control, bool tryOpen, params UIBaseTab[] tabs)
    {
        control.needTryOpen = tryOpen;
        foreach (UIBaseTab tab in tabs)
        {
            tab.TabControl = control;
            control.TabList.Add(tab);
        }
    }

    /// <summary>A dialog's show and hide tween, which UIOneTween plays and UIMessage.Close waits on.</summary>
    public static void Tween(UIBase dialog)
    {
        dialog.gameObject.AddComponent<TweenAlpha>().duration = 0.1f;
    }

    /// <summary>A multi-part effect's parts (CardMoreEffect.CardEffects): one without animation, which ends at once.</summary>
    public static void Effects(CardMoreEffect effect)
    {
        EffectControl part = Build<EffectControl>(e => { });
        part.spriteAnimation = null;
        part.particleSystem = null;
        effect.CardEffects = new[] { part };
    }

    /// <summary>The scene's parts below the placeholder depth: c's unset parts, and those of the parts below it,
    /// filled to depth levels.</summary>
    public static void Deeper(Component c, int depth)
    {
        foreach (System.Reflection.FieldInfo f in c.GetType().GetFields())
        {
            Component part = f.GetValue(c) as Component;
            Transform t = part == null || part == c ? null : part.transform.parent;
            while (t != null && t != c.transform) t = t.parent;
            if (t != null && depth > 1) Deeper(part, depth - 1);
        }
        Engine.FillPlaceholders(c, depth);
    }

    /// <summary>A list the scene fills (tabs, slots, icons): <paramref name="n"/> parts built as prefabs are.</summary>
    public static System.Collections.Generic.List<T> Slots<T>(int n) where T : Component
    {
        System.Collections.Generic.List<T> slots = new System.Collections.Generic.List<T>();
        for (int i = 0; i < n; i++)
        {
            slots.Add(Build<T>(c => { }));
        }
        return slots;
    }

    /// <summary>The parts deeper than the placeholder depth under <paramref name="panel"/>, as the scene holds them.</summary>
    public static void Deepen(Component panel)
    {
        foreach (Component c in panel.gameObject.GetComponentsInChildren<Component>(true))
        {
            Engine.FillPlaceholders(c, 3);
        }
    }

    /// <summary>The reward pop-up's five hidden slots with their tweens, which the real scene holds.</summary>
    public static void RewardSlots(GameMainScene scene)
    {
        for (int i = 0; i < 5; i++)
        {
            RewardSlot(scene).gameObject.SetActive(false);
        }
    }

    /// <summary>The tab list the scene gives a tab control: one tab per page, in the order given, showing that page.</summary>
    public static void PageTabs(UITabControl control, params UIBase[] pages)
    {
        foreach (UIBase page in pages)
        {
            control.TabList.Add(Build<UIBaseTab>(t => { t.ActiveShow = page.gameObject; t.TabControl = control; }));
        }
    }

    /// <summary>The town once its view is shown (its load ends in a close-all sweep), with the guild map (its NPCs have
    /// no data) and the task map's collect bar hidden as in the scene, and the reset-aptitude panel as the scene holds
    /// it: named "Anchor_ResetAptitude" and hidden, so that the close-all sweep of <c>GameMainScene.SetUIShow</c> shows
    /// the panel being opened. Call it first thing, before the scene's first frame.</summary>
    public static void TownShown(GameMainScene scene)
    {
        scene.guildMapUI.gameObject.SetActive(false);
        scene.taskMapUI.npcClick.collectUI.gameObject.SetActive(false);
        scene.resetAptitudeMainUI.name = "Anchor_ResetAptitude";
        scene.resetAptitudeMainUI.gameObject.SetActive(false);
        Until(() => scene.windowstate != GameWindowState.None && !scene.ChangeWindow && scene.townui.activeSelf, "the town view did not open");
    }

    /// <summary>A slot of the town's reward list, with the tweens the scene gives it.</summary>
    public static RewardItemCog RewardSlot(GameMainScene scene)
    {
        return Build<RewardItemCog>(s =>
        {
            s.mainUI = scene.rewardUI;
            s.tween = s.gameObject.AddComponent<TweenAlpha>();
            s.closeTween = s.gameObject.AddComponent<TweenAlpha>();
            scene.rewardUI.itemList.Add(s);
        });
    }
}
