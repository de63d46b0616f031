/*
 * Runs the game's browser login, payment and event logging through two channels: calls into the
 * hosting page's JavaScript, and a native docking bridge. InitWebSDK creates a persistent receiver
 * object and asks the page for its URL. When login data is assigned to CurLogin, LoginSuccess
 * copies it into the shared SDK fields and fires the one-shot OnAuthorize handler. Initialize must
 * run after that, because it builds the bridge's login string from the current login. Bridge
 * replies come in through responseFunc and are queued by OnResponse; they are handled only when
 * HandleQueue is called, while Request and the log helpers send numbered requests through the
 * saved context.
 */
using UnityEngine;
using System;
using System.Text;
using SDK_SPACE;
using SDK_SPACE.PC_SDK;
using JsonFx.Json;

namespace SDK_SPACE
{
    public class WebSDK : SDK
    {
        /// <summary>
        /// Set by Initialize from DockingPlugin.CreateDocking; until then Request sees an unready
        /// context.
        /// </summary>
        private static IntPtr m_pContext = IntPtr.Zero;

        /// <summary>
        /// Passes each bridge reply on to OnResponse; kept in a static field so the collector can't
        /// take it while native code holds it.
        /// </summary>
        private static DockingPlugin.ResponseFunc responseFunc = (nRespID, nRetCode, nReqID, nResponseType, szInfo, len, szInfo2) =>
            OnResponse(nRespID, nRetCode, nReqID, nResponseType, System.Runtime.InteropServices.Marshal.PtrToStringUTF8(szInfo, (int)len), len, szInfo2);
        /// <summary>
        /// Holds bridge replies from the time OnResponse queues them until HandleQueue hands them
        /// on; MsgQSz reports its count.
        /// </summary>
        private static DockingMessageQueue sMessageQueue = new DockingMessageQueue();
        public static IntPtr Context
        {
            get
            {
                return m_pContext;
            }
        }

        public static int MsgQSz
        {
            get
            {
                return sMessageQueue.m_dqMessageQueue.Count;
            }
        }

        private static string debugMsg;

        /// <summary>
        /// Computed once, when the class is first used (for example "1280 * 720"), so later resizes
        /// don't change the screen field in the logs.
        /// </summary>
        private static string screenTxt = Screen.width + " * " + Screen.height;

        private static WebSDK _inst;

        private SDKLoginData curLogin;

        public SDKLoginData CurLogin
        {
            get
            {
                return curLogin;
            }
            // Assigning a non-null login runs LoginSuccess, which fills the shared SDK fields;
            // assigning null only clears the stored login.
            set
            {
                curLogin = value;
                if (CurLogin != null)
                {
                    LoginSuccess(curLogin);
                }
            }
        }

        /// <summary>
        /// Created lazily on first access; every static helper that reads curLogin goes through
        /// this instance.
        /// </summary>
        public static WebSDK Inst
        {
            get
            {
                if (_inst == null)
                    _inst = new WebSDK();
                return _inst;
            }
        }

        public string Url;

#region 初始化

        private Action<SDKCallback, object> gamecoreCB;

        /// <summary>
        /// The receiver object must exist before CheckLogin runs, because CheckLogin gives the page
        /// its name, "WebReceiver", as the reply target. DontDestroyOnLoad keeps it alive across
        /// scene loads.
        /// </summary>
        public void InitWebSDK(Action<SDKCallback, object> cb)
        {
            Debug("|LOGIN_TAG| InitWebSDK start");

            GameObject go = new GameObject();
            go.name = "WebReceiver";
            go.AddComponent<WebReceiver>();
            UnityEngine.Object.DontDestroyOnLoad(go);

            gamecoreCB = cb;

            CheckLogin();

            DebugUtil.Log("|LOGIN_TAG| InitPCSDK end");
        }

#endregion

#region 对接接口

        /// <summary>
        /// Returns true at once when a context already exists, so repeated calls create one bridge.
        /// CurLogin must be set first: its fields are read without a null check, and a null login
        /// throws. The info string uses single quotes, and a zero handle from CreateDocking means
        /// failure.
        /// </summary>
        public bool Initialize()
        {
            if (IntPtr.Zero != m_pContext) { return true; }

            string curLoginInfo = string.Format("{{'cid':'{0}','fnpidraw':'{1}','fnpid':'{2}','fnppid':'{3}','uid':'{4}','fngid':'{5}'}}", curLogin.cid, curLogin.fnpidraw, curLogin.fnpid, curLogin.fnppid, curLogin.uid, curLogin.fngid);
            m_pContext = DockingPlugin.CreateDocking(responseFunc, curLoginInfo);
            Debug("Docking Params:" + curLoginInfo + ", " + (m_pContext != IntPtr.Zero));
            return (m_pContext != IntPtr.Zero);
        }
        /// <summary>
        /// Called for each bridge reply through responseFunc. It copies the IDs, return code and
        /// type into a CMessage and queues it, so nothing acts on the reply until HandleQueue runs.
        /// </summary>
        static public void OnResponse(int nRespID, int nRetCode, int nReqID, int nResponseType, string szInfo, uint len, string szInfo2)
        {
            Debug(string.Format("OnResponse Start:, int nRespID={0}, int nRetCode={1}, int nReqID={2}, int nResponseType={3}, IntPtr szInfo={4}, uint len={5}, string szInfo2={6}", nRespID, nRetCode, nReqID, nResponseType, szInfo, len, szInfo2));

            CMessage pMsg = new CMessage();
            pMsg.nResponseID = nRespID;
            pMsg.nRequestID = nReqID;
            pMsg.nRetCode = nRetCode;
            pMsg.nResponseType = nResponseType;
            sMessageQueue.AppendMessage(pMsg);
        }

