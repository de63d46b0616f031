/*
 * iOS-side SDK object with the same surface as the Android wrapper, reached through the lazily
 * created singleton inst. Most methods only log, while a few keep small pieces of state: a flag
 * set between ShowPaymentLoadingView and RemovePaymentLoadingView, a flag linking LogCreateRole to
 * the next LogSelectServer, and the last upload path. InitiOSSDK must be called to create the
 * receiver object that native code replies to. iOSSDKReceiver then reads lastUpLoadPath and the
 * image callback dictionaries, raises OnShareResp and writes BatteryLv.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;
using UnityEngine;

namespace SDK_SPACE
{
    public class iOSSDK : SDK
    {
        /// <summary>
        /// iOSSDKReceiver copies this into SDK.platformId after every accepted login.
        /// </summary>
        public const string iOSPlatformId = "2";
        public const string iOSPlatformTag = "appstore";
        public const string ShareGameId = "YOUR_SHARE_GAME_ID";
        /// <summary>
        /// Updated by iOSSDKReceiver.BatteryLevel; it stays 0 until a parsable level arrives.
        /// </summary>
        public static float BatteryLv = 0f;


        /// <summary>
        /// Invoked by iOSSDKReceiver with the parsed key/value share result; while it is unset,
        /// share replies are dropped.
        /// </summary>
        public Action<Dictionary<string,string>> OnShareResp;

        private static iOSSDK _inst;

        /// <summary>
        /// Created on first access; the constructor is private, so this is the only instance.
        /// </summary>
        public static iOSSDK inst
        {
            get
            {
                if (_inst == null)
                {
                    _inst = new iOSSDK();
                }

                return _inst;
            }
        }
        /// <summary>
        /// Set by LogCreateRole and cleared by the next LogSelectServer.
        /// </summary>
        private bool LogServerBeforeCreateRole = false;

        /// <summary>
        /// True between ShowPaymentLoadingView and RemovePaymentLoadingView; Pay checks it to log
        /// that a result is still pending.
        /// </summary>
        private bool waitMaiRet = false;


        /// <summary>
        /// Keyed by upload path; iOSSDKReceiver invokes and then removes the entry for
        /// lastUpLoadPath.
        /// </summary>
        public Dictionary<string, Action<string, string>> imgSucceedCallback = new Dictionary<string, Action<string, string>>();

        public Dictionary<string, Action<string, string>> imgFailedCallback = new Dictionary<string, Action<string, string>>();



        private iOSSDK()
        {
            DebugUtil.Log("unity dcxb : ios sdk initialize");
        }

        public void VoiceStartRecord()
        {
            DebugUtil.Log("unity dcxb : ios sdk voice start record");
        }

        public void VoiceStopRecord()
        {
            DebugUtil.Log("unity dcxb : ios sdk voice stop record");
        }

        public void VoiceCancelRecord()
        {
            DebugUtil.Log("unity dcxb : ios sdk voice stop record");
        }


        public void InitiOSSDK()
        {
            DebugUtil.Log("unity dcxb : ios sdk setup receiver");
            // Native iOS code sends its replies to this object by name, so it survives scene loads.
            GameObject obj = new GameObject();
            obj.name = "iOSSDKReceiver";
            GameObject.DontDestroyOnLoad(obj);
            NGUITools.AddMissingComponent<iOSSDKReceiver>(obj);
        }

        public void Login()
        {
            DebugUtil.Log("unity dcxb : ios sdk login");
        }

        public void Logout()
        {
            DebugUtil.Log("unity dcxb : ios sdk logout");
        }

        public void ChangeAccount()
        {
            DebugUtil.Log("unity dcxb : ios sdk change account");
        }

        public void Pay(string productName, string productDesc, string price,
                        string productCount, int rate, string productId,
                        string coinName, string serverId, string roleName,
                        string roleId, string level, string callbackInfo)
        {
            DebugUtil.Log("unity dcxb : ios sdk pay");
            // Pay only logs, and this flag just adds a second log line while a payment loading
            // view is showing.
            if (waitMaiRet)
            {
                DebugUtil.Log("unity dcxb : wait Pay ret");
            }
        }

        public void ShowPaymentLoadingView()
        {
            DebugUtil.Log("unity dcxb : ios sdk showloadingview");
            waitMaiRet = true;
        }

        public void RemovePaymentLoadingView()
        {
            DebugUtil.Log("unity dcxb : ios sdk removeloadingview");
            waitMaiRet = false;
        }

        public void GetShareDataWithRoleId(string roleId, string roleName, string serverName, string roleLv, string callbackInfo)
        {
        }

        public void ShareLinkToWechatWithAppID(string title, string desc, string url, string iconName, string isTimeLine)
        {
        }

        public void ShareImageToWechatWithAppID(string path, string isTimeLine)
        {
        }

        public void ShareTextToWechatWithAppID(string text, string isTimeLine)
        {
        }

        public void InitSharePhotoWithRoleID(string roleId, string roleName, string servername, string callbackInfo)
        {
        }

        public void GetSharePhotoWithAction(string action, Dictionary<string, string> inputDict, string scaleStr)
        {
            // Flattens inputDict into key@@@@value pieces joined by @@@@, so {a:1, b:2} gives
            // "a@@@@1@@@@b@@@@2".
            StringBuilder str = new StringBuilder("");
            foreach (KeyValuePair<string, string> pair in inputDict)
            {
                str.Append(pair.Key + "@@@@" + pair.Value);
                // The separator is skipped only after the entry whose key equals the last entry's
                // key; Last() walks the dictionary again on every iteration.
                if (inputDict.Last().Key != pair.Key)
                    str.Append("@@@@");
            }
        }


        public void LogLogin()
        {
            DebugUtil.Log("unity dcxb : ios sdk log login");
        }

        public void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
        {
            DebugUtil.Log("unity dcxb : ios sdk log enter game");
        }

        public void LogSelectServer(string roleLevel, string userName, string serverId)
        {
            DebugUtil.Log("unity dcxb : ios sdk log server");
            // After LogCreateRole, the first server log clears the flag, and any later call takes
            // the empty else branch.
            if (LogServerBeforeCreateRole)
            {
                LogServerBeforeCreateRole = false;
            }
            else
            {
            }
        }

        public void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
        {
            DebugUtil.Log("unity dcxb : ios sdk log create role");
            LogServerBeforeCreateRole = true;
        }

        public void LogRoleLevel(string roleLevel, string serverId)
        {
            DebugUtil.Log("unity dcxb : ios sdk log level up");
        }

        public void LogSendGift(string code, string roleName)
        {
            DebugUtil.Log("unity dcxb : ios sdk log send gift");

        }

        public void GoToComment(bool review = false)
        {
            string commentUrl = "https://itunes.apple.com/cn/app/%E5%A4%A7%E5%9F%8E%E5%B0%8F%E5%85%B5/id1205784982?l=zh&ls=1&mt=8";

            // With review true, a write-review action is appended to the query string; the
            // resulting URL is only logged.
            if (review)
                commentUrl = commentUrl + "&action=write-review";

            DebugUtil.Log("unity dcxb : ios sdk go to comment url is " + commentUrl);
        }

        public void GoToBad()
        {
            DebugUtil.Log("unity dcxb : ios sdk go to bad");
        }

        public void SaveToAlbum(string path)
        {
        }

        public void CopyText(string txt)
        {
        }

        public void BindAccount()
        {
        }

        public void OpenUserSetting()
        {
        }

        public void OpenCustomService()
        {
        }

        /// <summary>
        /// Checks the bind phone anywhere.
        /// </summary>
        public void CheckBindPhoneAnywhere()
        {
            DebugUtil.Log("unity dcxb : ios sdk check bind phone anywhere");
        }

        /// <summary>
        /// Checks the bind phone today.
        /// </summary>
        public void CheckBindPhoneToday()
        {
            DebugUtil.Log("unity dcxb : ios sdk check bind phone today");
        }

        /**
         * 删除sdk的keychain
         */
        public void DeleteAllKeyChain()
        {
            DebugUtil.Log("unity dcxb : ios sdk delete all key chain");
        }

        /**
         * 加入玩家群
         */
        public void JoinQQGroup(string groupId, string key)
        {
            DebugUtil.Log("unity dcxb : JoinQQGroup " + groupId + key);
        }

        public void TakePhoto(string flag)
        {
            DebugUtil.Log("unity dcxb : ios sdk TakePhoto " + flag);
        }

        /// <summary>
        /// Native upload replies carry no path, so the receiver matches them to whichever path was
        /// stored last. A second UploadImg before the first reply therefore routes that reply to
        /// the newer path.
        /// </summary>
        public string lastUpLoadPath;
        public void UploadImg(string path)
        {
            lastUpLoadPath = path;
        }

        public void RegisterPush(string name)
        {
            DebugUtil.Log("unity dcxb : ios sdk RegisterPush " + name);
        }
    }
}
