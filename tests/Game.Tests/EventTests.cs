/*
 * Exercises two signal sets: GTimer's tick and complete callbacks over engine frames, and the
 * package loader's onLoadOk and onLoadErr signals, which pass the loaded path. The constructor
 * gives each test a Loading scene whose MonoMainScene hosts the timers and the loads, and Dispose
 * resets the engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using signal.osnet.signals;
using UnityEngine;
using Xunit;

/// <summary>The first commit's signal sets as the code uses them: TimerEvents in GTimer, LoadEvents in the package loader.</summary>
public class EventTests : IDisposable
{
    readonly MonoBehaviour scene;

    public EventTests()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-player"));
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Loading;
        scene = new GameObject("Loading").AddComponent<MonoMainScene>();
    }

    public void Dispose()
    {
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
    }

    [Fact]
    public void Timer_fires_its_count_then_completes_and_DelThis_drops_listeners()
    {
        int ticks = 0, completes = 0;
        // Interval 100 and three ticks, then one completion call.
        GTimer counted = GTimer.AddTimer(scene, 100, 3, o => ticks++, o => completes++);

        int repeats = 0;
        GTimer repeating = null;
        // repeating is assigned before any tick can run, so the callback can remove its own timer
        // on the second tick.
        repeating = GTimer.AddTimer(scene, 100, o => { if (++repeats == 2) repeating.DelThis(); }, true);

        // Sixty frames are enough for both timers to finish.
        Engine.Run(60);

        Assert.Equal(3, ticks);
        Assert.Equal(1, completes);
        Assert.False(counted.running);
        Assert.Equal(2, repeats);
        // DelThis leaves no listener on onTimer.
        Assert.Equal(0, repeating.onTimer.numListeners);
    }

    [Fact]
    public void Package_loader_signals_onLoadOk_and_onLoadErr_with_the_path()
    {
        string dataDir = Directory.CreateTempSubdirectory("game-data-").FullName;
        // Fresh random names so that no file from an earlier run matches.
        string okPath = "/1/" + Guid.NewGuid().ToString("N") + ".abd";
        string errPath = "/1/" + Guid.NewGuid().ToString("N") + ".abd";
        Directory.CreateDirectory(dataDir + "/StreamingAssets/1");
        File.WriteAllText(dataDir + "/StreamingAssets" + okPath, "{\"GameHelpData\":{\"data\":[]}}");
        // The JSON is cut short, so this load fails.
        File.WriteAllText(dataDir + "/StreamingAssets" + errPath, "{\"GameHelpData\":");
        List<string> ok = new List<string>(), err = new List<string>();
        Signal.listen onOk = p => ok.Add((string)p), onErr = p => err.Add((string)p);
        AssetsManage.events.onLoadOk.add(onOk);
        AssetsManage.events.onLoadErr.add(onErr);
        // UNITY_DATA_PATH points the loader at the temporary folder and is cleared in finally.
        Environment.SetEnvironmentVariable("UNITY_DATA_PATH", dataDir);
        try
        {
            int done = 0;
            LoadAssetsMgr.LoadResByPath(scene, okPath, d => done++);
            LoadAssetsMgr.LoadResByPath(scene, errPath, d => done++);
            // The completion callback runs for the failed load too, so done reaches 2.
            Engine.RunUntil(() => done == 2, 100);
        }
        finally
        {
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
            AssetsManage.events.onLoadOk.remove(onOk);
            AssetsManage.events.onLoadErr.remove(onErr);
            Directory.Delete(dataDir, true);
        }

        // Each signal fired exactly once, with its own path.
        Assert.Equal(new[] { okPath }, ok);
        Assert.Equal(new[] { errPath }, err);
    }
}
