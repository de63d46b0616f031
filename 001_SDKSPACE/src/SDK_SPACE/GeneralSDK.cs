/*
 * Static facade the game calls instead of FNSdk; nearly every method forwards to FNSdk.Instance().
 * SetupSDK must run first: it creates the persistent "FNSDK" object carrying FNSdkCallbackUnity,
 * where native replies land, and then reports SDKInitOk to the caller. UploadImg pairs an upload
 * request with per-path callbacks that FNSdkCallbackUnity later invokes and removes, and DebugMsg
 * reads back the last message that component recorded.
 */
using System;
using SDK_SPACE.PC_SDK;
using UnityEngine;

namespace SDK_SPACE
{
    public class GeneralSDK
    {
        private static SDK sdk;
        /// <summary>
        /// Always resolves through FNSdk.Instance(), so the null and type checks below reflect
        /// whatever that call returns at the moment.
        /// </summary>
        public static SDK Sdk
        {
            get { return FNSdk.Instance(); }
        }

        public static void SetupSDK(Action<SDKCallback, object> cb)
        {
            Debug.Log("SetupSDK(Action<SDK);............");
            // When no SDK instance exists, the method returns without invoking cb, so the caller
            // never receives SDKInitOk.
            if (Sdk == null) return;
            // Uses an exact type comparison, so a subclass of FNSdk would not get the callback
            // object.
            if (Sdk.GetType() == typeof(FNSdk))
            {
                GameObject obj = new GameObject();
                obj.SetActive(true);
                obj.name = "FNSDK";
                // DontDestroyOnLoad keeps the receiver alive across scene changes, so callbacks
                // that arrive later still find it by name.
                GameObject.DontDestroyOnLoad(obj);
                NGUITools.AddMissingComponent<FNSdkCallbackUnity>(obj);
                // Called after the component is added, so its Awake has already created the
                // support table that this request's reply fills.
                FNSdk.Instance().InitSupportFuncCallBackUnity();
            }
            // cb is optional, and its second argument is always null here.
            if (cb != null) cb(SDKCallback.SDKInitOk, null);
        }

        public static string DebugMsg()
        {
            // Any exception, including FNSdkCallbackUnity.Instance still being null before
            // SetupSDK, yields an empty string.
            try
            {
                if (Sdk == null) return "";
                if (Sdk.GetType() == typeof(FNSdk))
                {
                    return FNSdkCallbackUnity.Instance.CallbackMsg;
                }
            }
            catch
            {

            }
            return "";
        }

        public static void Login()
        {
            FNSdk.Instance().Login();
        }


        public static void Koutou(string productName, string productDesc, string price,
                        string productCount, int rate, string productId,
                        string coinName, string serverId, string roleName,
                        string roleId, string level, string callbackInfo)
        {
            FNSdk.Instance().Koutou(productName, productDesc, price,
                                   productCount, rate, productId,
                                   coinName, serverId, roleName,
                                   roleId, level, callbackInfo);
        }

        public static void UserCenter()
        {
            FNSdk.Instance().UserCenter();
        }

        public static void CustomService()
        {
            FNSdk.Instance().Customservice();
        }

        public static void JoinQQGroup(string key)
        {
            FNSdk.Instance().JoinQQGroup(key);
        }

        public static void ShowFloatBar()
        {
            FNSdk.Instance().ShowFloatBar();
        }

        public static void Logout()
        {
            FNSdk.Instance().Logout();
        }


        public static void SetDebug(string isDebug)
        {
            FNSdk.Instance().SetDebug(isDebug);
        }


        public static void SwitchUser()
        {
            FNSdk.Instance().SwitchUser();
        }

        public static void ReleaseSDKAndExitApp()
        {
            FNSdk.Instance().ReleaseSDKAndExitApp();
        }

        public static void CheckUpdate()
        {
            if (Sdk == null)
            {
                SetupSDK(null);
            }

            FNSdk.Instance().CheckUpdate();
        }


        public static void InitSupportFuncCallBackUnity()
        {
            FNSdk.Instance().InitSupportFuncCallBackUnity();
        }

        public static void UploadImg(string imgPath, Action<string, string> succeedCallback, Action<string, string> failedCallback)
        {
            // Does nothing unless the SDK is exactly FNSdk, and in that case neither callback is
            // ever invoked.
            if (Sdk != null && typeof(FNSdk) == Sdk.GetType())
            {
                // The upload is requested first, and the callbacks are stored afterwards, keyed by
                // the exact path string.
                FNSdk.Instance().UploadImg(imgPath);
                // A second upload of the same path replaces the earlier callbacks, so only the
                // latest pair is invoked when the reply comes.
                if (FNSdk.Instance().imgSucceedCallback.ContainsKey(imgPath))
                    FNSdk.Instance().imgSucceedCallback[imgPath] = succeedCallback;
                else
                    FNSdk.Instance().imgSucceedCallback.Add(imgPath, succeedCallback);

                if (FNSdk.Instance().imgFailedCallback.ContainsKey(imgPath))
                    FNSdk.Instance().imgFailedCallback[imgPath] = failedCallback;
                else
                    FNSdk.Instance().imgFailedCallback.Add(imgPath, failedCallback);
            }
        }
        public static void CheckBindPhone()
        {
            DebugUtil.Log("check bind phone");
            if (Sdk != null && typeof(FNSdk) == Sdk.GetType())
            {
                {
                    DebugUtil.Log("android check bind phone");
                    FNSdk.Instance().CheckBindPhoneAnywhere();
                }
            }
        }
        public static void LogSelectServer(string roleLevel, string userName, string serverId)
        {
            FNSdk.Instance().LogSelectServer(roleLevel,userName,serverId);
        }
        public static void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
        {
            FNSdk.Instance().LogCreateRole(roleId, roleName, serverId, serverName);
        }
        public static void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
        {
            FNSdk.Instance().LogEnterGame(roleId, roleName, roleLevel, serverId, serverName);
        }
        public static void LogOnline(string onlineState)
        {
        }

        public static void LogRoleLevel(string roleLevel)
        {
            // The server id comes from the shared SDK.serverId, not from the caller.
            string serverId = SDK.serverId;
            FNSdk.Instance().LogRoleLevel(roleLevel, serverId);
        }

        public static void RegisterPush(string name)
        {
            Debug.Log("RegisterPush:" + name);
            FNSdk.Instance().RegisterPush(name);
        }
        public static void SetPushTag(string tag)
        {
            FNSdk.Instance().SetPushTag(tag);
        }

        public static void DelPushTag(string tag)
        {
            FNSdk.Instance().DelPushTag(tag);
        }
    }
}
