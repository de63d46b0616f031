using UnityEngine;
using System;

namespace SDK_SPACE
{
    /// <summary>
    /// Static session state shared by every SDK instance and read directly by FNSdk, such as
    /// LogGiftCode.
    /// </summary>
    public class SDK
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public static string suid = "0";

        /// <summary>
        /// 游戏 接口调用 添加 的参数 start
        /// </summary>
        public static string serverId = "1";
        /// <summary>
        /// With suid "0" and serverId "1", these defaults are sent until the game assigns real
        /// values.
        /// </summary>
        public static string serverName = "Global";
        /// <summary>
        /// 用户名
        /// </summary>
        public static string userName;
        /// <summary>
        /// 角色ID
        /// </summary>
        public static string roleId;
        /// <summary>
        /// 角色名
        /// </summary>
        public static string roleName;
        /// <summary>
        /// 平台对应id
        /// </summary>
        public static string platformId;
        /// <summary>
        /// Fnpid
        /// </summary>
        public static string fnPid;
        /// <summary>
        /// 平台对应tag
        /// </summary>
        public static string platformTag;

        public static string ext;

        public static string signStr;

        public static string deviceInfo;

        public static string apkVersionInfo;

        #region 回调

        /// <summary>
        /// 授权返回
        /// </summary>
        public static Action OnAuthorize;

        /// <summary>
        /// 注销返回
        /// </summary>
        public static Action OnLoginOutSuccess;
        /// <summary>
        ///  退出游戏回调
        /// </summary>
        public static Action OnLoginCancel;
        #endregion
        /// <summary>
        /// 是否使用SDK退出提示
        /// </summary>
        public static bool useSDKExitPromt = false;

        public static string Time;
        /// <summary>
        /// -1 is the value before anything assigns a network type.
        /// </summary>
        public static int InternetType = -1;
        /// <summary>
        /// False at start. Nothing in this class sets it.
        /// </summary>
        public static bool IsLoginSucceed = false;

        public static string Location;
        public static bool isBindPhone = false;

        /// <summary>
        /// 绑定手机号码成功回调
        /// </summary>
        public static bool bindPhoneSucceedCallback = false;

        public static string data1;
        public static string data2;
        public static string data3;
        public static string data4;
    }
}
