using System;
using UnityEngine;

namespace SDK_SPACE
{
    public class PCEditorSDK : SDK
    {
        private static PCEditorSDK instance;
        public static PCEditorSDK Instance { 
            get {
                if (instance == null) 
                {
                    instance = new PCEditorSDK ();
                }
                return instance;
            }
        }

        /// <summary>
        /// Login the specified uid, ext, pID and pPTag.登入
        /// </summary>
        /// <param name="uid">正式服为测试账号</param>
        /// <param name="ext">默认值为空字符串</param>
        /// <param name="pID">平台标识</param>
        /// <param name="pPTag">平台标签</param>
        public void Login(string uid = "test", string ext = "", string pID = "1", string pPTag = "1")
        {
            //自定义数据
            suid = uid;
            SDK.ext = ext;
            platformId = pID;
            platformTag = pPTag;
            signStr = "";
            // Only sets the flag; listeners are told by LoginSuccess.
            IsLoginSucceed = true;
        }

        //接受用户验证成功通知
        public void LoginSuccess(){
            // Skipped when nothing has subscribed.
            if( OnAuthorize != null ){
                OnAuthorize();
            }
        }

        /// <summary>
        /// 接受特殊处理的登入信息（可自定义）
        /// </summary>
        /// <param name="uid">Uid.</param>
        /// <param name="ext">Ext.</param>
        /// <param name="pID">P I.</param>
        /// <param name="pPTag">P P tag.</param>
        public void EditorLogin(string uid = "test", string ext = "", string pID = "1", string pPTag = "1")
        {
            // Fields are set before OnAuthorize fires, so handlers read the new account.
            Login(uid, ext, pID, pPTag); 
            LoginSuccess();
        }
       #region 登出和切换账户
        /// <summary>
        /// Logout登出成功
        /// </summary>
        /// <param name="msg"></param>
        public void LoginOutSuccess(string msg = "")
        {
            if (OnLoginOutSuccess != null)
            {
                OnLoginOutSuccess();
            }
        }
        /// <summary>
        /// Switchs the account.// 登出并重新登入
        /// </summary>
        public void SwitchAccount(string uid = null)
        {
            // Sign-out listeners run before the new login, so they see the old account end first.
            LoginOutSuccess();

            // Range with int bounds excludes the max, so the id is "aaabbb" plus 0 to 999999999,
            // e.g. "aaabbb42".
            if (uid == null) uid = "aaabbb" + UnityEngine.Random.Range (0, 1000000000);

            EditorLogin(uid);
        }
        #endregion
    }
}
