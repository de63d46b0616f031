/*
 * Unity singleton component that sends an SDK's account, QR-code, deposit and event-log requests
 * to remote endpoints as HTTP GETs run in coroutines, and hands each reply to a caller-supplied
 * delegate. Awake fills the shared PublicDataVo singleton with device and config data. Every
 * request builder reads that shared data to build its query string, and then starts Get, UpdateGet
 * or BarCodeGet. The event-log methods also write game, server and role values into PublicDataVo,
 * and later requests and the periodic online log read those values back. A repeating timer sends
 * an online log every five minutes and keeps failed entries in PlayerPrefs until the server
 * accepts one.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using LitJson;
using velmetra.Constant;
using velmetra.Utils;
using velmetra.vo;
using UnityEngine;
using Assets.Scripts.Utils;

namespace velmetra.com
{
    public class Velmetra : MonoBehaviour
    {
        /// <summary>
        /// Period in seconds for InvokeRepeating, so RecordOnlineLog runs once every 300 s (five
        /// minutes) after the first call at startup.
        /// </summary>
        private const float OnlineLogPollingTime = 300f; //日志轮休频率

        /// <summary>
        /// Assigned in Awake, so it stays null until a Velmetra component has awakened. If several
        /// exist, the last one to awaken wins.
        /// </summary>
        private static Velmetra _instance;

        /// <summary>
        /// Defaults to false, so request URLs are only written to the Unity log after a caller sets
        /// IsDebug to true.
        /// </summary>
        private bool _isDebug;

        private float _lastTime;

        /// <summary>
        /// Holds the online-log chain from the latest RecordOnlineLog call. The completion callback
        /// saves this value to PlayerPrefs when the upload fails, so it must stay unchanged until
        /// the reply arrives.
        /// </summary>
        private string _onlineLogString;


        public static Velmetra Instance
        {
            // Gives access to the component that awakened last; callers must not use it before
            // Awake has run.
            get { return _instance; }
        }


        //如果设置成false的话，就关闭了log信息。
        public bool IsDebug
        {
            // Write-only: code can turn URL logging on or off but cannot read the flag back
            // through this property.
            set { _isDebug = value; }
        }


        private void Awake()
        {
            // The singleton is published before any other setup, so Instance is usable as soon as
            // Awake begins.
            _instance = this;
            // Device data must be filled in before CreateOnlineLog schedules RecordOnlineLog with
            // zero delay, because OnlineLog reads PublicDataVo straight away.
            initDeviceData();
            CreateOnlineLog();
        }


        private void initDeviceData()
        {
            // This timestamp is taken once at startup, and every event-log URL later sends it as
            // its time field.
            PublicDataVo.Instance.time = TimeStampUtils.GetTimeStamp();

            // The same GetDeviceID value fills both device_id and did, and the query strings send
            // them under separate field names.
            PublicDataVo.Instance.device_id = WinEnvironment.GetDeviceID();
            PublicDataVo.Instance.os = WinEnvironment.GetOsName();
            PublicDataVo.Instance.osVersion = WinEnvironment.GetOsVersion();
            PublicDataVo.Instance.device = WinEnvironment.GetDeviceName();
            PublicDataVo.Instance.screen = WinEnvironment.GetSreenSize();
            PublicDataVo.Instance.ip = WinEnvironment.GetIP();
            PublicDataVo.Instance.mac = WinEnvironment.GetMacAddress();
            PublicDataVo.Instance.did = WinEnvironment.GetDeviceID();

            // These values come from constants rather than the machine, so they are the same on
            // every device running this build.
            PublicDataVo.Instance.sdkVersion = ConfigConst.SdkVersion;
            PublicDataVo.Instance.deviceType = ConfigConst.DeviceType;
            PublicDataVo.Instance.display = ConfigConst.DisplayValue;
            PublicDataVo.Instance.mno = ConfigConst.Mno;
            PublicDataVo.Instance.nm = ConfigConst.Nm;
            PublicDataVo.Instance.onlineState = ConfigConst.OnlineState;
            PublicDataVo.Instance.eventId = ConfigConst.EventId;
        }


        /// <summary>
        ///     创建在线日志
        /// </summary>
        private void CreateOnlineLog()
        {
            // Remembers the game time when logging started.
            _lastTime = Time.time; //过来的时间
            //循环执行上传数据的方法
            InvokeRepeating("RecordOnlineLog", 0, OnlineLogPollingTime);
        }


        /// <summary>
        ///     调用记录在线日志接口（RecordOnlineLog）返回 1 成功，或者失败
        /// </summary>
        private void RecordOnlineLog()
        {
            //读缓存的数据
            string localStr = PlayerPrefs.GetString("onlineLogStr");
            // PlayerPrefs.GetString returns an empty string when the key is missing, so an empty
            // value means no earlier upload failed.
            if (localStr.Length == 0)
            {
                // A fresh entry has the form roleLevel_timestamp. For example, roleLevel "5" at
                // timestamp 1000 gives "5_1000". roleLevel is whatever UserCreateRoleLog or
                // RoleLevelLog stored last.
                _onlineLogString = PublicDataVo.Instance.roleLevel + "_" +
                                   TimeStampUtils.GetTimeStamp();
            }
            else
            {
                // Earlier failed entries are chained after the new one with a "*" separator. A new
                // "5_1300" with cached "5_1000" becomes "5_1300*5_1000", so the payload keeps
                // growing until an upload succeeds.
                _onlineLogString = PublicDataVo.Instance.roleLevel + "_" +
                                   TimeStampUtils.GetTimeStamp() + "*" + localStr;
            }


            // OnlineLog does not take the chain as an argument. It reaches the server only through
            // this shared field, which SetPublicDataVo can then include in the serialized data.
            PublicDataVo.Instance.onlineData = _onlineLogString;


            // The reply arrives later through Get, so the cache is updated in
            // OnlineLogCompleteCallback and not here.
            OnlineLog(OnlineLogCompleteCallback);
        }


        //记录在线日志的回调
        private void OnlineLogCompleteCallback(string text)
        {
            // Runs whether or not IsDebug is set.
            Debug.Log("在线日志返回..." + text);
            // Only the exact reply "1" counts as success. Any other text, and the null that Get
            // passes on a network error, leads to the caching branch.
            if (text == "1")
            {
                // On success the whole chain has been delivered, so the cache is cleared and the
                // next cycle starts from a single entry.
                PlayerPrefs.DeleteKey("onlineLogStr");
            }
            else
            {
                //服务器记录失败之后   我们本地来缓存 
                PlayerPrefs.SetString("onlineLogStr", _onlineLogString);
            }
        }


        /// <summary>
        ///     账号登录
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void Login(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // The first parameter is joined with "?" and every later one with "&". The common
            // device and config fields come first, followed by the account fields from
            // loginDataVo.
            string url = ConfigConst.FormalUrl;
            url = string.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.LoginValue, loginDataVo.LoginFieldName);


            // Only user-typed values go through EscapeQueryValue. The PublicDataVo and config
            // values are inserted as they are, and a null value turns into an empty string in
            // string.Format.
            url = string.Format("{0}&{1}={2}", url, loginDataVo.UserNameFieldName, EscapeQueryValue(loginDataVo.UserNameValue));
            url = string.Format("{0}&{1}={2}", url, loginDataVo.PasswordFieldName, EscapeQueryValue(loginDataVo.PasswordValue));
            // The captcha pair is sent only when a captcha id is present. VerifyCode is sent with
            // it even when it is null, which gives an empty value.
            if (loginDataVo.CaptchaId != null)
            {
                Debug.Log("excute");
                url = string.Format("{0}&{1}={2}", url, ConfigConst.CaptchaIdFieldName, EscapeQueryValue(loginDataVo.CaptchaId));
                url = string.Format("{0}&{1}={2}", url, ConfigConst.CaptchaFieldName, EscapeQueryValue(loginDataVo.VerifyCode));
            }
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                // The URL holds the escaped password, so the replacement has to match the escaped
                // form. A password "a b" is stored as "a%20b", and the segment name=a%20b is
                // logged as name=***.
                Debug.Log("LoginUrl = " + url.Replace(loginDataVo.PasswordFieldName + "=" + EscapeQueryValue(loginDataVo.PasswordValue),
                    loginDataVo.PasswordFieldName + "=***"));
            }
            // Returns at once. The callback later gets the response text, or null if the request
            // failed.
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     按照手机号码，用户名注册
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void Register(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // Builds the same common parameter list as Login. It differs in the operation pair
            // taken from RegisterValue and RegisterFieldName.
            string url = ConfigConst.FormalUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.RegisterValue, loginDataVo.RegisterFieldName);

            url = string.Format("{0}&{1}={2}", url, loginDataVo.UserNameFieldName, EscapeQueryValue(loginDataVo.UserNameValue));
            url = string.Format("{0}&{1}={2}", url, loginDataVo.PasswordFieldName, EscapeQueryValue(loginDataVo.PasswordValue));
            // Same captcha rule as in Login: the id and code are sent only when CaptchaId is not
            // null.
            if (loginDataVo.CaptchaId != null)
            {
                url = string.Format("{0}&{1}={2}", url, ConfigConst.CaptchaIdFieldName, EscapeQueryValue(loginDataVo.CaptchaId));
                url = string.Format("{0}&{1}={2}", url, ConfigConst.CaptchaFieldName, EscapeQueryValue(loginDataVo.VerifyCode));
            }
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                // Masks the password the same way as in Login, by matching its escaped form.
                Debug.Log("RegisterUrl = " + url.Replace(loginDataVo.PasswordFieldName + "=" + EscapeQueryValue(loginDataVo.PasswordValue),
                    loginDataVo.PasswordFieldName + "=***"));
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     用来自动登录的的方法
        /// </summary>
        /// <param name="autoString"></param>
        /// <param name="callBack"></param>
        public void AutoLogin(string autoString, CompletedCallback callBack)
        {
            // If autoString is null, none of the parameters are added and the request goes to the
            // bare AutoUrl.
            string url = ConfigConst.AutoUrl;
            // A new LoginDataVo is created only so that its default ReturnType can be read.
            var loginDataVo = new LoginDataVo();
            if (autoString != null)
            {
                url = string.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
                // The saved auto-login string is added without escaping, so it must already be
                // safe to place in a query string.
                url = string.Format("{0}&{1}={2}", url, ConfigConst.AutoStrFieldName, autoString);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.ReturnTypeFieldName, loginDataVo.ReturnType);
                url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            }

            if (_isDebug)
            {
                Debug.Log("AutoLoginUrl = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        /// 更新验证码
        /// </summary>
        /// <param name="loginDataVo">验证码高宽,验证码字符数量,换一个时校验key</param>
        /// <param name="callBack">返回含验证码Texture</param>
        public void UpdateVerifyCode(LoginDataVo loginDataVo, UpdateCompletedCallback callBack)
        {
            // Only the platform parameter is added, and it is joined with "?", so CaptchaUrl is
            // expected to carry no query string of its own.
            string url = loginDataVo.CaptchaUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);

            if (_isDebug)
            {
                Debug.Log("UpdateVerifyCodeUrl = " + url);
            }

            // UpdateGet hands back a Texture, not text, so the reply must be an image.
            StartCoroutine(UpdateGet(url, callBack));
        }


        /// <summary>
        ///微端第6步  生成二维码 返回二维码的图片
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrCreate(LoginDataVo loginDataVo, BarCodeCompletedCallback callBack)
        {
            // Builds the same URL as QrCreateText. The two differ only in the coroutine used: this
            // one returns the image plus the Qauth cookie.
            string url = ConfigConst.FormalUrl;

            url = string.Format("{0}?{1}={2}", url, loginDataVo.QrCreateValue,
                loginDataVo.QrCreateFieldName);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.QrCreateTimeFieldName,
                loginDataVo.QrCreateTimeValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.QrCreateAcceptFieldName,
                loginDataVo.QrCreateAccpetValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("QrCreateImgUrl = " + url);
            }
            // BarCodeGet hands back the texture together with the extracted Qauth cookie, which
            // QrPolling and QrClear need later.
            StartCoroutine(BarCodeGet(url, callBack));
        }


        /// <summary>
        /// 微端第6步  生成二维码 返回二维码的文本
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrCreateText(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            string url = ConfigConst.FormalUrl;

            url = string.Format("{0}?{1}={2}", url, loginDataVo.QrCreateValue,
                loginDataVo.QrCreateFieldName);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.QrCreateTimeFieldName,
                loginDataVo.QrCreateTimeValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.QrCreateAcceptFieldName,
                loginDataVo.QrCreateAccpetValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("QrCreateTextUrl = " + url);
            }
            // Uses Get, so the callback receives the response body as text instead of an image.
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///微端第7步  扫码登录 轮训的话去调用这个
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrPolling(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            string url = ConfigConst.FormalUrl;

            url = string.Format("{0}?{1}={2}", url, loginDataVo.QrPollingValue,
                loginDataVo.QrPollingFiledName);
            // The client id comes from PublicDataVo, but the polling operation pair comes from
            // loginDataVo.
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            //Qauth值这个参数的话表示Cookie中的QAuth这个值  Ps：这个Qauth值不需要我们自己来取，如果是postman工具直接取cookie里头值，
            //c#的话自己封装好Cookie ，通过 connect方法交互服务器，服务器返回cookie里头的对象，
            url = string.Format("{0}&{1}", url, loginDataVo.QauthValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName,
                ConfigConst.ResponseTypeValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);

            if (_isDebug)
            {
                Debug.Log("QrPollingUrl = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///微端第7步，结束之后执行这个方法
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void QrClear(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            string url = ConfigConst.FormalUrl;

            url = string.Format("{0}?{1}={2}", url, loginDataVo.QrClearValue,
                loginDataVo.QrClearFiledName);
            // Reuses the same Qauth pair from BarCodeGet as QrPolling does.
            url = string.Format("{0}&{1}", url, loginDataVo.QauthValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("QrClearUrl = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        /// 8.充值接口，平台上传充值信息，包括gameID,serverID,小游戏充值金额,(和cp商的回传信息)。
        /// </summary>
        /// <param name="loginDataVo"></param>
        /// <param name="callBack"></param>
        public void Deposit(LoginDataVo loginDataVo, CompletedCallback callBack)
        {
            // Starts with the same common parameters as Login, then adds the token, game, server,
            // amount and callback-info fields from loginDataVo, all without escaping.
            string url = ConfigConst.DepositUrl;
            url = string.Format("{0}?{1}={2}", url, ConfigConst.ClientIdFieldName, PublicDataVo.Instance.client_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceIdFieldName, PublicDataVo.Instance.device_id);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ChannelIdFieldName, PublicDataVo.Instance.channelSy);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ResponseTypeFieldName, ConfigConst.ResponseTypeValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RedirectUriFieldName, ConfigConst.RedirectUriValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DisplayFieldName, PublicDataVo.Instance.display);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DidFieldName, PublicDataVo.Instance.did);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AppVersionFieldName, PublicDataVo.Instance.appVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.SdkVersionFieldName, PublicDataVo.Instance.sdkVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DeviceFieldName, PublicDataVo.Instance.device);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsVersionFieldName, PublicDataVo.Instance.osVersion);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.NmFieldName, PublicDataVo.Instance.nm);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MnoFieldName, PublicDataVo.Instance.mno);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, PublicDataVo.Instance.serverId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.AreaIdFieldName, PublicDataVo.Instance.areaId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ScreenFieldName, PublicDataVo.Instance.screen);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OsFieldName, PublicDataVo.Instance.os);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.MacFieldName, PublicDataVo.Instance.mac);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PackageTypeFieldName, PublicDataVo.Instance.packageType);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.OauthTokenFiledName, loginDataVo.OauthTokenValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.GameIdFieldName, loginDataVo.GameIdValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.ServerIdFieldName, loginDataVo.ServerIdValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.GoldNumFieldName, loginDataVo.GoldNumValue);
            url = string.Format("{0}&{1}={2}", url, loginDataVo.CallbackInfoFieldName, loginDataVo.CallbackInfoValue);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            // The finished URL is opened with the system's default handler. The same URL is also
            // requested in the background below.
            Application.OpenURL(url);
            if (_isDebug)
            {
                // The token is not escaped in the URL, so its raw value is replaced to hide it in
                // the log.
                Debug.Log("DepositUrl = " + url.Replace(loginDataVo.OauthTokenFiledName + "=" + loginDataVo.OauthTokenValue,
                    loginDataVo.OauthTokenFiledName + "=***"));
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼1  登录日志
        /// </summary>
        /// <param name="callBack"></param>
        public void UserLoginLog(CompletedCallback callBack)
        {
            // Every event log sends the startup timestamp, an MD5 flag built from SetPublicDataVo,
            // the same data as escaped JSON, and the platform id.
            string url = ConfigConst.UserLoginLogUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            // SetPublicDataVo runs twice, once for the flag and once for the JSON. Both calls read
            // the same shared state, so the flag and the data are built from the same values.
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("登录日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼2 打开游戏日志
        /// </summary>
        /// <param name="callBack"></param>
        public void OpenGameLog(CompletedCallback callBack)
        {
            // Same layout as UserLoginLog; only the endpoint differs.
            string url = ConfigConst.OpenGameLogUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("打开游戏日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼3 打开登录界面日志
        /// </summary>
        /// <param name="callBack"></param>
        public void OpenLoginViewLog(CompletedCallback callBack)
        {
            // Same layout as UserLoginLog; only the endpoint differs.
            string url = ConfigConst.OpenLoginViewLogUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("打开登录界面日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼4 用户选服日志
        /// </summary>
        /// <param name="gameId"></param>
        /// <param name="serverId"></param>
        /// <param name="callBack"></param>
        public void UserServerLoginLog(string gameId, string serverId, CompletedCallback callBack)
        {
            string url = ConfigConst.UserServerLogUrl;

            // Both ids are stored before the flag and JSON are built so that both include them.
            // They stay in PublicDataVo, so later Login, Register and Deposit URLs send this
            // serverId too.
            PublicDataVo.Instance.gameId = gameId;
            PublicDataVo.Instance.serverId = serverId;
            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            // The game and server ids are also sent as separate query fields, unescaped, next to
            // the JSON copy.
            url = string.Format("{0}&{1}={2}", url, ConfigConst.GameIDFieldName, gameId);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.ServerIdFieldName, serverId);
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("选服日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼5 用户创角日志
        /// </summary>
        /// <param name="roleLevel"></param>
        /// <param name="roleName"></param>
        /// <param name="callBack"></param>
        public void UserCreateRoleLog(string roleLevel, string roleName, CompletedCallback callBack)
        {
            string url = ConfigConst.UserCreateRoleLogUrl;

            // Stored before SetPublicDataVo runs. The stored roleLevel also becomes the prefix of
            // each later online-log entry.
            PublicDataVo.Instance.roleName = roleName;
            PublicDataVo.Instance.roleLevel = roleLevel;
            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            // Role name and level are user-visible text, so they are escaped before being added.
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RoleNameFieldName, EscapeQueryValue(roleName));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RoleLevelFieldName, EscapeQueryValue(roleLevel));
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("创角日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        ///     天眼6 角色等级变动日志
        /// </summary>
        /// <param name="roleLevel"></param>
        /// <param name="callBack"></param>
        public void RoleLevelLog(string roleLevel, CompletedCallback callBack)
        {
            string url = ConfigConst.RoleLevelLogUrl;

            // Updates the shared level that RecordOnlineLog puts at the front of each online-log
            // entry.
            PublicDataVo.Instance.roleLevel = roleLevel;
            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.RoleLevelFieldName, EscapeQueryValue(roleLevel));
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("角色等级日志Url = " + url);
            }
            StartCoroutine(Get(url, callBack));
        }


        /// <summary>
        /// Called only from RecordOnlineLog, after onlineData has been set, so the flag and JSON
        /// include the current chain of online entries.
        /// </summary>
        private void OnlineLog(CompletedCallback callback)
        {
            string url = ConfigConst.OnlineLogUrl;

            url = string.Format("{0}?{1}={2}", url, ConfigConst.TimeStampFieldName, PublicDataVo.Instance.time);
            url = string.Format("{0}&{1}={2}", url, ConfigConst.FlagFieldName, Md5Utils.GetMd5Digest(SetPublicDataVoUtils.SetPublicDataVo()));
            // The online state is always sent as the literal "1", whatever ConfigConst.OnlineState
            // holds in PublicDataVo.
            url = string.Format("{0}&{1}={2}", url, ConfigConst.OnlineStateFieldName, "1");
            string jd = JsonMapper.ToJson(SetPublicDataVoUtils.SetPublicDataVo());
            url = string.Format("{0}&{1}={2}", url, ConfigConst.DataFieldName, EscapeQueryValue(jd));
            url = string.Format("{0}&{1}={2}", url, ConfigConst.PlatFormFieldName, ConfigConst.PlatformPCId);
            if (_isDebug)
            {
                Debug.Log("在线日志Url = " + url);
            }
            StartCoroutine(Get(url, callback));
        }



        private static string EscapeQueryValue(string value)
        {
            // Uri.EscapeDataString cannot accept null, so null is passed through. For example,
            // "a&b c" becomes "a%26b%20c".
            return value == null ? null : Uri.EscapeDataString(value);
        }


        /// <summary>
        /// Yielding the WWW object pauses the coroutine until the download finishes.
        /// </summary>
        private IEnumerator Get(string url, CompletedCallback callBack)
        {
            var w = new WWW(url);
            yield return w;
            
            // A failed request calls back with null, so every CompletedCallback must handle a null
            // string.
            if (w.error != null)
            {
                Debug.Log("error is :" + w.error);
                callBack(null);
            }
            else
            {
                callBack(w.text);
            }
        }


        /// <summary>
        /// Same flow as Get, but the reply is read as a texture for the captcha image.
        /// </summary>
        private IEnumerator UpdateGet(string url, UpdateCompletedCallback callBack)
        {
            var w = new WWW(url);
            yield return w;


            if (w.error != null)
            {
                Debug.Log("error is :" + w.error);
                callBack(null);
            }
            else
            {
                // When the request succeeds but no texture comes back, the callback is never
                // called.
                if (w.texture != null)
                {
                    callBack(w.texture);
                }
            }
        }

        /// <summary>
        /// Receives the captcha texture, or null when the request fails.
        /// </summary>
        public delegate void UpdateCompletedCallback(Texture texture);


        /// <summary>
        /// Works like UpdateGet, and also pulls the Qauth cookie out of the response headers.
        /// </summary>
        private IEnumerator BarCodeGet(string url, BarCodeCompletedCallback callBack)
        {
            var w = new WWW(url);
            yield return w;

            if (w.error != null)
            {
                Debug.Log("error is :" + w.error);
                callBack(null, null);
            }
            else
            {
                // Reads the raw Set-Cookie header value, with the header name written in upper
                // case.
                string cookieString = w.responseHeaders["SET-COOKIE"];
                string quath = null;
                // The lazy pattern stops at the first ";" and ignores case. For example,
                // "Qauth=abc123; path=/" matches "Qauth=abc123;".
                Regex regex = new Regex("Qauth=(.*?);", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                Match matches = regex.Match(cookieString);
                if (matches.Success)
                {
                    quath = matches.ToString();
                    // Drops the trailing ";", which leaves "Qauth=abc123", the exact pair
                    // QrPolling and QrClear append. If nothing matches, quath stays null.
                    quath = quath.Substring(0, quath.Length - 1);
                }
                Debug.Log(cookieString);
                // As in UpdateGet, no callback is made when the reply has no texture, even if a
                // cookie was found.
                if (w.texture != null)
                {
                    callBack(w.texture, quath);
                }
            }
        }



        /// <summary>
        /// Receives the QR image and the "Qauth=value" pair. Both are null when the request fails.
        /// </summary>
        public delegate void BarCodeCompletedCallback(Texture texture, string quath);


        /// <summary>
        /// Receives the response body, or null when the request fails.
        /// </summary>
        public delegate void CompletedCallback(string str);


        /// <summary>
        /// Sends the form as a POST to a fixed endpoint and reports the reply the same way Get
        /// does: null on error, text otherwise.
        /// </summary>
        private IEnumerator Post(WWWForm form, CompletedCallback callBack)
        {
            var w = new WWW("https://api.gamesdk.example/u/", form);
            yield return w;

            if (w.error != null)
            {
                Debug.Log("error is:" + w.error);
                callBack(null);
            }
            else
                callBack(w.text);
        }
    }
}
