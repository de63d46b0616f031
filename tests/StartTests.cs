/*
 * Boots GameMain against a local HTTP server that serves version.txt, the zlib-compressed sc
 * bundle and "1" for any other target, including the APM post. A matching version loads sc from
 * streaming assets, and a newer one is downloaded, unpacked, stored under the data directory and
 * loaded. Failures post an APM code and show an alert whose button retries. The file also drives
 * UpdateLoadingPanel directly and checks UpdateVersion parsing and ordering, the zlib round trip
 * and ApmManager's post with its HttpDNS resend.
 */
using System.Text;
using Context;
using UnityEngine;

public class StartTests : EngineTest
{
    readonly LocalServer server = new LocalServer();
    /// <summary>
    /// The handler reads this field at request time, so a test can change it before Boot; null
    /// makes version.txt answer 404.
    /// </summary>
    string version = "1.0.0.0";
    /// <summary>
    /// The served bundle is the streaming-assets file itself, so a downloaded and unpacked copy
    /// must be byte-identical to it.
    /// </summary>
    byte[] bundle = File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "sc/sc.bundle"));

    public StartTests()
    {
        server.Handler = request => request.Target switch
        {
            "/version.txt" => version == null ? new Reply(404, new byte[0]) : Reply.Text(version),
            "/sc/sc.bundle" => new Reply(200, ZlibUtil.Compress(bundle)),
            _ => Reply.Text("1"),
        };
        ServeFrom(server);
    }

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    GameMain Boot()
    {
        // The context object and the UI Root panel are created before GameMain, which is added
        // last. The update panel then appears under UI Root, where Panel looks it up.
        new GameObject("coreGameContext");
        new GameObject("UI Root").AddComponent<UIPanel>();
        return new GameObject("GameMain").AddComponent<GameMain>();
    }

    static GameObject Panel(string child = "")
    {
        return GameObject.Find("/UI Root/UpdateLoadingPanel" + child);
    }

    [Fact]
    public void GameMainBootsThroughTheUpdateIntoTheGameBundle()
    {
        GameMain main = Boot();
        RunUntil(() => main.injector != null && Panel() == null);

        Assert.Equal("InternalEntry", main.injector.GetType().FullName);
        Assert.Contains("InternalEntry: the game entry started on GameMain", Logs);
        Assert.DoesNotContain(server.Requests, r => r.Target == "/sc/sc.bundle");
        Assert.Contains("sc: file://" + Application.streamingAssetsPath, Logs.First(l => l.StartsWith("sc: ")));
    }

    [Fact]
    public void ANewerVersionIsDownloadedUnpackedStoredAndLoaded()
    {
        // The third number 1 is above the local 0, so this version counts as newer and the bundle
        // is fetched.
        version = "1.0.1.2";
        GameMain main = Boot();
        RunUntil(() => main.injector != null);

        Assert.Equal(bundle, File.ReadAllBytes(Path.Combine(dataDir, "sc/sc.bundle")));
        Assert.Equal("1.0.1.2", Driver.VersionShow);
        // totalSize is the compressed download length, not the unpacked size.
        Assert.Equal(ZlibUtil.Compress(bundle).Length, UpdateLoadingPanel.totalSize);
        Assert.Contains("sc: file://" + Path.Combine(dataDir, "sc/sc.bundle"), Logs);
    }

    [Fact]
    public void AFailedVersionLoadIsReportedAndTheAlertButtonRetries()
    {
        version = null;
        GameMain main = Boot();
        RunUntil(() => Panel("/Alert") != null && server.Requests.Any(r => r.Target == "/api/apm/APP_ID"));

        // A 404 for version.txt is reported with code 1005 before the alert shows.
        Assert.Contains("code=1005&", server.Requests.First(r => r.Target == "/api/apm/APP_ID").Body);
        Assert.StartsWith("加载版本号失败", Panel("/Alert/AlertText").GetComponent<UILabel>().text);
        Assert.Null(main.injector);

        version = "1.0.0.0";
        // The alert button retries the version load, which now succeeds, and the alert is removed.
        Panel("/AlertBtn").SendMessage("OnClick");
        RunUntil(() => main.injector != null);
        Assert.Null(Panel("/Alert"));
    }

    [Fact]
    public void AnUnparsableVersionIsReportedAsAFailedVersionLoad()
    {
        // A version that fails to parse is treated like one that failed to load.
        version = "1.0.x.0";
        Boot();
        RunUntil(() => Panel("/Alert") != null && server.Requests.Any(r => r.Target == "/api/apm/APP_ID"));
        Assert.Contains("code=1005&", server.Requests.First(r => r.Target == "/api/apm/APP_ID").Body);
    }

    [Fact]
    public void AFailedDownloadIsReportedAsSuch()
    {
        version = "1.0.1.0";
        server.Handler = request => request.Target == "/version.txt" ? Reply.Text(version) : request.Target == "/sc/sc.bundle" ? new Reply(500, new byte[0]) : Reply.Text("1");
        GameMain main = Boot();
        RunUntil(() => Panel("/Alert") != null && server.Requests.Any(r => r.Target == "/api/apm/APP_ID"));

        Assert.Contains("code=1006&", server.Requests.First(r => r.Target == "/api/apm/APP_ID").Body);
        Assert.StartsWith("下载资源失败", Panel("/Alert/AlertText").GetComponent<UILabel>().text);
        // After the 500 download no file may be left in the data directory.
        Assert.False(File.Exists(Path.Combine(dataDir, "sc/sc.bundle")));
    }

    static UpdateLoadingPanel NewPanel(UpdateResController info)
    {
        // Builds only the children UpdateLoadingPanel looks up by name, with an AlertText under
        // both Alert and Confirm. Config then binds the controller whose progress the panel reads.
        GameObject view = new GameObject("Panel");
        foreach (string name in new[] { "ProgressPrec", "ProgressText", "ProgressData", "Alert", "AlertBtn", "Confirm", "SureBtn", "CancelBtn" })
            new GameObject(name).transform.parent = view.transform;
        new GameObject("AlertText").transform.parent = view.transform.Find("Alert");
        new GameObject("AlertText").transform.parent = view.transform.Find("Confirm");
        UpdateLoadingPanel panel = view.AddComponent<UpdateLoadingPanel>();
        panel.Config(info);
        return panel;
    }

    // One frame from an empty bar: the shaped target (0-80 halved, 80-90 stretched, above 90 held at 99) is
    // approached at one rate below 60 real percent and twice that above, and exactly 100 fills the bar.
    [Theory]
    [InlineData(0.40f, "1%")]
    [InlineData(0.85f, "4%")]
    [InlineData(0.95f, "7%")]
    [InlineData(1f, "100%")]
    public void ThePanelShapesAndSmoothsThePercent(float unpacked, string shown)
    {
        UpdateLoadingPanel panel = NewPanel(new UpdateResController { IsEnd = true, UnpackingProcess = unpacked });
        RunFrames(1);
        // A value of exactly 1 bypasses the smoothing, while the others move only a few percent in
        // one frame.
        Assert.Equal(shown, panel.transform.Find("ProgressPrec").GetComponent<UILabel>().text);
    }

    [Fact]
    public void ThePanelCountsKilobytesAfterTheShownPercent()
    {
        // 2,500,000 bytes show as 2500KB, so the count divides by 1000.
        UpdateLoadingPanel.totalSize = 2500000;
        UpdateLoadingPanel panel = NewPanel(new UpdateResController { IsEnd = true, UnpackingProcess = 1f });
        UILabel data = panel.transform.Find("ProgressData").GetComponent<UILabel>();
        RunFrames(1);
        // The percent already reads 100 after one frame, but the kilobyte count only starts
        // climbing and reaches the total within 600 frames.
        Assert.Equal("41KB/2500KB", data.text);
        RunFrames(600);
        Assert.Equal("2500KB/2500KB", data.text);
    }

    [Fact]
    public void AlertAndConfirmRunTheClickedButtonsCallbackAndHide()
    {
        UpdateLoadingPanel panel = NewPanel(new UpdateResController());
        GameObject alert = panel.transform.Find("Alert").gameObject;
        Assert.False(alert.activeInHierarchy);
        List<string> clicked = new List<string>();

        panel.Alert("first", () => clicked.Add("first"));
        // A second Alert replaces both the text and the callback, so only "second" runs on the
        // click.
        panel.Alert("second", () => clicked.Add("second"));
        Assert.True(alert.activeInHierarchy);
        Assert.Equal("second", alert.transform.Find("AlertText").GetComponent<UILabel>().text);
        panel.transform.Find("AlertBtn").SendMessage("OnClick");
        Assert.Equal(new[] { "second" }, clicked);
        Assert.False(alert.activeInHierarchy);

        GameObject confirm = panel.transform.Find("Confirm").gameObject;
        panel.Confirm("sure?", () => clicked.Add("sure"), () => clicked.Add("cancel"));
        Assert.True(confirm.activeInHierarchy);
        // Each button runs only its own callback and hides the dialog.
        panel.transform.Find("CancelBtn").SendMessage("OnClick");
        Assert.False(confirm.activeInHierarchy);
        panel.Confirm("sure?", () => clicked.Add("sure"), () => clicked.Add("cancel"));
        panel.transform.Find("SureBtn").SendMessage("OnClick");
        Assert.Equal(new[] { "second", "cancel", "sure" }, clicked);
    }
}

