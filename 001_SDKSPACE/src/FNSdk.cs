/*
 * Forwards game requests to the Android activity that hosts the Unity player, passing a fixed Java
 * method name and arguments for each public method. Instance() lazily creates one shared object,
 * whose constructor looks up UnityPlayer.currentActivity and binds the activity's Call method to a
 * delegate. Every request then goes through CallFnSdkAndroidFunction. Only a few methods keep C#
 * state: Login sets isLoging, Logout and SwitchUser clear IsOauthSet, and SetOauth checks
 * IsOauthSet. LogGiftCode reads user, role and server values from the static fields of the SDK
 * base class instead of taking them as parameters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class FNSdk : SDK_SPACE.SDK
{
    private static FNSdk _instance;

    /// <summary>
    /// The first call builds the object, and so runs the Android activity lookup; later calls
    /// return that same object.
    /// </summary>
    public static FNSdk Instance()
    {
        if (null == _instance)
        {
            _instance = new FNSdk();
        }
        return _instance;
    }

    /// <summary>
    /// Each entry maps a key to a handler taking two strings; this class only exposes the maps, so
    /// callers add, invoke and remove entries themselves.
    /// </summary>
    public Dictionary<string, System.Action<string, string>> imgSucceedCallback = new Dictionary<string, System.Action<string, string>>();
    public Dictionary<string, System.Action<string, string>> imgFailedCallback = new Dictionary<string, System.Action<string, string>>();

    public Action<string> photoCallBack;

    public static Action JoinQQFailedAction;

    public Action<string[]> OnShareSucceed;
    public Action<string[]> OnShareFailed;

    /// <summary>
    /// SetOauth reads this flag, and Logout and SwitchUser clear it; nothing in this class sets it
    /// to true, so other code must do that once the token is applied.
    /// </summary>
    public bool IsOauthSet = false;

    /// <summary>
    /// Login sets this and nothing here clears it, so after the first Login call, later calls
    /// return early until other code resets it to false.
    /// </summary>
    public bool isLoging = false;

   

    private CallAndroid _callAndroid;

    public FNSdk()
    {
        InitJavaFunction();
    }

    private void InitJavaFunction()
    {
        var cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        var act = cls.GetStatic<AndroidJavaObject>("currentActivity");
        // The method group conversion captures the activity object, so the delegate keeps that
        // Java reference for the life of this instance.
        _callAndroid = act.Call;
    }

    /// <summary>
    /// The args array becomes the Java method's argument list unchanged, so its count, order and
    /// types must match the Java method of that name; if the delegate is unbound, the call does
    /// nothing.
    /// </summary>
    void CallFnSdkAndroidFunction(string funname, params object[] args)
    {
        if (_callAndroid!=null)
        {
            _callAndroid(funname, args);
        }
    }

    /// <summary>
    /// The signature matches AndroidJavaObject.Call(string, params object[]), which lets act.Call
    /// bind to this delegate.
    /// </summary>
    private delegate void CallAndroid(string funname, params object[] args);

    public void CheckBindPhoneAnywhere()
    {
        CallFnSdkAndroidFunction("checkBindPhoneAnywhere");
    }

    public void UserCenter()
    {
        CallFnSdkAndroidFunction("userSupports");
    }

    public void Customservice()
    {
        CallFnSdkAndroidFunction("customservice");
    }

    public void JoinQQGroup(string key)
    {
        CallFnSdkAndroidFunction("joinQQGroup", key);
    }

    public void CopyToClipboard(string txt)
    {
        CallFnSdkAndroidFunction("copyToClipboard", txt);
    }

    public void SetDebug(string isDebug)
    {
        CallFnSdkAndroidFunction("setDebug", isDebug);
    }

    public void SetAndroidCallbackUnityObjectName(string gameObjectName)
    {
        CallFnSdkAndroidFunction("setAndroidCallbackUnityObjectName", gameObjectName);
    }

    public void Login()
    {
        if (isLoging)
            return;
        CallFnSdkAndroidFunction("login");
        // The flag is set after the call is dispatched, so a second Login made in the same frame
        // is blocked only if the first reached this line.
        isLoging = true;
    }

    public void Koutou(string productName, string productDesc, string price, string productCount, int rate, string productId,
        string coinName, string serverId, string roleName, string roleId, string level, string callbackInfo)
    {
        // Eleven of the twelve arguments are strings, but rate goes across boxed as an int, so the
        // Java parameter at that position must accept an integer.
        CallFnSdkAndroidFunction("koutou", productName, productDesc, price, productCount, rate, productId, coinName,
            serverId, roleName, roleId, level, callbackInfo);
    }

    public void UpdateUid(string uid)
    {
        CallFnSdkAndroidFunction("UpdateUid", uid);
    }

    public void ShowUserCenter()
    {
        CallFnSdkAndroidFunction("showUserCenter");
    }

    public void ShowGameCenter()
    {
        CallFnSdkAndroidFunction("showGameCenter");
    }

    public void ShowBBS()
    {
        CallFnSdkAndroidFunction("showBBS");
    }

    public void ShowExitDialog()
    {
        CallFnSdkAndroidFunction("showExitDialog");
    }

    public void ShowFloatBar()
    {
        CallFnSdkAndroidFunction("showFloatBar");
    }

    public void HideFloatBar()
    {
        CallFnSdkAndroidFunction("hideFloatBar");
    }

    public void Logout()
    {
        // The flag is cleared before the Java call so that a later SetOauth is forwarded again for
        // the next account.
        IsOauthSet = false;
        CallFnSdkAndroidFunction("logout");
    }

    public void SwitchUser()
    {
        IsOauthSet = false;
        CallFnSdkAndroidFunction("switchUser");
    }

    public void ReleaseSDKAndExitApp()
    {
        CallFnSdkAndroidFunction("releaseSDKAndExitApp");
    }

    public void CheckUpdate()
    {
        CallFnSdkAndroidFunction("checkUpdate");
    }

    public void InitSupportFuncCallBackUnity()
    {
        CallFnSdkAndroidFunction("initSupportFuncCallBackUnity");
    }

    public void SaveToMedia(string path)
    {
        CallFnSdkAndroidFunction("saveToMedia", path);
    }

    public void SaveToMediaFromPath(string path)
    {
        CallFnSdkAndroidFunction("saveToMediaFromPath", path);
    }

    public void GetShareUrl(string uid, string roleId, string roleName, string roleLevel, string serverId, string serverName,
        string callbackInfo, string path, string scale)
    {
        CallFnSdkAndroidFunction("getShareUrl", uid, roleId, roleName, roleLevel, serverId, serverName, callbackInfo, path,
            scale);
    }

    public void loadShareConfig(string uid, string roleId, string roleName, string roleLevel, string serverId, string serverName, string dirRoot)
    {
        CallFnSdkAndroidFunction("loadShareConfig", uid, roleId, roleName, roleLevel, serverId, serverName, dirRoot);
    }

    /// <summary>
    /// inputDict must not be null, because foreach dereferences it.
    /// </summary>
    public void MergePhoto(string path, Dictionary<string, string> inputDict)
    {
        StringBuilder sb = new StringBuilder("");
        // Pairs are flattened as key@@@@value, with @@@@ between pairs. For example,
        // {"a":"1","b":"2"} becomes "a@@@@1@@@@b@@@@2", and an empty dictionary sends "".
        foreach (var keyvalue in inputDict)
        {
            sb.Append(keyvalue.Key + "@@@@" + keyvalue.Value);
            // Dictionary keys are unique, so comparing with the last key leaves the separator off
            // only after the final pair.
            if(inputDict.Last().Key!=keyvalue.Key)
                sb.Append("@@@@");
        }
        CallFnSdkAndroidFunction("mergePhoto", path, sb.ToString());
    }

    public void ShareImg(string path)
    {
        CallFnSdkAndroidFunction("shareImg", path);
    }

    public void ShareImgWithText(string path, string txt)
    {
        CallFnSdkAndroidFunction("shareImgWithText", path, txt);
    }

    public void ShareLink(string title, string desc, string link, string thumbpath)
    {
        CallFnSdkAndroidFunction("shareLink", title, desc, link, thumbpath);
    }

    public void SetOauth(string oauthJson)
    {
        // Once IsOauthSet is true, repeated calls are dropped without reaching Java.
        if (IsOauthSet)
            return;
        CallFnSdkAndroidFunction("setOauth", oauthJson);
    }

    public void UploadImg(string imagePath)
    {
        // This call always sends two arguments, with the second fixed as an empty string.
        CallFnSdkAndroidFunction("uploadImg", imagePath, "");
    }

    public void QihooRegRealName()
    {
        CallFnSdkAndroidFunction("qihooRegRealName");
    }

    public void QihooQueryAntiAddiction()
    {
        CallFnSdkAndroidFunction("qihooQueryAntiAddiction");
    }

    public void UcShowVipPage()
    {
        CallFnSdkAndroidFunction("ucShowVipPage");
    }

    public void MomoGetFriendList()
    {
        CallFnSdkAndroidFunction("momoGetFriendList");
    }

    public void MomoGetUserInfo()
    {
        CallFnSdkAndroidFunction("momoGetUserInfo");
    }

    public void MomoGetOtherUserInfo(string otherUserId)
    {
        // This reuses the Java name of MomoGetUserInfo and adds the user id as the only argument,
        // so both methods reach one Java name with zero or one arguments.
        CallFnSdkAndroidFunction("momoGetUserInfo", otherUserId);
    }

    public void MomoGetShareWithUiItent()
    {
        CallFnSdkAndroidFunction("momoGetShareWithUiItent");
    }

    public void MomoShareToFeed()
    {
        CallFnSdkAndroidFunction("momoShareToFeed");
    }

    public void MomoShareToFriend()
    {
        CallFnSdkAndroidFunction("momoShareToFriend");
    }

    public void MomoShowUserCenterLogo()
    {
        CallFnSdkAndroidFunction("momoShowUserCenterLogo");
    }

    public void MomoHideUserCenterLogo()
    {
        CallFnSdkAndroidFunction("momoHideUserCenterLogo");
    }

    public void MomoShowUserCenter()
    {
        CallFnSdkAndroidFunction("momoShowUserCenter");
    }

    public void MomoFeedback()
    {
        CallFnSdkAndroidFunction("momoFeedback");
    }

    public void RegisterPush(string name)
    {
        CallFnSdkAndroidFunction("registerPush", name);
    }

    public void SetPushTag(string tag)
    {
        CallFnSdkAndroidFunction("setPushTag", tag);
    }

    public void DelPushTag(string tag)
    {
        CallFnSdkAndroidFunction("delPushTag", tag);
    }

    public void LogGiftCode(string giftCode, string lv)
    {
        // The order sent is suid, roleId, roleName, lv, serverId, serverName, giftCode. suid
        // defaults to "0", serverId to "1" and serverName to "Global", while roleId and roleName
        // stay null until other code assigns them.
        CallFnSdkAndroidFunction("logGiftCode", suid, roleId, roleName, lv, serverId, serverName, giftCode);
    }

    public void LogLoginFinish(string userId)
    {
        CallFnSdkAndroidFunction("logLoginFinish", userId);
    }

    public void LogSelectServer(string roleLevel, string userName, string serverId)
    {
        CallFnSdkAndroidFunction("logSelectServer", roleLevel, userName, serverId);
    }

    public void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
    {
        CallFnSdkAndroidFunction("logCreateRole", roleId, roleName, serverId, serverName);
    }

    public void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
    {
        CallFnSdkAndroidFunction("logEnterGame", roleId, roleName, roleLevel, serverId, serverName);
    }

    public void LogRoleLevel(string roleLevel, string serverId)
    {
        CallFnSdkAndroidFunction("logRoleLevel", roleLevel, serverId);
    }

    public void ReStart()
    {
        CallFnSdkAndroidFunction("reStart");
    }
}