        /// <summary>
        /// Does nothing on an empty queue; otherwise it hands the queue to RunMessages with
        /// ExecuteMessage as the handler.
        /// </summary>
        public static void HandleQueue()
        {
            if (sMessageQueue.m_dqMessageQueue.Count > 0)
            {
                sMessageQueue.RunMessages(ExecuteMessage);
            }
        }

        static public void ExecuteMessage(CMessage pMsg)
        {
            OnMessage(pMsg);
        }
        /// <summary>
        /// Branches on nResponseID: 0 is ResponseID_Ready and 1 is ResponseID_Request. Any other
        /// value gets only the start and finish log lines.
        /// </summary>
        static public void OnMessage(CMessage pMsg)
        {
            Debug(string.Format("OnMessage Start:, nRequestID={0}, nResponseID={1}, strInfo={2}, strInfo2={3}, nLength={4}", pMsg.nRequestID, pMsg.nResponseID, pMsg.strInfo, pMsg.strInfo2, pMsg.nLength));

            if (pMsg.nResponseID == (int)enumResponseID.ResponseID_Ready)
            {
                Debug("Web SDK ready to work");
            }
            else if (pMsg.nResponseID == (int)enumResponseID.ResponseID_Request)
            {
                //1.登陆SDK回调方法无实现
            }

            Debug(string.Format("OnMessage Finish:, nRequestID={0}, nResponseID={1}, strInfo={2}, strInfo2={3}, nLength={4}", pMsg.nRequestID, pMsg.nResponseID, pMsg.strInfo, pMsg.strInfo2, pMsg.nLength));
        }

        /// <summary>
        /// A zero context only logs a warning; the call still goes to DockingPlugin.Request, and
        /// its result is returned.
        /// </summary>
        static public bool Request(int nReqID, string szInfo1, string szInfo2)
        {
            if (IntPtr.Zero == m_pContext)
            {
                Debug(string.Format("Request {0} would fail, Warning: sdk not ready", nReqID));
            }
            bool bRet = DockingPlugin.Request(m_pContext, nReqID, szInfo1, szInfo2);
            Debug(string.Format("Request int nReqID={0}, string szInfo1={1}, string szInfo2={2}, ret={3}", nReqID, szInfo1, szInfo2, bRet));
            return bRet;
        }
#endregion
#region 请求流程

        /// <summary>
        /// Calls the page's GetUrl, passing the receiver object's name and the method name
        /// RetrivedUrl as arguments for the reply.
        /// </summary>
        public static void CheckLogin()
        {
            Application.ExternalCall("GetUrl", "WebReceiver", "RetrivedUrl");
        }

        /// <summary>
        /// Shows a browser alert and sends the page to another address; the stored login state is
        /// left as it is.
        /// </summary>
        public void LoginFailed()
        {
            Application.ExternalEval(@"alert(""登录已经失效，请再次登录"");   window.location.href=""http://web.4399.com"";");
        }

        /// <summary>
        /// userName and suid both take the username, while platformId and platformTag are fixed.
        /// OnAuthorize is invoked once and then cleared, so a later login doesn't run the same
        /// handler again. ClosePlaceholder on the page runs last.
        /// </summary>
        private void LoginSuccess(SDKLoginData loginData)
        {
            IsLoginSucceed = true;
            userName = loginData.username;
            suid = loginData.username;
            serverId = loginData.server;

            platformId = "1";
            platformTag = "4399";

            curLogin = loginData;

            #region 校验参数
            signStr = loginData.flag;
            Time = loginData.time;
            #endregion

            if (OnAuthorize != null) OnAuthorize.Invoke();
            else
            {
                Debug("LoginSuccess no callback function");
            }
            OnAuthorize = null;

            Application.ExternalEval(@"ClosePlaceholder();");
        }
        #endregion

        #region SDK功能