public class UpdateVersionTests
{
    static UpdateVersion V(string text)
    {
        UpdateVersion v = new UpdateVersion();
        // Only successful parses are allowed here, so a bad fixture fails at once.
        Assert.True(v.Parse(text));
        return v;
    }

    [Fact]
    public void ParseReadsFourNumbersAndToStringWritesThem()
    {
        Assert.Equal("0.1.12.33", V("0.1.12.33").ToString());
        // A version never parsed reads 1.0.0.0.
        Assert.Equal("1.0.0.0", new UpdateVersion().ToString());
    }

    [Fact]
    public void ParseRejectsAWrongPartCountAndResetsOnABadNumber()
    {
        UpdateVersion v = V("2.3.4.5");
        Assert.False(v.Parse("2.3.4"));
        Assert.False(v.Parse(""));
        // A wrong number of parts is rejected and the previous value is kept.
        Assert.Equal("2.3.4.5", v.ToString());
        Assert.False(v.Parse("2.3.x.5"));
        // A part that is not a number is rejected too, but this resets the version to 1.0.0.0.
        Assert.Equal("1.0.0.0", v.ToString());
    }

    [Fact]
    public void OnlyColdAndUpdateOrderVersions()
    {
        Assert.True(V("1.0.2.0") > V("9.9.1.9"));
        Assert.True(V("1.0.1.3") > V("1.0.1.2"));
        Assert.True(V("1.0.1.2") < V("1.0.1.3"));
        Assert.False(V("1.0.1.2") > V("1.0.1.2"));
        Assert.True(V("5.6.1.2") == V("1.0.1.2"));
        Assert.True(V("1.0.1.2") != V("1.0.2.2"));
    }

