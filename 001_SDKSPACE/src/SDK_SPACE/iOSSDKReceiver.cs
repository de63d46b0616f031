/*
 * Unity-side endpoint for messages from native iOS code; its methods are invoked by name on the
 * "iOSSDKReceiver" object that iOSSDK.InitiOSSDK creates. Payloads of the form "k=v&k=v" are
 * parsed by ParseDictMsg and copied into the static SDK fields, the iOSSDK singleton or registered
 * callbacks. EngineCallBack keeps the last logged-in suid in a static field, so a repeated login
 * for the same account is ignored, and a different account first raises a logout.
 */
using UnityEngine;
using System;
using System.Collections.Generic;





namespace SDK_SPACE
{
    public class iOSSDKReceiver : MonoBehaviour
    {
        /// <summary>
        /// Set by callers; TakePhotoCallBack forwards the raw message only when this is not null.
        /// </summary>
        public static Action<string> photoCallBack;

        /// <summary>
        /// Static, so the last account is remembered even if the receiver object is recreated.
        /// </summary>
        private static string lastUUID = null;

        private void ParseDictMsg(string msg, out Dictionary<string, string> dicMsg)
        {
            // Null or empty input yields a null dictionary, which callers treat as nothing to do.
            if (msg == null || msg.Length == 0)
                dicMsg = null;
            else
            {
                dicMsg = new Dictionary<string, string>();

                string[] keyValues = msg.Split('&');
                for (int i = 0; i < keyValues.Length; ++i)
                {
                    // decode the key value
                    string[] keyV = keyValues[i].Split('=');
                    // Splits at '&' and then at '=': "a=1&b=2" gives {a:1, b:2}, "a=b=c" keeps key
                    // a with value b, and a repeated key makes Add throw.
                    dicMsg.Add(keyV[0], keyV[1]);
                }
            }
        }

        private void EngineCallBack(string msg)
        {
            DebugUtil.Log("unity mcbb : ios receiver engine call back");
            DebugUtil.Log("unity mcbb : msg is " + msg);
            Dictionary<string, string> dicMsg = null;
            ParseDictMsg(msg, out dicMsg);
            if (dicMsg != null)
            {
                DebugUtil.Log("unity mcbb iossdkreceiver : i got the loginned data");

                string suid = "";
                // Logging and the suid lookup are guarded; a missing suid leaves suid empty and
                // processing continues.
                try
                {
                    foreach (KeyValuePair<string, string> item in dicMsg)
                    {
                        DebugUtil.Log(item.Key + " = " + item.Value);
                    }
                    suid = dicMsg["suid"];
                }
                catch (Exception e)
                {
                    DebugUtil.Log("unity mcbb iossdkreceiver : setting the loginned data error" + e);
                }
                DebugUtil.Log(string.Format("unity mcbb iossdkreceiver : i setted the loginned data:{0} {1}", lastUUID, suid));

                // If this is the same account as last time, nothing changes and OnAuthorize is not
                // raised again.
                if (!suid.Equals(lastUUID))
                {
                    // A previous, different account is logged out before the new one is stored, so
                    // listeners see logout and then authorize.
                    if (lastUUID != null)
                    {
                        DebugUtil.Log("unity mcbb iossdkreceiver : call on OnLoginOutSuccess");
                        SDK.OnLoginOutSuccess();
                    }
                    SDK.IsLoginSucceed = true;
                    // These lookups sit outside the try, so every key read here must be present in
                    // the message.
                    SDK.suid = dicMsg["suid"];
                    SDK.deviceInfo = dicMsg["device_adid"];
                    SDK.signStr = dicMsg["signStr"];
                    SDK.Time = dicMsg["timestamp"];
                    SDK.userName = dicMsg["username"];
                    SDK.ext = dicMsg["verifyToken"];
                    // The platform id is always the fixed iOS value and is never taken from the
                    // message.
                    SDK.platformId = iOSSDK.iOSPlatformId;
                    lastUUID = SDK.suid;
                    iOSSDK.inst.LogLogin();
                    if (SDK.OnAuthorize != null)
                    {
                        DebugUtil.Log("unity mcbb iossdkreceiver : call on authorize");
                        SDK.OnAuthorize();
                    }
                }
            }
        }

