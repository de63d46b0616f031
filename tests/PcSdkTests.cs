/*
 * Tests the editor login and the launcher-driven PC SDK, whose bridge replies pass through
 * DockingMessageQueue and are drained by DockingReceiver as frames run. They also cover request
 * logging, the payment URL, config file reading, the JSON and query helpers and the error-text
 * tables. Many assertions match exact log lines, so log wording is part of the behaviour pinned
 * here. PCSDK, PCConfig and SDK hold static state, so tests reset what they change.
 */
using System.Diagnostics;
using SDK_SPACE;
using SDK_SPACE.PC_SDK;
using UnityEngine;

/// <summary>
/// The PC SDKs: the editor login, and the launcher SDK whose replies come from the Docking stand-in through the
/// queue that DockingReceiver drains.
/// </summary>
public class PcSdkTests : EngineTest
{
    [Fact]
    public void EditorLoginAuthorizesTheGivenAccountAndSwitchAccountLogsOutFirst()
    {
        List<string> events = new List<string>();
        SDK.OnAuthorize = () => events.Add("authorize " + SDK.suid);
        SDK.OnLoginOutSuccess = () => events.Add("logout " + SDK.suid);
        PCEditorSDK.Instance.EditorLogin("u9", "e9", "5", "t5");
        // EditorLogin stores the given ext, platform id and tag, and it leaves signStr empty.
        Assert.Equal(("e9", "5", "t5", ""), (SDK.ext, SDK.platformId, SDK.platformTag, SDK.signStr));

        PCEditorSDK.Instance.SwitchAccount();
        // SwitchAccount logs out while suid is still u9, then authorizes a generated aaabbb
        // account, giving three events in that order.
        Assert.Equal(3, events.Count);
        Assert.Equal(new[] { "authorize u9", "logout u9" }, events.Take(2));
        Assert.Matches("^authorize aaabbb[0-9]+$", events[2]);
        Assert.True(SDK.IsLoginSucceed);
    }

    [Fact]
    public void TheLauncherLoginArgumentLogsInOnceTheBridgeIsReady()
    {
        // The login argument must reach the process's command line, so Launcher runs as a child
        // process with the test data directory as both working directory and persistent data path.
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, WorkingDirectory = dataDir };
        start.ArgumentList.Add(typeof(Launcher).Assembly.Location);
        start.ArgumentList.Add("{\"fnpid\":\"9\",\"uid\":\"u1\",\"name\":\"n1\",\"ext\":{\"k\":\"v\"}}");
        start.Environment["UNITY_PERSISTENT_DATA"] = dataDir;
        using Process launcher = Process.Start(start);
        string output = launcher.StandardOutput.ReadToEnd();
        launcher.WaitForExit();