        /// <summary>
        /// Builds the payment address from the current login's server, username and name, plus the
        /// price and callback info. The address is escaped before it goes inside the double-quoted
        /// literal passed to ShowKoutou. A login is required.
        /// </summary>
        public static void Koutou(string productName, string productDesc, string price,
            string productCount, int rate, string productId, string coinName,
            string serverId, string roleName, string roleId, string level, string callbackInfo)
        {
            string url = string.Format("http://Koutou.4399.com/?gamename=mcbb&gameserver={0}&uid={1}&gamemoney={2}&call_back={3}&device_type=web&username={4}"
    , Inst.curLogin.server, Inst.curLogin.username, price, callbackInfo, Inst.curLogin.name);
            Application.ExternalEval(string.Format("ShowKoutou(\"{0}\");", JsStringEscape(url)));
        }

        internal static string JsStringEscape(string value)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            StringBuilder sb = new StringBuilder(value.Length + 16);
            foreach (char c in value)
            {
                if (c == '\\' || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || c < 0x20 || c == '\u2028' || c == '\u2029')
                    sb.AppendFormat("\\u{0:x4}", (int)c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
        #endregion

#region Log

        /// <summary>
        /// Each log helper sends RequestID_Log with the event name as the first string and a JSON
        /// body as the second. These two helpers don't read curLogin and leave uid, server and
        /// screen empty, so they work before login.
        /// </summary>
        public static void LogOpenGame()
        {
            Request((int)enumRequestID.RequestID_Log, "open_game", string.Format("{{\"eventname\":\"open_game\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"\",\"server\":\"\",\"screen\":\"\"}}"));
        }
        public static void LogOpenLogin()
        {
            Request((int)enumRequestID.RequestID_Log, "open_login", string.Format("{{\"eventname\":\"open_login\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"\",\"server\":\"\",\"screen\":\"\"}}"));
        }
        public static void LogLogined()
        {
            // Reads Inst.curLogin, so this helper and those below need a login first; server comes
            // from the shared SDK.serverId.
            Request((int)enumRequestID.RequestID_Log, "logined", string.Format("{{\"eventname\":\"logined\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"{0}\",\"server\":\"{1}\",\"screen\":\"{2}\"}}", Inst.curLogin.username, SDK.serverId, screenTxt));
        }
        public static void LogSelectServer(string roleLevel, string userName, string serverId)
        {
            Request((int)enumRequestID.RequestID_Log, "select_server", string.Format("{{\"eventname\":\"select_server\",\"eventkey\":\"\",\"eventval\":\"\",\"uid\":\"{0}\",\"server\":\"{1}\",\"screen\":\"{2}\"}}", Inst.curLogin.username, serverId, screenTxt));
        }
        public static void LogCreateRole(string roleId, string roleName, string serverId, string serverName)
        {
            // The role name goes through JsStringEscape, so quotes in it can't break the JSON
            // body.
            Request((int)enumRequestID.RequestID_Log, "create_role", string.Format("{{\"eventname\":\"create_role\",\"eventkey\":\"role\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}", JsStringEscape(roleName), Inst.curLogin.username, serverId, screenTxt));
        }
        public static void LogEnterGame(string roleId, string roleName, string roleLevel, string serverId, string serverName)
        {
            // Uses a different shape from the other events: role id, name and level, plus server
            // id and name, and no screen field.
            Request((int)enumRequestID.RequestID_Log, "ShareEnterGameLog", string.Format("{{\"eventname\":\"ShareEnterGameLog\",\"eventkey\":\"role\",\"eventval\":\"{0}\",\"roleId\":\"{1}\",\"roleName\":\"{2}\",\"uid\":\"{3}\",\"serverName\":\"{4}\", \"roleLevel\":\"{5}\",\"serverId\":\"{6}\"}}", JsStringEscape(roleName), roleId, JsStringEscape(roleName), Inst.curLogin.username, serverName, roleLevel, serverId));
        }
        public static void LogRoleLevel(string roleLevel, string serverId)
        {
            Request((int)enumRequestID.RequestID_Log, "role_level_change", string.Format("{{\"eventname\":\"role_level_change\",\"eventkey\":\"level\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}", roleLevel, Inst.curLogin.username, serverId, screenTxt));
        }
        public static void LogOnline(string onlineState)
        {
            Request((int)enumRequestID.RequestID_Log, "send_online", string.Format("{{\"eventname\":\"send_online\",\"eventkey\":\"online_status\",\"eventval\":\"{0}\",\"uid\":\"{1}\",\"server\":\"{2}\",\"screen\":\"{3}\"}}", onlineState, Inst.curLogin.username, SDK.serverId, screenTxt));
        }
#endregion

        /// <summary>
        /// Stores the latest message in debugMsg and prefixes each log line with the tag used
        /// throughout this class.
        /// </summary>
        private static void Debug(string msg)
        {
            debugMsg = msg;
            UnityEngine.Debug.Log("|LOGIN_TAG|" + msg);
        }

    }
}
