/*
 * Unity component that turns a login URL into SDKLoginData stored on WebSDK.Inst, then initializes
 * WebSDK, and each frame drains WebSDK's queue once its context is non-zero.
 */
using UnityEngine;
using System;

namespace SDK_SPACE
{
	public class WebReceiver : MonoBehaviour
	{
		float time=0;
        private void RetrivedUrl(string Url)
        {
            SDKLoginData login = null;

            try
            {
                login = new SDKLoginData(Url);
            }
            catch (Exception e)
            {
                Debug.Log("Error ocurred when parsing url, details:" + e);
            }

            // A parse exception leaves login null, so it fails the same way as a missing username.
            if (login == null || string.IsNullOrEmpty(login.username))
            {
                Debug.Log("Web Login Failed, Url:" + Url);
                WebSDK.Inst.LoginFailed();
                return;
            }
            WebSDK.Inst.CurLogin = login;
			WebSDK.Inst.Url=Url;
            // On failure the login and Url stay stored and LogLogined is skipped.
            if (!WebSDK.Inst.Initialize())
            {
                DebugUtil.Log("|LOGIN_TAG| Dockint Initialize failed~~~");
                return;
            }

            WebSDK.LogLogined();
        }

		void Update ()
		{
			if (IntPtr.Zero != WebSDK.Context) {
				WebSDK.HandleQueue ();
			}
		}

        void OnDestory()
        {
            Debug.Log("#WebReceiver Destoried!#");
        }
	}
}
