/*
 * Plays the native side of the iOS SDK by sending messages to the iOSSDKReceiver object, then
 * checks the static SDK fields, the callbacks and the iOSSDK state those messages change. The
 * constructor runs InitiOSSDK before looking the receiver up by name, because that call creates
 * the object. SDK and iOSSDK.inst are shared statics, so each test sets the callbacks it reads and
 * clears the upload table it fills.
 */
using SDK_SPACE;
using UnityEngine;

/// <summary>
/// The iOS SDK: native code reaches iOSSDKReceiver by SendMessage on the object InitiOSSDK creates.
/// </summary>
public class IosSdkTests : EngineTest
{
    readonly GameObject receiver;

    public IosSdkTests()
    {
        iOSSDK.inst.InitiOSSDK();
        receiver = GameObject.Find("iOSSDKReceiver");
    }

    static string Login(string suid)
    {
        return "suid=" + suid + "&device_adid=ad1&signStr=sig&timestamp=99&username=name1&verifyToken=tok";
    }

    [Fact]
    public void EngineCallBackLogsInOnceAndAnotherAccountLogsOutFirst()
    {
        List<string> events = new List<string>();
        SDK.OnAuthorize = () => events.Add("authorize " + SDK.suid);
        SDK.OnLoginOutSuccess = () => events.Add("logout " + SDK.suid);
        // A fresh GUID cannot match the account already held in the static SDK state, so this
        // first reply is a real login. Its events are then dropped.
        string first = Guid.NewGuid().ToString("N");
        receiver.SendMessage("EngineCallBack", Login(first));
        events.Clear();
        // Neither an empty reply nor a second login of the same account may raise any event.
        receiver.SendMessage("EngineCallBack", "");
        receiver.SendMessage("EngineCallBack", Login(first));
        Assert.Empty(events);

        // A different account first logs out the old one while SDK.suid still holds it, and only
        // then authorizes the new one.
        receiver.SendMessage("EngineCallBack", Login("u2"));
        Assert.Equal(new[] { "logout " + first, "authorize u2" }, events);
        Assert.Equal(("ad1", "sig", "99", "name1", "tok", iOSSDK.iOSPlatformId), (SDK.deviceInfo, SDK.signStr, SDK.Time, SDK.userName, SDK.ext, SDK.platformId));
        Assert.True(SDK.IsLoginSucceed);
    }

    [Fact]
    public void CancelBatteryAndShareRepliesSetTheState()
    {
        int cancelled = 0;
        SDK.OnLoginCancel = () => cancelled++;
        SDK.IsLoginSucceed = true;
        receiver.SendMessage("EngineCancelLogin");
        Assert.Equal((1, false), (cancelled, SDK.IsLoginSucceed));

        receiver.SendMessage("BatteryLevel", "0.75");
        Assert.Equal(0.75f, iOSSDK.BatteryLv);
        // Text that does not parse sets the level to 0 rather than keeping 0.75.
        receiver.SendMessage("BatteryLevel", "full");
        Assert.Equal(0f, iOSSDK.BatteryLv);

        receiver.SendMessage("GetShareDataComplete", "url=u1&qrcode=q1&desc=d1");
        Assert.Equal(("u1", "q1", "d1"), (SDK.data1, SDK.data3, SDK.data4));
        // A reply without desc still updates url and qrcode, keeps the previous data4 and logs an
        // error.
        receiver.SendMessage("GetShareDataComplete", "url=u2&qrcode=q2");
        Assert.Equal(("u2", "q2", "d1"), (SDK.data1, SDK.data3, SDK.data4));
        Assert.Contains(Logs, l => l.StartsWith("unity mcbb iossdkreceiver : GetShareDataComplete error"));

        Dictionary<string, string> response = null;
        iOSSDK.inst.OnShareResp = dict => response = dict;
        receiver.SendMessage("OnShareResp", "code=0&to=wx");
        Assert.Equal("wx", response["to"]);
    }

    [Fact]
    public void UploadRepliesGoToTheLastUploadedPathOnce()
    {
        List<string> answers = new List<string>();
        iOSSDK.inst.imgSucceedCallback["a.png"] = (v, p) => answers.Add("a " + v);
        iOSSDK.inst.imgSucceedCallback["b.png"] = (v, p) => answers.Add("b " + v + " " + p);
        iOSSDK.inst.imgFailedCallback["b.png"] = (v, p) => answers.Add("b failed " + v);
        iOSSDK.inst.UploadImg("a.png");
        iOSSDK.inst.UploadImg("b.png");

        receiver.SendMessage("UploadImgSucceedCallback", "url1");
        // The b.png success callback fires once, so url2 finds nothing to call. a.png was replaced
        // as the pending path and never answers, but b.png's failure entry still fires.
        receiver.SendMessage("UploadImgSucceedCallback", "url2");
        receiver.SendMessage("UploadImgFaildCallback", "busy");

        Assert.Equal(new[] { "b url1 b.png", "b failed busy" }, answers);
        iOSSDK.inst.imgSucceedCallback.Clear();
    }
}
