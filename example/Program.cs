// The engine's part in the start: creates the scene objects GameMain looks up, adds GameMain and runs frames until
// GameMain has its injector and the update panel is gone.
using System;
using System.Diagnostics;
using System.Threading;
using Context;
using UnityEngine;

class Program
{
    static int Main()
    {
        new GameObject("coreGameContext");
        new GameObject("UI Root").AddComponent<UIPanel>();
        GameMain main = new GameObject("GameMain").AddComponent<GameMain>();
        Stopwatch clock = Stopwatch.StartNew();
        while (main.injector == null || GameObject.Find("/UI Root/UpdateLoadingPanel") != null)
        {
            if (clock.Elapsed > TimeSpan.FromMinutes(1))
            {
                Console.Error.WriteLine("The game did not start within a minute.");
                return 1;
            }
            Engine.RunFrame();
            Thread.Sleep(1);
        }
        Console.WriteLine("Started: " + main.injector);
        return 0;
    }
}
