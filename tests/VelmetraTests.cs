/*
 * Exercises the Velmetra component against a LocalServer. Each test waits for the component's
 * startup request, then calls account, QR, payment, captcha or analytics methods. It checks the
 * request targets, the values handed to callbacks, and masking in log lines. The analytics test
 * recomputes each request's MD5 flag. The online test steps engine time in 10-second frames to
 * reach the 300-second report.
 */
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using velmetra.com;
using velmetra.vo;

/// <summary>
/// The PC account and analytics SDK, against a local server in place of its service hosts.
/// </summary>
public class VelmetraTests : EngineTest
{
    /// <summary>
    /// The field initializer runs before the constructor body, so the server is already listening
    /// when ServeFrom points the web base at it.
    /// </summary>
    readonly LocalServer server = new LocalServer();
    readonly Velmetra sdk;
    readonly List<string> replies = new List<string>();

    public VelmetraTests()
    {
        // Online reports are answered "1". Any other request gets "reply " plus its path without
        // the query, along with a Qauth cookie, so "/u/?_a=login..." comes back as "reply /u/".
        server.Handler = request => request.Target.StartsWith("/user_online.php") ? Reply.Text("1") : Reply.Text("reply " + request.Target.Split('?')[0], "Set-Cookie: Qauth=q42; path=/\r\n");
        ServeFrom(server);
        // A new PublicDataVo keeps values such as roleLevel from leaking between tests.
        PublicDataVo.Instance = new PublicDataVo();
        sdk = new GameObject("velmetra").AddComponent<Velmetra>();
        sdk.IsDebug = true;
        // Each test starts with exactly one recorded request and no cached online log.
        RunUntil(() => !PlayerPrefs.HasKey("onlineLogStr") && server.Requests.Length == 1);
    }

    public override void Dispose()
    {
        server.Dispose();
        base.Dispose();
    }

    string Sent(string path)
    {
        // Requests are kept in arrival order, so this takes the latest match and unescapes it,
        // turning %20 back into a space.
        return Uri.UnescapeDataString(server.Requests.Last(r => r.Target.StartsWith(path)).Target);
    }

    void Answer(string text)
    {
        replies.Add(text);
    }

    [Fact]
    public void LoginSendsTheEscapedAccountAndMasksThePasswordInTheLog()
    {
        LoginDataVo vo = new LoginDataVo { UserNameValue = "u 1", PasswordValue = "p&w=1", CaptchaId = "c1", VerifyCode = "v1" };
        sdk.Login(vo, Answer);
        RunUntil(() => replies.Count == 1);

        Assert.Equal("reply /u/", replies[0]);
        string query = server.Requests.Last().Target;
        // The space becomes %20 and & and = become %26 and %3D, so the password cannot split the
        // query.
        Assert.Contains("&_a=login&user=u%201&pwd=p%26w%3D1&captchaId=c1&captcha=v1&comeFrom=4", query);
        Assert.StartsWith("/u/?client_id=&device_id=", query);
        string log = Logs.Single(l => l.StartsWith("LoginUrl = "));
        Assert.Contains("&pwd=***&", log);
        Assert.DoesNotContain("p%26w", log);
    }

    [Fact]
    public void AccountCallsSendTheirUrlsAndHandTheReplyOn()
    {
        LoginDataVo vo = new LoginDataVo { UserNameValue = "u1", PasswordValue = "p1", CaptchaUrl = "https://api.gamesdk.example/captcha", OauthTokenValue = "tok", GoldNumValue = "60" };
        Texture code = null;
        sdk.Register(vo, Answer);
        sdk.AutoLogin("auto1", Answer);
        sdk.QrCreateText(vo, Answer);
        sdk.Deposit(vo, Answer);
        sdk.UpdateVerifyCode(vo, texture => code = texture);
        // Register, AutoLogin, QrCreateText and Deposit each hand one string to Answer;
        // UpdateVerifyCode hands a texture to its own callback instead.
        RunUntil(() => replies.Count == 4 && code != null);

        Assert.Contains("&_a=reg&user=u1&pwd=p1&", Sent("/u/?client_id="));
        Assert.EndsWith("&autoStr=auto1&returnType=packageType_1&comeFrom=4", Sent("/service/user/auto_login/"));
        Assert.Equal("/u/?_a=hzQrCreate&_t=&accept=Img&comeFrom=4", Sent("/u/?_a=hzQrCreate"));
        Assert.EndsWith("&oauth_token=tok&game_id=&server_id=&gold_num=60&callback_info=&comeFrom=4", Sent("/page/pay/order/"));
        Assert.Contains(Logs, l => l.StartsWith("Application.OpenURL https://api.gamesdk.example/page/pay/order/?client_id="));
        Assert.Contains(Logs, l => l.StartsWith("DepositUrl = ") && l.Contains("&oauth_token=***&"));
        Assert.Equal("/captcha?comeFrom=4", Sent("/captcha"));
        // The texture's raw data holds the downloaded bytes, so it reads back as the server's echo
        // text.
        Assert.Equal("reply /captcha", Encoding.UTF8.GetString(((Texture2D)code).GetRawTextureData()));
    }

