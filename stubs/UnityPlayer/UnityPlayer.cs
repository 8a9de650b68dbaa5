// Stand-in for the Unity player: points the client at a server, loads the first scene through the
// engine stand-in and runs frames until the game quits (or for the number of frames given). A line
// "click NAME" on the standard input touches the object NAME once it is on screen.
// Usage: UnityPlayer [server address, default the GAME_SERVER_URL setting] [frames]
using System;
using UnityEngine;

public static class UnityPlayer
{
    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", args[0]);
        }
        int frames = args.Length > 1 ? int.Parse(args[1]) : int.MaxValue;
        // The game's scripts, as the player loads Assembly-CSharp.
        System.Reflection.Assembly.Load("Game");
        Engine.LoadScene("LoadMain");
        System.Collections.Concurrent.ConcurrentQueue<string> clicks = new System.Collections.Concurrent.ConcurrentQueue<string>();
        new System.Threading.Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.StartsWith("click ")) clicks.Enqueue(line.Substring(6).Trim());
            }
        }) { IsBackground = true }.Start();
        for (int i = 0; i < frames && !Application.quitRequested; i++)
        {
            if (clicks.TryPeek(out string name) && Engine.Click(name))
            {
                Debug.Log("click " + name);
                clicks.TryDequeue(out name);
            }
            Engine.Frame();
            // Frames follow the engine's clock, so timers and server answers keep their real pace.
            System.Threading.Thread.Sleep((int)(Engine.FixedStep * 1000));
        }
    }
}
