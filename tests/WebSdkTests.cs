/*
 * Drives WebSDK through its page bridge. Initialization logs an ExternalCall asking the page for
 * the URL. Tests then deliver a URL to WebReceiver with SendMessage and check the SDK static
 * fields, bridge log lines and script text.
 */
using SDK_SPACE;
using SDK_SPACE.PC_SDK;
using UnityEngine;

/// <summary>
/// The web SDK: the page answers GetUrl by sending the login URL to WebReceiver.RetrivedUrl.
/// </summary>
public class WebSdkTests : EngineTest
{
    readonly GameObject receiver;

    public WebSdkTests()
    {
        WebSDK.Inst.InitWebSDK((callback, data) => { });
        receiver = GameObject.Find("WebReceiver");
    }

    [Fact]
    public void TheRetrievedUrlLogsInAndTheLoginIsReportedThroughTheBridge()
    {
        Assert.Contains("Application.ExternalCall GetUrl(WebReceiver, RetrivedUrl)", Logs);
        int authorized = 0;
        SDK.OnAuthorize = () => authorized++;
        // The query-style text maps username to suid, server to serverId, flag to signStr and time
        // to Time.
        receiver.SendMessage("RetrivedUrl", "username=a&server=3&uid=9&flag=f&time=1");
        RunUntil(() => Logged("OnMessage Finish:, nRequestID=4, nResponseID=1"));

        Assert.Equal(1, authorized);
        // OnAuthorize is invoked once and then cleared.
        Assert.Null(SDK.OnAuthorize);
        Assert.Equal(("a", "3", "f", "1", "4399"), (SDK.suid, SDK.serverId, SDK.signStr, SDK.Time, SDK.platformTag));
        Assert.Contains("Application.ExternalEval ClosePlaceholder();", Logs);
        Assert.NotEqual(IntPtr.Zero, WebSDK.Context);
        Assert.Contains(Logs, l => l.Contains("OnResponse Start:, int nRespID=1, int nRetCode=0, int nReqID=4") && l.Contains("\"eventname\":\"logined\"") && l.EndsWith("string szInfo2=logined"));

        WebSDK.LogEnterGame("r7", "hero", "5", "3", "S3");
        Assert.Contains(Logs, l => l.Contains("\"roleId\":\"r7\",\"roleName\":\"hero\",\"uid\":\"a\""));
    }

    [Fact]
    public void AUrlWithoutAUsernameFailsTheLogin()
    {
        int authorized = 0;
        SDK.OnAuthorize = () => authorized++;
        // Without a username the login fails during SendMessage itself, and an alert is shown
        // instead.
        receiver.SendMessage("RetrivedUrl", "server=3&uid=9");
        Assert.Equal(0, authorized);
        Assert.Contains(Logs, l => l.StartsWith("Application.ExternalEval alert("));
    }

    [Fact]
    public void KoutouEscapesItsUrlForTheScript()
    {
        WebSDK.Inst.CurLogin = new SDKLoginData("username=a&server=3&name=n");
        WebSDK.Koutou("gem", "", "6", "1", 1, "p", "gem", "3", "hero", "r", "1", "x\"y<z>");
        string eval = Logs.Single(l => l.StartsWith("Application.ExternalEval ShowKoutou(\""));
        Assert.Contains("\\u0026gameserver=3\\u0026uid=a\\u0026gamemoney=6\\u0026call_back=x\\u0022y\\u003cz\\u003e\\u0026", eval);
        // username comes from the login data's name field, while uid comes from its username.
        Assert.EndsWith("username=n\");", eval);
    }
}
