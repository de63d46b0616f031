/*
 * Wraps a native docking plugin for PC login and event logging, keeping all of its state in static
 * fields. InitPCSDK waits for a coroutine, builds a config string from PCConfig and creates a
 * native context, with OnResponse as the callback. OnResponse copies the native data into a
 * CMessage and queues it. When HandleQueue is called, it drains that queue through ExecuteMessage
 * and OnMessage, where the ready response flags the SDK and tries a command-line login. A
 * successful login fills the shared SDK fields, fires SDK.OnAuthorize once and clears it; the Log
 * methods send event strings through Request, which refuses while Context is zero.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using SDK_SPACE.PC_SDK;

namespace SDK_SPACE.PC_SDK
{
	public class PCSDK : SDK
	{
        /// <summary>
        /// Set from outside before Login is called; Login reads Account, Pwd and VerifyCode, and
        /// SwitchUser clears Account and Pwd.
        /// </summary>
        public static string Account = "";
        public static string Pwd = "";
        public static string CaptchaID = "";
        public static string VerifyCode = "";

        private static PCSDK instance;

        private static string hallClientKey;

        /// <summary>
        /// Created on first access; the rest of the class works through static members, so this
        /// object carries no state of its own.
        /// </summary>
        public static PCSDK Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PCSDK();
                }

                return instance;
            }
        }

        public static bool isSDKReady = false;

        /// <summary>
        /// Native handle from CreateDocking; it stays zero until the coroutine callback in
        /// InitPCSDK runs, and Request checks it before every native call.
        /// </summary>
        public static IntPtr Context = IntPtr.Zero;
        /// <summary>
        /// Holds messages built by OnResponse until HandleQueue runs them.
        /// </summary>
        private static DockingMessageQueue sMessageQueue = new DockingMessageQueue();

        private static string _captcha;
        private static string _captchaUrl;
        private static bool _isShowVerify = false;
        private static string _path;

        /// <summary>
        /// Set by InitPCSDK; SDKReady and SwitchUser call it with no null check, so InitPCSDK must
        /// run before either of them.
        /// </summary>
        private static Action<SDKCallback, object> gamecoreCB;
        /// <summary>
        /// Evaluated once when the class is initialized, giving for example "1920 * 1080", and sent
        /// as the screen field of the logged-in and later events.
        /// </summary>
        private static string screenTxt = Screen.width + " * " + Screen.height;
        private static string debugMsg = "";

        /// <summary>
        /// Makes LogLogined go out only once per run, even if LoginSuccess is reached several
        /// times.
        /// </summary>
        private static bool logLogined = false;

        public string DebugMsg
        {
            get
            {
                return debugMsg;
            }
        }
        /// <summary>
        /// 初始化SDK,建议在游戏启动时运行
        /// </summary>
        /// <param name="cb"></param>
        public static void InitPCSDK(Action<SDKCallback, object> cb)
        {
            gamecoreCB = cb;

            GameObject go = new GameObject("DockingReceiver");
            DockingReceiver receiver = go.AddComponent<DockingReceiver>();
            // Keeps the receiver object, which runs the coroutine below, alive across scene loads.
            UnityEngine.Object.DontDestroyOnLoad(go);

            // The native context is created only when ReadFromWWW invokes this lambda; until then
            // Request returns false.
            receiver.StartCoroutine(SDK_SPACE.SDKUtils.ReadFromWWW(() =>
            {
                // Doubled braces produce literal braces in string.Format, so the result looks like
                // {'channelSy':'a','platformId':'b','client_id':'c','game':'d'}.
                string config = string.Format("{{'channelSy':'{0}','platformId':'{1}','client_id':'{2}','game':'{3}'}}",
                    PCConfig.ChannelSyValue, PCConfig.PlatformIdValue, PCConfig.ClientIdValue, PCConfig.GAMENAME);
                Debug("Docking Params:" + config);
                Context = DockingPlugin.CreateDocking(responseFunc, config);
            }));
        }

        /// <summary>
        /// Kept in a static field so the collector can't take the delegate while native code holds it.
        /// </summary>
        private static DockingPlugin.ResponseFunc responseFunc = OnResponse;

        /// <summary>
        /// Native callback: a non-zero nRetCode is only logged and nothing is queued, while a zero
        /// code queues a message that HandleQueue handles later.
        /// </summary>
        public static void OnResponse(int nRespID, int nRetCode, int nReqID, int nResponseType, IntPtr szInfo, UInt32 len, string szInfo2)
        {
            Debug(string.Format(
                "OnResponse Start:, int nRespID={0}, int nRetCode={1}, int nReqID={2}, int nResponseType={3}, IntPtr szInfo={4}, uint len={5}, string szInfo2={6}",
                                                 nRespID, nRetCode, nReqID, nResponseType, szInfo, len, szInfo2));
            if (nRetCode != 0)
            {
                Debug("ResponseID_Request err callback:, nRetCode = " + nRetCode + ",id = " + nReqID + ", strInfo = " + szInfo2);
            }
            else
            {
                CMessage structMessage = new CMessage();

                structMessage.nResponseID = nRespID;
                structMessage.nRequestID = nReqID;

                byte[] jbStr;

                // Copies len bytes into a managed array so the queued message holds its own copy
                // of the data.
                if (len != 0)
                {
                    jbStr = new byte[(int)len];
                    System.Runtime.InteropServices.Marshal.Copy(szInfo, jbStr, 0, (int)len);
                }
                else
                {
                    // With len 0 the message gets a one-byte zero array, while nLength stays 0.
                    jbStr = new byte[1];
                }

                structMessage.nResponseType = nResponseType;
                structMessage.strInfo = jbStr;
                structMessage.nLength = len;
                structMessage.strInfo2 = szInfo2;

                sMessageQueue.AppendMessage(structMessage);

                Debug(string.Format(
                "OnResponse Finish:, int nRespID={0}, int nRetCode={1}, int nReqID={2}, IntPtr szInfo={3}, uint len={4}, string szInfo2={5}",
                                                 nRespID, nRetCode, nReqID, szInfo, len, szInfo2));
            }

        }

        public static void ExecuteMessage(CMessage pMsg)
        {
            OnMessage(pMsg);
        }

        /// <summary>
        /// Only the ready response acts: it sets isSDKReady and starts the command-line login
        /// check, and request responses pass through with only the log lines.
        /// </summary>
        public static void OnMessage(CMessage pMsg)
        {
            Debug(string.Format(
                "OnMessage Start:, nRequestID={0}, nResponseID={1}, strInfo={2}, strInfo2={3}, nLength={4}",
                                                 pMsg.nRequestID, pMsg.nResponseID, pMsg.strInfo, pMsg.strInfo2, pMsg.nLength));

            if (pMsg.nResponseID == (int)enumResponseID.ResponseID_Ready)
            {
                isSDKReady = true;
                Debug("PC SDK ready to work");
                SDKReady();
            }
            else if (pMsg.nResponseID == (int)enumResponseID.ResponseID_Request)
            {
            }

            Debug(string.Format(
                "OnMessage Finish:, nRequestID={0}, nResponseID={1}, strInfo={2}, strInfo2={3}, nLength={4}",
                                                 pMsg.nRequestID, pMsg.nResponseID, pMsg.strInfo, pMsg.strInfo2, pMsg.nLength));
        }

        public static void RequestUpdateVerifyCode()
        {
            Request((int)enumRequestID.RequestID_GetData, "GetCaptcha", _captchaUrl);
        }

        /// <summary>
        /// If no login data was found in the command line, it sends Forbidden to the game core.
        /// </summary>
        static void SDKReady()
        {
            if (!CommandLineArgs())
            {
                gamecoreCB(SDKCallback.Forbidden, null);//禁止自动登录，转发提示给Lua
            }
        }

        /// <summary>
        /// Tries each argument from index 0 as FNLoginData and stops once a result has ext not
        /// equal to "" (a null ext also stops it) or the arguments run out. A parse exception is
        /// logged and loginData keeps its last value. For ["game.exe", X], if X parses with a
        /// non-empty ext the loop stops at X. Only a non-null result with a non-empty uid counts as
        /// a login.
        /// </summary>
        public static bool CommandLineArgs()
        {
            string[] args = Environment.GetCommandLineArgs();
            if (args.Length == 0)
            {
                return false;
            }

            FNLoginData loginData = null;
            int i = 0;
            do
            {
                try
                {
                    loginData = new FNLoginData(args[i]);
                    if (loginData != null)
                        Debug("CommandLineArgs out:" + loginData);
                }
                catch (Exception ex)
                {
                    Debug("CommandLineArgs err" + ex.ToString());
                }
                i++;
            }
            while ((loginData == null || loginData.ext == "") && i < args.Length);//当且匹配不到用户数据，且命令行参数在有效范围内才继续循环

            if (loginData != null && !string.IsNullOrEmpty(loginData.uid))
            {
                LoginSuccess(loginData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// RunMessages hands each queued message to ExecuteMessage; nothing happens while the queue
        /// is empty.
        /// </summary>
        public static void HandleQueue()
        {
            if (sMessageQueue.m_dqMessageQueue.Count > 0)
            {
                sMessageQueue.RunMessages(ExecuteMessage);
            }
        }

        /// <summary>
        /// Returns false without touching native code while Context is zero; otherwise it returns
        /// the plugin's result.
        /// </summary>
        public static bool Request(int nReqID, string szInfo1, string szInfo2)
        {
            if (IntPtr.Zero == Context)
            {
                Debug(string.Format("Request {0} faild, cus sdk not ready", nReqID));
                return false;
            }

            Debug(string.Format("Request int nReqID={0}, string szInfo1={1}, string szInfo2={2}", nReqID, szInfo1, szInfo2));

            return DockingPlugin.Request(Context, nReqID, szInfo1, szInfo2);
        }

        /// <summary>
        /// Builds the JSON parameter string from the stored credentials, then returns early if
        /// Account or Pwd is empty.
        /// </summary>
        public static void Login()
        {
            string szParam = string.Format("{{\"user\":\"{0}\",\"pwd\":\"{1}\",\"game\":\"{2}\",\"code\":\"{3}\",\"hallclient_key\":\"{4}\"}}", Account, Pwd, PCConfig.GAMENAME, VerifyCode, hallClientKey);
            // Masks the password in the log by replacing the exact "pwd":"<value>" pair, so
            // "pwd":"abc" is logged as "pwd":"***".
            Debug("Login Params=" + szParam.Replace("\"pwd\":\"" + Pwd + "\"", "\"pwd\":\"***\""));
            if (Account.Equals("") || Pwd.Equals(""))
                return;
            debugMsg = "目前版本屏蔽登录";
            //登录成功
            if (SDK.OnAuthorize != null)
            {
                SDK.IsLoginSucceed = true;
                SDK.OnAuthorize();
                SDK.OnAuthorize = null;
            }
        }

        /// <summary>
        /// Parses the reply into SDKLoginReply. A state of true or code "300" leads to LoginSuccess
        /// with data from ed.result. Any other reply still invokes OnAuthorize once, with
        /// IsLoginSucceed false, so the caller can see the failure.
        /// </summary>
        private static void LoginResultHandler(string jsonObj)
        {
            Debug("LoginResultHandler:" + jsonObj);

            SDKLoginReply ed = JsonFx.Serialization.JsonReader.Deserialize<SDKLoginReply>(jsonObj);
            SDK.IsLoginSucceed = ed.state;
            if (SDK.IsLoginSucceed || ed.code == "300")//code=300代表验证码校验错误，可能验证码没有填而账密正确时提示
            {
                FNLoginData loginData = new FNLoginData(ed.result);
                LoginSuccess(loginData);
                Debug("LoginResultHandler ok:" + ed.code + loginData);
            }
            else
            {
                Debug("code " + ed.code + "," + ed.msg);
                if (SDK.OnAuthorize != null)
                {
                    SDK.OnAuthorize();
                    SDK.OnAuthorize = null;
                }
                else
                {
                    Debug("LoginSuccess no callback function");
                }
                PCSDK.IsNeedVerifyCodeThisTime();
            }
        }

        /// <summary>
        /// Last successful login data; Koutou and the uid-bearing Log methods read it, so they need
        /// a login first.
        /// </summary>
        static FNLoginData curLoginData;
        public static FNLoginData CurLoginData
        {
            get { return curLoginData; }
            set { curLoginData = value; }
        }
        /// <summary>
        /// Fills the shared SDK fields and stores loginData in CurLoginData. userName prefers the
        /// typed Account and falls back to the parsed name, which covers the command-line path
        /// where Account is empty. OnAuthorize is cleared only after LogLogined, so it fires once.
        /// </summary>
        private static void LoginSuccess(FNLoginData loginData)
        {
            SDK.IsLoginSucceed = true;
            SDK.userName = string.IsNullOrEmpty(PCSDK.Account) ? loginData.name : PCSDK.Account;
            SDK.suid = loginData.uid;//UID
            SDK.platformId = loginData.fnpid;
            SDK.platformTag = "pellador";
            CurLoginData = loginData;
            SDK.ext = loginData.ext;
            SDK.signStr = "";


            if (SDK.OnAuthorize != null)
                SDK.OnAuthorize();
            else
            {
                Debug("LoginSuccess no callback function");
            }
            if (!logLogined)
            {
                logLogined = true;
                PCSDK.LogLogined();
            }
            SDK.OnAuthorize = null;
        }

        /// <summary>
        /// Only writes a log line.
        /// </summary>
        public static void IsNeedVerifyCodeThisTime()
        {
            Debug("Try check the necessary of verify code, " + Account);
        }

        /// <summary>
        /// Opens a payment page in the system browser, with a query built from CurLoginData plus
        /// serverId, callbackInfo and price. Only the name is URL-escaped, and CurLoginData must
        /// already be set.
        /// </summary>
        public static void Koutou(string productName, string productDesc, string price, string productCount,
            int rate, string productId, string coinName, string serverId, string roleName, string roleId,
            string level, string callbackInfo)
        {
            string url = string.Format("http://fnsdk.example/pc/api/Koutou.php?fnpid={0}&fngid={1}&uid={2}&serverid={3}&ext={4}&amount={5}&name={6}&device_type=pc"
                , CurLoginData.fnpidraw, CurLoginData.fngid, CurLoginData.uid, serverId, callbackInfo, price, WWW.EscapeURL(CurLoginData.name)
                );
            Application.OpenURL(url);
        }

        #region SDK 实现的方法
        public static void Logout()
        {
        }

        /// <summary>
        /// Clears the login flag and credentials, then asks the game core to show the PC SDK login
        /// view.
        /// </summary>
        public static void SwitchUser()
        {
            SDK.IsLoginSucceed = false;
            Account = "";
            Pwd = "";
            gamecoreCB(SDKCallback.LoadPCSDKView, null);
        }

        /// <summary>
        /// Frees the native context created in InitPCSDK.
        /// </summary>
        public static void ReleaseSDKAndExitApp()
        {
            DockingPlugin.DestroyDocking(Context);
        }

        public static void CheckUpdate()
        {
        }

        public static void InitSupportFuncCallBackUnity()
        {
        }

        public static void LogOpenGame()
        {
            // Sent before any login, so the uid, server and screen fields are empty.
            Request((int)enumRequestID.RequestID_Log, "open_game", string.Format("{{\"eventname\":\"open_game\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"\",\"server\":\"\",\"screen\":\"\"}}"));
        }

        public static void LogOpenLogin()
        {
            Request((int)enumRequestID.RequestID_Log, "open_login", string.Format("{{\"eventname\":\"open_login\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"\",\"server\":\"\",\"screen\":\"\"}}"));
        }

        /// <summary>
        /// 登录成功 在游戏 数据中添加
        /// </summary>
        public static void LogLogined()
        {
            // Called once from LoginSuccess, after CurLoginData has been set.
            Request((int)enumRequestID.RequestID_Log, "logined", string.Format("{{\"eventname\":\"logined\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"{0}\",\"server\":\"{1}\",\"screen\":\"{2}\"}}", CurLoginData.uid, SDK.serverId, screenTxt));
        }

        public static void LogSelectServer(string roleLevel, string userName, string serverId)
        {
            Request((int)enumRequestID.RequestID_Log, "select_server", string.Format("{{\"eventname\":\"select_server\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"{0}\",\"server\":\"{1}\",\"screen\":\"{2}\"}}", CurLoginData.uid, serverId, screenTxt));
        }

        public static void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
        {
            // Only the role name, which is free user text placed inside the JSON, is escaped with
            // WebSDK.JsStringEscape; the other values go in as they are.
            Request((int)enumRequestID.RequestID_Log, "create_role", string.Format("{{\"eventname\":\"create_role\",\"eventkey\":\"role\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}",
                WebSDK.JsStringEscape(roleName), CurLoginData.uid, serverId, screenTxt));
        }

        public static void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
        {
        }

        public static void LogRoleLevel(string roleLevel, string serverId)
        {
            Request((int)enumRequestID.RequestID_Log, "role_level_change", string.Format("{{\"eventname\":\"role_level_change\",\"eventkey\":\"level\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}",
                roleLevel, CurLoginData.uid, serverId, screenTxt));
        }

        public static void LogOnline(string onlineState)
        {
            // Uses the shared SDK.serverId instead of a parameter, unlike LogRoleLevel and
            // LogSelectServer.
            Request((int)enumRequestID.RequestID_Log, "send_online", string.Format("{{\"eventname\":\"send_online\",\"eventkey\":\"online_status\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}",
                onlineState, CurLoginData.uid, SDK.serverId, screenTxt));
        }
        #endregion
        #region 内部方法
        static void Debug(string msg)
        {
            // Keeps the last message readable through DebugMsg and tags the Unity log line so it
            // can be filtered.
            debugMsg = msg;
            UnityEngine.Debug.Log("|LOGIN_TAG|" + msg);
        }
        #endregion
    }
}