        // SDK.suid comes from the JSON uid. A null reported prints as nothing, so the line ends
        // right after "reported=". \r is removed so Windows line ends also match.
        Assert.Contains("authorized=True suid=u1 reported=\n", output.Replace("\r", ""));
        // The bridge receives request 4 tagged "logined" once the login is applied.
        Assert.Contains("OnMessage Start:, nRequestID=4, nResponseID=1, strInfo=System.Byte[], strInfo2=logined", output);
    }

    /// <summary>
    /// The returned list is the one the callback keeps adding to, so later reports, such as
    /// SwitchUser's, show up in it.
    /// </summary>
    List<SDKCallback> InitPCSDK()
    {
        List<SDKCallback> reported = new List<SDKCallback>();
        PCSDK.InitPCSDK((callback, data) => reported.Add(callback));
        // Waits for both readiness and a first report, since the ready flag and the callback
        // arrive separately.
        RunUntil(() => PCSDK.isSDKReady && reported.Count > 0);
        return reported;
    }

    [Fact]
    public void WithoutALauncherArgumentTheReadySdkForbidsTheLogin()
    {
        // The static flag is cleared so the readiness awaited comes from this initialisation and
        // not from an earlier test.
        PCSDK.isSDKReady = false;
        // Without a launcher argument the only report is Forbidden, logged with the default
        // Docking parameters.
        Assert.Equal(new[] { SDKCallback.Forbidden }, InitPCSDK());
        Assert.Contains("|LOGIN_TAG|Docking Params:{'channelSy':'270','platformId':'1','client_id':'YOUR_CLIENT_ID','game':'mivebex'}", Logs);
    }

    [Fact]
    public void SwitchUserClearsTheAccountAndAsksForTheLoginView()
    {
        List<SDKCallback> reported = InitPCSDK();
        PCSDK.Account = "acc";
        PCSDK.Pwd = "pwd";
        SDK.IsLoginSucceed = true;
        PCSDK.SwitchUser();
        Assert.Equal(SDKCallback.LoadPCSDKView, reported.Last());
        // SwitchUser empties the stored credentials and clears the login flag as well as asking
        // for the view.
        Assert.Equal(("", "", false), (PCSDK.Account, PCSDK.Pwd, SDK.IsLoginSucceed));
    }

    [Fact]
    public void LogRequestsReachTheBridgeOnlyWithAContext()
    {
        IntPtr context = PCSDK.Context;
        PCSDK.Context = IntPtr.Zero;
        // With no context the request is refused and logged. The context is then restored for
        // later tests.
        Assert.False(PCSDK.Request(4, "open_game", "{}"));
        Assert.Contains("|LOGIN_TAG|Request 4 faild, cus sdk not ready", Logs);
        PCSDK.Context = context;

        InitPCSDK();
        // The uid in this login data becomes the "uid" field of the role-level event.
        PCSDK.CurLoginData = new FNLoginData("{\"uid\":\"u5\"}");
        PCSDK.LogOpenGame();
        PCSDK.LogRoleLevel("7", "2");
        // One frame lets DockingReceiver drain the queued bridge replies so their OnMessage lines
        // are logged.
        RunFrames(1);
        Assert.Contains("|LOGIN_TAG|OnMessage Start:, nRequestID=4, nResponseID=1, strInfo=System.Byte[], strInfo2=open_game, nLength=86", Logs);
        Assert.Contains(Logs, l => l.StartsWith("|LOGIN_TAG|Request int nReqID=4, string szInfo1=role_level_change, string szInfo2={\"eventname\":\"role_level_change\",\"eventkey\":\"level\",\"eventval\":\"7\",\"uid\":\"u5\",\"server\":\"2\""));
    }

    [Fact]
    public void LoginAuthorizesOnceWithAnAccountAndMasksThePassword()
    {
        int authorized = 0;
        SDK.OnAuthorize = () => authorized++;
        PCSDK.Account = "";
        PCSDK.Pwd = "s3cret";
        // An empty account stops Login before any authorization.
        PCSDK.Login();
        Assert.Equal(0, authorized);

        PCSDK.Account = "acc";
        PCSDK.Login();
        Assert.Equal((1, true), (authorized, SDK.IsLoginSucceed));
        // OnAuthorize is cleared after it fires, so it runs once per login.
        Assert.Null(SDK.OnAuthorize);
        Assert.Contains(Logs, l => l.Contains("\"user\":\"acc\",\"pwd\":\"***\",\"game\":\"mivebex\""));
        // The logged request shows the password only as "***".
        Assert.DoesNotContain(Logs, l => l.Contains("s3cret"));
        PCSDK.Account = PCSDK.Pwd = "";
    }

    [Fact]
    public void KoutouOpensThePaymentPageWithTheNameEscaped()
    {
        PCSDK.CurLoginData = new FNLoginData("{\"fnpidraw\":\"3\",\"fngid\":\"8\",\"uid\":\"u5\",\"name\":\"n 1&2\"}");
        PCSDK.Koutou("gem", "", "6", "1", 1, "p", "gem", "2", "hero", "r", "1", "cb");
        // fnpidraw becomes fnpid, and amount, server id and ext come from the call. The name is
        // form-encoded: the space becomes + and & becomes %26.
        Assert.Contains("Application.OpenURL http://fnsdk.example/pc/api/Koutou.php?fnpid=3&fngid=8&uid=u5&serverid=2&ext=cb&amount=6&name=n+1%262&device_type=pc", Logs);
    }

    [Fact]
    public void ReadFromWWWTakesTheLastValueOfEachKeyAndAlwaysCallsBack()
    {
        string assets = Path.Combine(dataDir, "assets");
        Directory.CreateDirectory(Path.Combine(assets, "config"));
        // Values sit in brace pairs across lines. platformId appears twice and the later 5 wins.
        File.WriteAllText(Path.Combine(assets, "config/pc_sdk.dat"), "{channelSy:300}{platformId:4}\n{platformId:5}{client_id:abc}");
        Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS", assets);
        try
        {
            int called = 0;
            GameObject go = new GameObject("reader");
            go.AddComponent<DockingReceiver>().StartCoroutine(SDK_SPACE.SDKUtils.ReadFromWWW(() => called++));
            RunUntil(() => called == 1);
            Assert.Equal(("300", "5", "abc"), (PCConfig.ChannelSyValue, PCConfig.PlatformIdValue, PCConfig.ClientIdValue));

            // With the file gone the callback still runs and the values read earlier stay.
            File.Delete(Path.Combine(assets, "config/pc_sdk.dat"));
            go.GetComponent<DockingReceiver>().StartCoroutine(SDK_SPACE.SDKUtils.ReadFromWWW(() => called++));
            RunUntil(() => called == 2);
            Assert.Equal("300", PCConfig.ChannelSyValue);
        }
        finally
        {
            // Restores the environment and the PCConfig defaults so other tests see the built-in
            // values.
            Environment.SetEnvironmentVariable("UNITY_STREAMING_ASSETS", null);
            PCConfig.ChannelSyValue = PCConfig.ChannelId;
            PCConfig.PlatformIdValue = PCConfig.PlatformId;
            PCConfig.ClientIdValue = PCConfig.ClientId;
        }
    }

    [Fact]
    public void ValuesAreReadFromJsonAndQueryText()
    {
        // Duplicate keys give the last value, and a missing key gives "" rather than null.
        Assert.Equal("u1", SDK_SPACE.SDKUtils.GetJsonValue("{\"uid\":\"u0\",\"name\":\"n\", \"uid\":\"u1\"}", "uid"));
        Assert.Equal("", SDK_SPACE.SDKUtils.GetJsonValue("{\"name\":\"n\"}", "uid"));
        Assert.Equal("3", SDK_SPACE.SDKUtils.GetWWWValue("?username=a&server=3", "server"));
        Assert.Equal("", SDK_SPACE.SDKUtils.GetWWWValue("username=a", "server"));
        Assert.Equal("Nick", new SDKLoginData("name=Nick&username=alice7&server=2").name);
        Assert.Equal("", new SDKLoginData("username=alice7&server=2&uid=40").name);
        // Text before the ? of a full URL is skipped when reading the query.
        Assert.Equal("a", new SDKLoginData("http://host/page?username=a&server=3").username);

        SDKLoginData web = new SDKLoginData("username=a&time=1&flag=f&server=3&name=n&uid=9&fnpid=2");
        // ToString lists every field in a fixed order, with empty values for fields absent from
        // the text.
        Assert.Equal("username=a,time=1,flag=f,cm=,server=3,platform_id=,cid=,fnpidraw=,fnpid=2,fnppid=,fngid=,uid=9,name=n", web.ToString());

        FNLoginData pc = new FNLoginData("{\"fnpid\":\"9\",\"uid\":\"u1\",\"name\":\"n1\",\"ext\":{\\\"k\\\":\\\"v\\\"},\"client\":\"c\"}");
        // Escaped quotes inside the ext object come back unescaped.
        Assert.Equal("fnpid=9,fnppid=,fngid=,client=c,uid=u1,name=n1,ext={\"k\":\"v\"}", pc.ToString());
        Assert.Equal("", new FNLoginData("{\"uid\":\"u1\"}").ext);
    }

    [Fact]
    public void ErrorCodesHaveTheirMessagesAndAnUnknownOneThrows()
    {
        Assert.Equal("帐号名或密码错误", SDK_SPACE.SDKUtils.ShowErrorString(3015));
        Assert.Equal("该帐号已被绑定", SDK_SPACE.PC_SDK.SDKUtils.ShowErrorString(3917));
        // Codes are looked up without a fallback, so an unknown one throws.
        Assert.Throws<KeyNotFoundException>(() => SDK_SPACE.SDKUtils.ShowErrorString(1));
    }

    [Fact]
    public void TheQueueRunsAtMost1001MessagesAFrame()
    {
        DockingMessageQueue queue = new DockingMessageQueue();
        for (int i = 0; i < 1500; i++) queue.AppendMessage(new CMessage { nRequestID = i });
        List<int> run = new List<int>();
        queue.RunMessages(m => run.Add(m.nRequestID));
        // A call runs at most 1001 messages in arrival order, and the next call runs the remaining
        // 499.
        Assert.Equal(Enumerable.Range(0, 1001), run);
        queue.RunMessages(m => run.Add(m.nRequestID));
        Assert.Equal(Enumerable.Range(0, 1500), run);
    }
}
