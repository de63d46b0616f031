/*
 * Receives string callbacks from the native side of FNSdk on a persistent Unity object and turns
 * them into state on the static SDK class, flags on FNSdk.Instance(), or calls to registered
 * handlers. Most multi-field messages are split on the literal "|@#", and fields are then taken by
 * position; a length check decides whether any of them are applied. Awake must run before any
 * callback arrives, because it publishes Instance, seeds the supported-function table and tells
 * the native side this object's name. Several callbacks also record their latest message text in
 * CallbackMsg, which GeneralSDK.DebugMsg reads back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SDK_SPACE;
using System.Text.RegularExpressions;
using SDK_SPACE.PC_SDK;

public class FNSdkCallbackUnity : MonoBehaviour
{
    /// <summary>
    /// Holds the last "Function name : X, msg:Y" line written by several callbacks;
    /// GeneralSDK.DebugMsg returns it.
    /// </summary>
    public string CallbackMsg = "";
    /// <summary>
    /// Maps a function name to its supported flag; InitSupportFunction seeds it with false and
    /// FnSdkInitSupprotFunction overwrites it.
    /// </summary>
    private Dictionary<string, bool> _supportFunction;
    /// <summary>
    /// The character with code 1, used as the delimiter between alternating keys and values in
    /// FnSdkInitSupprotFunction.
    /// </summary>
    public static char SeparatorChar = Convert.ToChar(1);
    /// <summary>
    /// Set in Awake, so the most recently awakened component is the one reachable here.
    /// </summary>
    public static FNSdkCallbackUnity Instance;
    public void Awake()
    {
        FNSdkCallbackUnity.Instance = this;
        InitSupportFunction();
        if (FNSdk.Instance() != null)
        {
            FNSdk.Instance().SetDebug("false");
            // Passes this GameObject's name so the native side can address its replies here;
            // GeneralSDK.SetupSDK names the object "FNSDK" before adding this component, so Awake
            // already sees that name.
            FNSdk.Instance().SetAndroidCallbackUnityObjectName(this.gameObject.name);
        }
    }

    /// <summary>
    /// Until the native support list arrives, each of these eight functions reports false from
    /// IsSupportFunction.
    /// </summary>
    private void InitSupportFunction()
    {
        _supportFunction = new Dictionary<string, bool>();
        _supportFunction.Add(FNSdkSupportFunction.FUNC_hideFloatBar, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_logout, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showBBS, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showFloatBar, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showGameCenter, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showPlatformExitDialog, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_showUserCenter, false);
        _supportFunction.Add(FNSdkSupportFunction.FUNC_switchUser, false);
    }


    public void BackLocationInfo(string addr)
    {
        Debug.Log("|LOGIN_TAG| BackLocationInfo: " + addr);
        // A null or empty address leaves the previously stored SDK.Location unchanged.
        if (!String.IsNullOrEmpty(addr))
            SDK.Location = addr;
    }

    public void BindPhoneSucceed(string msg)
    {
        DebugUtil.Log("android set bindphone ok");
        SDK.bindPhoneSucceedCallback = true;
        SDK.isBindPhone = true;
    }

    /// <summary>
    /// Unlike BindPhoneSucceed, this raises the success flag only for platform "274"; isBindPhone
    /// is set on every platform.
    /// </summary>
    public void CheckBindPhoneAnywhereOk(string msg)
    {
        DebugUtil.Log("android check bindphone ok");
        if (SDK.platformId == "274")
            SDK.bindPhoneSucceedCallback = true;

        SDK.isBindPhone = true;
    }

    public void JoinQQFailed()
    {
        FNSdk.JoinQQFailedAction();
    }

    public void GetShareUrl(string msg)
    {
        Debug.Log("|LOGIN_TAG| GetShareUrl: " + msg);
        // Regex.Split with the escaped pattern splits at each literal "|@#", so "u|@#x|@#y|@#d"
        // yields four fields.
        string[] resultList
            = Regex.Split(msg, "\\|@#");

        // The raw message is always stored in data2, even when too few fields arrive; with four or
        // more fields, field 0 goes to data1 and field 3 to data4, and fields 1 and 2 are ignored.
        SDK_SPACE.SDK.data2 = msg;
        if (resultList.Length >= 4)
        {
            SDK_SPACE.SDK.data1 = resultList[0];
            SDK_SPACE.SDK.data4 = resultList[3];
            DebugUtil.Log(SDK_SPACE.SDK.data1);
        }
    }


    public void FnSdkInitFailed(string msg)
    {
        CallbackMsg = "Function name : FnSdkInitFailed, msg:" + msg;
    }

    public void BackPackageInfo(string msg)
    {
        Debug.Log("|LOGIN_TAG| BackPackageInfo: " + msg);
        string[] resultList
                = Regex.Split(msg, "\\|@#");
        // With fewer than three fields nothing is stored.
        if (resultList.Length >= 3)
        {
            SDK_SPACE.SDK.apkVersionInfo = resultList[0];
            // bool.TryParse leaves useSDKExitPromt false when field 1 is not "true" or "false" in
            // any letter case.
            bool.TryParse(resultList[1], out SDK_SPACE.SDK.useSDKExitPromt);
            // An empty third field falls back to channel "0".
            SDK_SPACE.PC_SDK.PCConfig.ChannelId = string.IsNullOrEmpty(resultList[2]) ? "0" : resultList[2];
            DebugUtil.Log(msg);
        }
    }


    public void BackDeviceInfo(string msg)
    {
        SDK_SPACE.SDK.deviceInfo = msg;
    }

    public void BackUserName(string msg)
    {
        SDK.userName = msg;
    }

    public void ShareSucceed(string msg)
    {
        Debug.Log("|LOGIN_TAG|--SDK ShareSucceed----" + msg);
        string[] resultList = Regex.Split(msg, "\\|@#");

        // The handler receives the whole split array, however many fields it has; with no handler
        // set, the message is only logged.
        var handle = FNSdk.Instance().OnShareSucceed;
        if (handle != null)
        {
            handle(resultList);
        }
    }

    public void ShareFailed(string msg)
    {
        Debug.Log("|LOGIN_TAG|--SDK ShareFailed----" + msg);
        string[] resultList = Regex.Split(msg, "\\|@#");

        var handle = FNSdk.Instance().OnShareFailed;
        if (handle != null)
        {
            handle(resultList);
        }
    }

    public void LoginComplete(string msg)
    {
        Debug.Log("|LOGIN_TAG|--SDK LoginComplete----" + msg);
        // Cleared first, so the in-progress login flag drops even when the message turns out to be
        // malformed.
        FNSdk.Instance().isLoging = false;
        CallbackMsg = "Function name : LoginComplete, msg:" + msg;
        string[] resultList
            = Regex.Split(msg, "\\|@#");
        // Fewer than four fields leaves login state untouched and does not raise OnAuthorize.
        // Example: "u1|@#ext|@#9|@#tag" sets suid "u1", ext "ext", platformId "9" and platformTag
        // "tag", and a fifth field would become fnPid.
        if (resultList.Length >= 4)
        {
            SDK_SPACE.SDK.suid = resultList[0];
            SDK_SPACE.SDK.ext = resultList[1];
            SDK_SPACE.SDK.platformId = resultList[2];
            SDK_SPACE.SDK.platformTag = resultList[3];

            if (resultList.Length >= 5)
                SDK_SPACE.SDK.fnPid = resultList[4];

            // signStr is emptied on this path, whereas iOSSDKReceiver fills it from the native
            // message.
            SDK_SPACE.SDK.signStr = "";

            SDK_SPACE.SDK.IsLoginSucceed = true;
            FNSdk.Instance().LogLoginFinish(SDK_SPACE.SDK.suid);
            // OnAuthorize fires only after IsLoginSucceed is set to true, so handlers see a
            // completed login.
            if (SDK_SPACE.SDK.OnAuthorize != null)
            {
                SDK_SPACE.SDK.OnAuthorize();
            }
        }
    }

    /// <summary>
    /// Raises the same OnAuthorize event as a successful login; handlers must check IsLoginSucceed
    /// to tell the two apart.
    /// </summary>
    public void LoginError(string msg)
    {
        Debug.Log("----LoginError----");
        FNSdk.Instance().isLoging = false;
        CallbackMsg = "Function name : LoginError, msg:" + msg;
        SDK_SPACE.SDK.IsLoginSucceed = false;
        if (SDK_SPACE.SDK.OnAuthorize != null)
        {
            SDK_SPACE.SDK.OnAuthorize();
        }
    }

    public void LoginOutSuccess(string msg)
    {
        Debug.Log("----LoginOutSuccess----");
        FNSdk.Instance().isLoging = false;
        CallbackMsg = "Function name : LoginOutSuccess, msg:" + msg;
        SDK_SPACE.SDK.IsLoginSucceed = false;
        if (SDK_SPACE.SDK.OnLoginOutSuccess != null)
        {
            SDK_SPACE.SDK.OnLoginOutSuccess();
        }
    }

    /// <summary>
    /// Unlike LoginError, this leaves IsLoginSucceed as it was.
    /// </summary>
    public void LoginCancel(string msg)
    {
        Debug.Log("----LoginCancel----" + SDK_SPACE.SDK.OnLoginCancel);
        FNSdk.Instance().isLoging = false;
        if (SDK_SPACE.SDK.OnLoginCancel != null)
        {
            SDK_SPACE.SDK.OnLoginCancel();
        }
    }

    public void FnSdkNotNewVersion(string msg)
    {
        CallbackMsg = "Function name : FnSdkNotNewVersion, msg:" + msg;
    }

    public void FnSdkKoutouSuccess(string msg)
    {
        CallbackMsg = "Function name : FnSdkKoutouSuccess, msg:" + msg;
    }

    public void FnSdkInitSupprotFunction(string msg)
    {
        CallbackMsg = "Function name : FnSdkInitSupprotFunction, msg:" + msg;

        // The message is key, value, key, value… joined by SeparatorChar.
        string[] pairs = msg.Split(new char[] { SeparatorChar });
        // The condition i + 1 < Length drops a trailing key that has no value; "showBBS", "true",
        // "logout" sets showBBS to true and ignores logout.
        for (int i = 0; i + 1 < pairs.Length; i += 2)
        {
            string key = pairs[i];
            string value = pairs[i + 1];
            // Only the exact lowercase "true" enables a function; "True" or "1" disable it.
            bool keyvalue = value == "true" ? true : false;
            // Unknown keys are added, so IsSupportFunction can answer for names beyond the seeded
            // eight.
            if (_supportFunction.ContainsKey(key))
            {
                _supportFunction[key] = keyvalue;
            }
            else
            {
                _supportFunction.Add(key, keyvalue);
            }
        }
    }

    /// <summary>
    /// Returns false for any name that was never seeded or reported.
    /// </summary>
    public bool IsSupportFunction(string functionName)
    {
        if (_supportFunction.ContainsKey(functionName))
        {
            return _supportFunction[functionName];
        }
        else
        {
            return false;
        }
    }

    public void SetInternetType(string type)
    {
        Debug.Log("InternetType:" + type);
        // int.TryParse writes 0 into InternetType when the text is not an integer.
        int.TryParse(type, out SDK_SPACE.SDK.InternetType);
    }

    public void SetOauthSucceedCallback(string msg)
    {
        Debug.Log("SetOauthSucceedCallback=" + msg);
        FNSdk.Instance().IsOauthSet = true;
    }
    public void UploadImgSucceedCallback(string msg)
    {
        Debug.Log("UploadImgSucceedCallback=" + msg);
        // The message is "result|@#path"; the path selects the callback that GeneralSDK.UploadImg
        // registered for that file.
        string[] resultList = Regex.Split(msg, "\\|@#");
        if (resultList.Length >= 2)
        {
            string rebackValues = resultList[0];
            string curPath = resultList[1];
            if (FNSdk.Instance().imgSucceedCallback.ContainsKey(curPath))
            {
                FNSdk.Instance().imgSucceedCallback[curPath](rebackValues, curPath);
                // Removing the entry after the call makes each callback fire at most once; the
                // failure callback for the same path stays registered until a later UploadImg for
                // that path replaces it.
                FNSdk.Instance().imgSucceedCallback.Remove(curPath);
            }
        }
    }

    public void UploadImgFaildCallback(string msg)
    {
        Debug.Log("UploadImgFaildCallback=" + msg);

        string[] resultList = Regex.Split(msg, "\\|@#");
        if (resultList.Length >= 2)
        {
            string rebackValues = resultList[0];
            string curPath = resultList[1];
            if (FNSdk.Instance().imgFailedCallback.ContainsKey(curPath))
            {
                FNSdk.Instance().imgFailedCallback[curPath](rebackValues, curPath);
                FNSdk.Instance().imgFailedCallback.Remove(curPath);
            }
        }
    }

    /// <summary>
    /// Passes the raw message through unchanged; with no handler set, it is dropped.
    /// </summary>
    public void PhotoHelperCallback(string msg)
    {
        if (FNSdk.Instance().photoCallBack != null)
            FNSdk.Instance().photoCallBack(msg);
    }
}
