/*
 * Drives the Android side of the SDK from both ends. The constructor sets the SDK up through
 * GeneralSDK.SetupSDK with a handler that records each reported callback. The tests then call
 * GeneralSDK, FNSdk or SDK directly, or play the activity's replies with SendMessage on the
 * receiver object. Outgoing calls are counted by Calls, which matches whole log lines, and replies
 * are checked through the static members of SDK and PCConfig and through the handlers the tests
 * install. Many replies carry fields joined by "|@#", and the tests fix how each handler splits
 * them and what it does when there are too few.
 */
using SDK_SPACE;
using SDK_SPACE.PC_SDK;
using UnityEngine;

/// <summary>
/// The Android SDK: the activity's replies reach FNSdkCallbackUnity by SendMessage on the "FNSDK" object, and each
/// call to the activity shows in the log of the device stand-in.
/// </summary>
public class AndroidSdkTests : EngineTest
{
    /// <summary>
    /// Callbacks in the order SetupSDK's handler reports them; the data argument is dropped.
    /// </summary>
    readonly List<SDKCallback> reported = new List<SDKCallback>();
    readonly GameObject receiver;

    public AndroidSdkTests()
    {
        // Both flags are cleared before setup because the tests count login() and setOauth calls,
        // which a login in progress or an oauth already set hold back.
        FNSdk.Instance().isLoging = false;
        FNSdk.Instance().IsOauthSet = false;
        GeneralSDK.SetupSDK((callback, data) => reported.Add(callback));
        // Looked up after SetupSDK; GameObject.Find returns only an active object, and the first
        // test shows that this object carries FNSdkCallbackUnity.Instance.
        receiver = GameObject.Find("FNSDK");
    }

    int Calls(string call)
    {
        // Counts log lines equal to the whole call, arguments included, so "login()" matches no
        // call that has arguments.
        return Logs.Count(l => l == "AndroidJavaObject currentActivity." + call);
    }

    [Fact]
    public void SetupSDKRegistersItsReceiverWithTheActivityAndReportsInitOk()
    {
        // SetupSDK reports SDKInitOk alone, registers "FNSDK" with the activity once and asks for
        // the support table once.
        Assert.Equal(new[] { SDKCallback.SDKInitOk }, reported);
        Assert.Equal(1, Calls("setAndroidCallbackUnityObjectName(FNSDK)"));
        Assert.Equal(1, Calls("initSupportFuncCallBackUnity()"));
        Assert.Same(receiver.GetComponent<FNSdkCallbackUnity>(), FNSdkCallbackUnity.Instance);
    }

    [Fact]
    public void LoginIsForwardedOnceWhileOneIsInProgress()
    {
        // The second Login finds one in progress and is not forwarded (count 1); LoginCancel ends
        // it, so the third goes out (count 2).
        GeneralSDK.Login();
        GeneralSDK.Login();
        Assert.Equal(1, Calls("login()"));
        receiver.SendMessage("LoginCancel", "");
        GeneralSDK.Login();
        Assert.Equal(2, Calls("login()"));
    }

    [Fact]
    public void LoginCompleteFillsTheSessionAndAuthorizes()
    {
        int authorized = 0;
        SDK.OnAuthorize = () => authorized++;
        SDK.signStr = "old";
        GeneralSDK.Login();
        // The five "|@#" fields map in order to suid, ext, platformId, platformTag and fnPid.
        // signStr goes from "old" to empty, OnAuthorize fires once, and logLoginFinish gets the
        // suid.
        receiver.SendMessage("LoginComplete", "u1|@#ext1|@#7|@#tag7|@#fn9");

        Assert.Equal(1, authorized);
        Assert.True(SDK.IsLoginSucceed);
        Assert.Equal(new[] { "u1", "ext1", "7", "tag7", "fn9", "" }, new[] { SDK.suid, SDK.ext, SDK.platformId, SDK.platformTag, SDK.fnPid, SDK.signStr });
        Assert.Equal(1, Calls("logLoginFinish(u1)"));
        Assert.False(FNSdk.Instance().isLoging);
    }

    [Fact]
    public void AShortLoginReplyOnlyEndsTheLoginInProgress()
    {
        int authorized = 0;
        SDK.OnAuthorize = () => authorized++;
        GeneralSDK.Login();
        // With three fields instead of five, nothing is authorized, suid reads "0" and
        // IsLoginSucceed stays false, yet the login in progress still ends.
        receiver.SendMessage("LoginComplete", "u1|@#ext1|@#7");

        Assert.Equal((0, "0", false), (authorized, SDK.suid, SDK.IsLoginSucceed));
        Assert.False(FNSdk.Instance().isLoging);
    }