    [Fact]
    public void TheQrLoginPassesTheQauthCookieOn()
    {
        LoginDataVo vo = new LoginDataVo();
        sdk.QrCreate(vo, (texture, qauth) => vo.QauthValue = qauth);
        // QrCreate passes the Set-Cookie value on whole, including the "Qauth=" name, and the
        // later QR queries carry it unchanged.
        RunUntil(() => vo.QauthValue != "");
        Assert.Equal("Qauth=q42", vo.QauthValue);

        sdk.QrPolling(vo, Answer);
        sdk.QrClear(vo, Answer);
        RunUntil(() => replies.Count == 2);
        Assert.Equal("/u/?_a=hzQrLogin&client_id=&Qauth=q42&response_type=token&redirect_uri=http://redirect.gamesdk.example&comeFrom=4", Sent("/u/?_a=hzQrLogin"));
        Assert.Equal("/u/?=hzQrClear&Qauth=q42&comeFrom=4", Sent("/u/?=hzQrClear"));
    }

    [Fact]
    public void AFailedRequestIsLoggedAndHandedOnAsNull()
    {
        server.Handler = request => new Reply(500, new byte[0]);
        // With a null auto-login string, the bare path is requested; the 500 reply is logged and
        // the callback receives null.
        sdk.AutoLogin(null, Answer);
        RunUntil(() => Logged("error is :500"));
        Assert.Equal("/service/user/auto_login/", server.Requests.Last().Target);
        Assert.Equal(new string[] { null }, replies);

        LoginDataVo vo = new LoginDataVo { CaptchaUrl = "https://api.gamesdk.example/captcha" };
        sdk.UpdateVerifyCode(vo, texture => replies.Add("code " + texture));
        sdk.QrCreate(vo, (texture, qauth) => replies.Add("qr " + texture + qauth));
        RunUntil(() => replies.Count == 3);
        // Both texture callbacks receive null, which concatenates as empty; sorting is needed
        // because the two requests may finish in either order.
        Assert.Equal(new[] { "code ", "qr " }, replies.Skip(1).OrderBy(r => r));
    }

    [Fact]
    public void AnalyticsLogsCarryTheMd5FlagOfTheirJsonData()
    {
        sdk.UserLoginLog(Answer);
        sdk.OpenGameLog(Answer);
        sdk.OpenLoginViewLog(Answer);
        sdk.UserServerLoginLog("g1", "s1", Answer);
        sdk.UserCreateRoleLog("3", "hero & co", Answer);
        sdk.RoleLevelLog("4", Answer);
        RunUntil(() => replies.Count == 6);

        foreach (string path in new[] { "/user_login.php", "/activity_open.php", "/activity_before_login.php", "/user_server_login.php", "/user_create_role.php", "/role_level.php" })
        {
            // Splitting on the four markers gives the path, time, flag and data; the flag piece
            // may also hold extra parameters such as gameId, so only its first 32 characters are
            // compared.
            string[] log = Sent(path).Split(new[] { "?time=", "&flag=", "&data=", "&comeFrom=" }, StringSplitOptions.None);
            // The flag is the lower-case hex MD5 of data, then time, then the fixed key string.
            string hash = Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(log[3] + log[1] + "YOUR_SIGN_KEY"))).ToLowerInvariant();
            Assert.Equal(hash, log[2].Substring(0, 32));
        }
        Assert.Contains("\"sdkVersion\":\"2.0.1\"", Sent("/user_login.php"));
        Assert.Contains("&gameId=g1&serverId=s1&data={", Sent("/user_server_login.php"));
        string created = server.Requests.Single(r => r.Target.StartsWith("/user_create_role.php")).Target;
        // In the raw target, roleName is escaped and the JSON data is escaped too; unescaping the
        // data piece shows the name unchanged.
        Assert.Contains("&roleName=hero%20%26%20co&roleLevel=3&data=%7B", created);
        Assert.Contains("\"roleName\":\"hero & co\"", Uri.UnescapeDataString(created.Split("&data=")[1].Split('&')[0]));
        Assert.Contains("\"roleLevel\":\"3\",", Sent("/user_create_role.php"));
        Assert.Contains("&roleLevel=4&data={", Sent("/role_level.php"));
    }

    [Fact]
    public void TheOnlineLogRunsEvery300SecondsIsCachedOnFailureAndClearedOnOne()
    {
        string answer = "0";
        server.Handler = request => Reply.Text(answer);
        Engine.frameTime = 10f;
        // After 29 frames of 10 seconds (290 s), only the startup request exists; two more frames
        // pass 300 s and trigger the next report.
        RunFrames(29);
        Assert.Single(server.Requests);
        RunFrames(2);
        // Frames go back to 1/30 s before waiting, so waiting for the reply cannot trigger yet
        // another report.
        Engine.frameTime = 1f / 30f;
        RunUntil(() => PlayerPrefs.HasKey("onlineLogStr"));
        string cached = PlayerPrefs.GetString("onlineLogStr");
        // The "0" reply leaves the entry cached; it starts with "_" because roleLevel is still
        // empty.
        Assert.Matches("^_[0-9]+$", cached);

        answer = "1";
        PublicDataVo.Instance.roleLevel = "5";
        Engine.frameTime = 10f;
        RunFrames(31);
        Engine.frameTime = 1f / 30f;
        RunUntil(() => !PlayerPrefs.HasKey("onlineLogStr"));
        Assert.Equal(3, server.Requests.Length);
        // The next report joins the new entry and the cached one with "*", and the "1" reply
        // removes the cache, making three requests in all.
        Assert.Matches("\"onlineData\":\"5_[0-9]+\\*" + cached + "\"", Sent("/user_online.php"));
        Assert.Contains("&onlineState=1&data={", Sent("/user_online.php"));
    }
}