    [Fact]
    public void CloneSharesNothing()
    {
        UpdateVersion v = V("1.2.3.4");
        UpdateVersion copy = v.Clone();
        // Changing a field on the original must not reach the copy.
        v.update = 9;
        Assert.Equal("1.2.3.4", copy.ToString());
    }
}

public class ZlibUtilTests
{
    [Fact]
    public void DeCompressGivesBackWhatCompressTook()
    {
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Repeat("资源包 bundle ", 500)));
        byte[] packed = ZlibUtil.Compress(data);
        // 500 repeats of one phrase must shrink below a tenth, so the data really is compressed
        // and not just copied.
        Assert.True(packed.Length < data.Length / 10);
        Assert.Equal(data, ZlibUtil.DeCompress(packed));
    }
}

public class ApmManagerTests : EngineTest
{
    readonly LocalServer server = new LocalServer();

    public ApmManagerTests()
    {
        ServeFrom(server);
        // The manager is set up after ServeFrom, and each test sends through ApmManager.Inst.
        ApmManager.Init();
    }

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    [Fact]
    public void SendCodePostsTheRecord()
    {
        server.Handler = request => Reply.Text("1");
        // The pipe-separated device info supplies device_name, device, os_version and Nm in the
        // posted body.
        SDK_SPACE.SDK.deviceInfo = "Pixel|phone|14|460|wifi";
        ApmManager.Inst.SendCode(ApmCode.ServerLoginFailed, "timeout");
        RunUntil(() => Logged("Apm提交成功"));

        Request post = server.Requests.Single();
        Assert.Equal(("POST", "/api/apm/APP_ID"), (post.Method, post.Target));
        // ServerLoginFailed is sent as code 1008 with the message as code_msg.
        Assert.Contains("&code=1008&code_msg=timeout&", post.Body);
        Assert.Contains("&device=phone&device_name=Pixel&game_version=1.0.0.0&", post.Body);
        Assert.EndsWith("&os_version=14&Mno=ANDROID&Nm=wifi", post.Body);
    }

    [Fact]
    public void AFailedPostIsResentThroughTheAddressThatHttpDnsGives()
    {
        using LocalServer proxy = new LocalServer(80);
        proxy.Handler = request => Reply.Text("1");
        server.Handler = request => request.Target.StartsWith("/d?dn=apm.example") ? Reply.Text("127.0.0.1;10.0.0.1") : new Reply(500, new byte[0]);
        ApmManager.Inst.SendCode(ApmCode.PhpVerifyFailed, "sign");
        RunUntil(() => proxy.Requests.Length == 2 && Logs.Count(l => l.StartsWith("responseFromServer:1")) == 2);

        // The resend keeps the full apm.example URL as its target, so the original host name still
        // reaches the address it was sent to.
        Assert.All(proxy.Requests, r => Assert.Equal("http://apm.example/api/apm/APP_ID", r.Target));
        Assert.Single(proxy.Requests, r => r.Body.Contains("&code=1009&code_msg=sign&"));
        // Two posts arrive: the original record with code 1009, and a second record with code
        // 1112.
        Assert.Single(proxy.Requests, r => r.Body.Contains("&code=1112&"));
    }

    [Fact]
    public void AnHttpDnsReplyWithoutAnAddressIsOnlyLogged()
    {
        server.Handler = request => request.Target.StartsWith("/d?") ? Reply.Text("no address") : new Reply(500, new byte[0]);
        ApmManager.Inst.SendCode(ApmCode.OpenBgp);
        // When the HttpDNS reply holds no address, the failure is only logged and nothing is
        // resent.
        RunUntil(() => Logged("Ip parsed failed, no address"));
    }
}