    [Fact]
    public void LoginErrorLogoutAndCancelRaiseTheirEvents()
    {
        List<string> events = new List<string>();
        SDK.OnAuthorize = () => events.Add("authorize " + SDK.IsLoginSucceed);
        SDK.OnLoginOutSuccess = () => events.Add("logout " + SDK.IsLoginSucceed);
        SDK.OnLoginCancel = () => events.Add("cancel");

        // IsLoginSucceed is set true before each reply, so the events show that both LoginError
        // and LoginOutSuccess clear it before raising theirs. A login error is reported through
        // OnAuthorize, not through an event of its own.
        SDK.IsLoginSucceed = true;
        receiver.SendMessage("LoginError", "denied");
        SDK.IsLoginSucceed = true;
        receiver.SendMessage("LoginOutSuccess", "");
        receiver.SendMessage("LoginCancel", "");

        Assert.Equal(new[] { "authorize False", "logout False", "cancel" }, events);
        // The last debug message is LoginOutSuccess's, with its empty msg, so LoginCancel, sent
        // after it, records none.
        Assert.Equal("Function name : LoginOutSuccess, msg:", GeneralSDK.DebugMsg());
    }

    [Fact]
    public void CallsReachTheActivityByNameWithTheirArguments()
    {
        SDK.roleId = null;
        SDK.roleName = null;
        GeneralSDK.Koutou("gem", "60 gems", "6", "1", 10, "p60", "gem", "3", "hero", "r1", "12", "cb");
        FNSdk.Instance().MergePhoto("photo.png", new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
        FNSdk.Instance().LogGiftCode("GIFT", "5");
        FNSdk.Instance().MomoGetOtherUserInfo("friend");
        GeneralSDK.LogRoleLevel("8");

        // The twelve Koutou arguments reach koutou in order, with 10 as text. The dictionary goes
        // out as key and value joined by "@@@@" in insertion order, giving a@@@@1@@@@b@@@@2.
        // MomoGetOtherUserInfo reaches the activity as momoGetUserInfo, and LogRoleLevel adds a
        // second argument, 1.
        Assert.Equal(1, Calls("koutou(gem, 60 gems, 6, 1, 10, p60, gem, 3, hero, r1, 12, cb)"));
        Assert.Equal(1, Calls("mergePhoto(photo.png, a@@@@1@@@@b@@@@2)"));
        Assert.Equal(1, Calls("logGiftCode(0, , , 5, 1, Global, GIFT)"));
        Assert.Equal(1, Calls("momoGetUserInfo(friend)"));
        Assert.Equal(1, Calls("logRoleLevel(8, 1)"));
    }

    [Fact]
    public void SetOauthIsSkippedOnceSetUntilTheNextLogout()
    {
        // setOauth goes out for {1}; after SetOauthSucceedCallback, {2} is skipped (0 calls) until
        // Logout, after which {3} goes out again.
        FNSdk.Instance().SetOauth("{1}");
        receiver.SendMessage("SetOauthSucceedCallback", "ok");
        FNSdk.Instance().SetOauth("{2}");
        GeneralSDK.Logout();
        FNSdk.Instance().SetOauth("{3}");

        Assert.Equal(new[] { 1, 0, 1 }, new[] { Calls("setOauth({1})"), Calls("setOauth({2})"), Calls("setOauth({3})") });
    }

    [Fact]
    public void TheSupportTableTakesOnlyALowercaseTrue()
    {
        FNSdkCallbackUnity table = FNSdkCallbackUnity.Instance;
        char s = FNSdkCallbackUnity.SeparatorChar;
        // Names and values alternate on SeparatorChar. showBBS and newFunc (a name with no
        // FNSdkSupportFunction constant) read true. logout with "TRUE" does not, "odd" has no
        // value, and switchUser, never sent, reads false.
        receiver.SendMessage("FnSdkInitSupprotFunction", "showBBS" + s + "true" + s + "newFunc" + s + "true" + s + "logout" + s + "TRUE" + s + "odd");

        Assert.True(table.IsSupportFunction(FNSdkSupportFunction.FUNC_showBBS));
        Assert.True(table.IsSupportFunction("newFunc"));
        Assert.False(table.IsSupportFunction(FNSdkSupportFunction.FUNC_logout));
        Assert.False(table.IsSupportFunction(FNSdkSupportFunction.FUNC_switchUser));
        Assert.False(table.IsSupportFunction("odd"));
    }

    [Fact]
    public void InfoCallbacksFillTheSdkState()
    {
        // With an empty third field ChannelId reads "0", and "true" turns the exit prompt on; in
        // the next reply "yes" counts as false and "88" sets the channel.
        receiver.SendMessage("BackPackageInfo", "2.1|@#true|@#");
        Assert.Equal(("2.1", true, "0"), (SDK.apkVersionInfo, SDK.useSDKExitPromt, PCConfig.ChannelId));
        receiver.SendMessage("BackPackageInfo", "2.2|@#yes|@#88");
        Assert.Equal(("2.2", false, "88"), (SDK.apkVersionInfo, SDK.useSDKExitPromt, PCConfig.ChannelId));
        PCConfig.ChannelId = "270";

        // Device info is kept whole, "|" and all.
        receiver.SendMessage("BackDeviceInfo", "Pixel|phone");
        Assert.Equal("Pixel|phone", SDK.deviceInfo);

        SDK.data1 = SDK.data4 = null;
        // Two fields are stored whole in data2 and leave data1 and data4 null; with four, data1
        // takes the first and data4 the fourth.
        receiver.SendMessage("GetShareUrl", "url|@#x");
        Assert.Equal(("url|@#x", null, null), (SDK.data2, SDK.data1, SDK.data4));
        receiver.SendMessage("GetShareUrl", "url|@#b|@#c|@#qr");
        Assert.Equal(("url", "qr"), (SDK.data1, SDK.data4));

        // Text that is not a number gives 0.
        receiver.SendMessage("SetInternetType", "3");
        Assert.Equal(3, SDK.InternetType);
        receiver.SendMessage("SetInternetType", "wifi");
        Assert.Equal(0, SDK.InternetType);
    }

    [Fact]
    public void ShareRepliesReachTheirHandlersSplit()
    {
        List<string> shared = new List<string>();
        // Handlers receive the reply split on "|@#"; "qq" arrives as one field.
        FNSdk.Instance().OnShareSucceed = fields => shared.Add("ok " + string.Join(",", fields));
        FNSdk.Instance().OnShareFailed = fields => shared.Add("failed " + string.Join(",", fields));
        receiver.SendMessage("ShareSucceed", "wx|@#1");
        receiver.SendMessage("ShareFailed", "qq");
        Assert.Equal(new[] { "ok wx,1", "failed qq" }, shared);
    }

    [Fact]
    public void PhoneBindingIsConfirmedAndOnlyPlatform274GetsTheCallbackFromACheck()
    {
        SDK.isBindPhone = SDK.bindPhoneSucceedCallback = false;
        // A check sets isBindPhone on any platform but sets bindPhoneSucceedCallback only when
        // platformId is "274"; BindPhoneSucceed sets both.
        SDK.platformId = "7";
        receiver.SendMessage("CheckBindPhoneAnywhereOk", "");
        Assert.Equal((true, false), (SDK.isBindPhone, SDK.bindPhoneSucceedCallback));
        SDK.platformId = "274";
        receiver.SendMessage("CheckBindPhoneAnywhereOk", "");
        Assert.True(SDK.bindPhoneSucceedCallback);

        SDK.isBindPhone = SDK.bindPhoneSucceedCallback = false;
        receiver.SendMessage("BindPhoneSucceed", "");
        Assert.Equal((true, true), (SDK.isBindPhone, SDK.bindPhoneSucceedCallback));
    }

    [Fact]
    public void EachUploadIsAnsweredOnceByItsPath()
    {
        List<string> answers = new List<string>();
        // The second UploadImg for a.png replaces the first's handlers, so "old" is never
        // answered. Each path is answered once: the second success for a.png is dropped, as are
        // replies for the unknown c.png or with no path field. Every call goes out as uploadImg
        // with an empty second argument, 3 calls in all.
        GeneralSDK.UploadImg("a.png", (v, p) => answers.Add("old " + v), (v, p) => answers.Add("old failed " + v));
        GeneralSDK.UploadImg("a.png", (v, p) => answers.Add("ok " + v + " " + p), (v, p) => answers.Add("failed " + v + " " + p));
        GeneralSDK.UploadImg("b.png", (v, p) => answers.Add("ok " + v + " " + p), (v, p) => answers.Add("failed " + v + " " + p));

        receiver.SendMessage("UploadImgSucceedCallback", "url1|@#a.png");
        receiver.SendMessage("UploadImgSucceedCallback", "url2|@#a.png");
        receiver.SendMessage("UploadImgFaildCallback", "busy|@#b.png");
        receiver.SendMessage("UploadImgFaildCallback", "busy|@#c.png");
        receiver.SendMessage("UploadImgSucceedCallback", "nopath");

        Assert.Equal(new[] { "ok url1 a.png", "failed busy b.png" }, answers);
        Assert.Equal(3, Calls("uploadImg(a.png, )") + Calls("uploadImg(b.png, )"));
    }
}
