using SDK_SPACE;
using SDK_SPACE.PC_SDK;
using UnityEngine;

/// <summary>
/// The PC launcher starts the game with the login as a command-line argument, so the launcher test starts this
/// assembly as a child process with one: it runs PCSDK.InitPCSDK and prints what the SDK reported.
/// </summary>
public static class Launcher
{
    public static int Main(string[] args)
    {
        bool authorized = false;
        SDKCallback? reported = null;
        SDK.OnAuthorize = () => authorized = true;
        PCSDK.InitPCSDK((callback, data) => reported = callback);
        for (int frame = 0; frame < 600 && !authorized && reported == null; frame++)
        {
            Engine.RunFrame();
            Thread.Sleep(1);
        }
        Console.WriteLine("authorized=" + authorized + " suid=" + SDK.suid + " reported=" + reported);
        return 0;
    }
}