        private void BatteryLevel(string lv)
        {
            DebugUtil.Log("unity mcbb : ios receiver BatteryLevel " + lv);
            // float.TryParse writes 0 into BatteryLv when the text is not a number.
            float.TryParse(lv, out iOSSDK.BatteryLv);
        }

        private void EngineCancelLogin()
        {
            DebugUtil.Log("unity mcbb : ios receiver engine cancel login");
            SDK.IsLoginSucceed = false;
            if (SDK.OnLoginCancel != null)
            {
                SDK.OnLoginCancel();
            }
        }

        private void GetShareDataComplete(string msg)
        {
            DebugUtil.Log("unity mcbb : GetShareDataComplete " + msg);
            // A null message or a missing key ends in the catch and is only logged; fields
            // assigned before the failure keep their new values.
            try {
                Dictionary<string, string> dicMsg = null;
                ParseDictMsg(msg, out dicMsg);

                SDK.data1 = dicMsg["url"];
                SDK.data3 = dicMsg["qrcode"];
                SDK.data4 = dicMsg["desc"];

            } catch(Exception e) {
                DebugUtil.Log("unity mcbb iossdkreceiver : GetShareDataComplete error" + e);
            }
        }

        private void OnShareResp(string msg)
        {
            DebugUtil.Log("unity mcbb : OnShareResp " + msg);
            try
            {
                Dictionary<string, string> dicMsg = null;
                ParseDictMsg(msg, out dicMsg);
                // The handler is checked first; an empty message is then dropped silently even
                // when a handler is set.
                if (iOSSDK.inst.OnShareResp == null)
                    return;
                if (dicMsg != null)
                    iOSSDK.inst.OnShareResp(dicMsg);

            }
            catch (Exception e)
            {
                DebugUtil.Log("unity mcbb iossdkreceiver : OnShareResp error" + e);
            }
        }

        private void TakePhotoCallBack(string msg) {
            if(photoCallBack!=null)
                photoCallBack(msg);
        }

        public void UploadImgSucceedCallback(string msg) {
            DebugUtil.Log("IOS UploadImgSucceedCallback=" + msg);
            string rebackValues = msg;
            // The reply carries only the result, so the path comes from iOSSDK.lastUpLoadPath.
            string curPath = iOSSDK.inst.lastUpLoadPath;
            if (iOSSDK.inst.imgSucceedCallback.ContainsKey(curPath))
            {
                iOSSDK.inst.imgSucceedCallback[curPath](rebackValues, curPath);
                // Removing the entry after the call makes each callback fire at most once.
                iOSSDK.inst.imgSucceedCallback.Remove(curPath);
            }
        }

        public void UploadImgFaildCallback(string msg) {
            DebugUtil.Log("IOS UploadImgFaildCallback=" + msg);
            string rebackValues = msg;
            string curPath = iOSSDK.inst.lastUpLoadPath;
            if (iOSSDK.inst.imgFailedCallback.ContainsKey(curPath))
            {
                iOSSDK.inst.imgFailedCallback[curPath](rebackValues, curPath);
                iOSSDK.inst.imgFailedCallback.Remove(curPath);
            }
        }

        public void BindPhoneSucceed(string msg)
        {
            DebugUtil.Log("ios set bindphone ok");
            SDK.bindPhoneSucceedCallback = true;
            SDK.isBindPhone = true;
        }

        /// <summary>
        /// Unlike the Android handler in FNSdkCallbackUnity, this sets the success flag on every
        /// platform.
        /// </summary>
        public void CheckBindPhoneAnyWhereOk(string msg)
        {
            DebugUtil.Log("ios check bindphone ok");
            SDK.bindPhoneSucceedCallback = true;
            SDK.isBindPhone = true;
        }

    }
}
