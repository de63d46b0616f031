/*
 * Static helpers for the PC SDK flow; the config coroutine overwrites PCConfig's *Value fields,
 * and the two key lookups share one pattern: scan with a regex, keep the last match, return an
 * empty string when none is found, and strip double quotes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using SDK_SPACE.PC_SDK;

namespace SDK_SPACE {
    public class SDKUtils : MonoBehaviour
    {
        public static string LogErrorCodeSuccess = "1";

        /// <summary>
        /// Builds a fresh table on every call; an unlisted code makes the indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public static String ShowErrorString(int code)
        {
            Dictionary<int, string> strings = new Dictionary<int, string>();
            strings.Add(3000, "验证码错误，请重新输入");
            strings.Add(3001, "请输入验证码");
            strings.Add(3015, "帐号名或密码错误");
            strings.Add(3901, "请求结果错误");
            strings.Add(3902, "请求失败");
            strings.Add(3903, "保持登录状态失败");
            strings.Add(3904, "请重新登录");
            strings.Add(3905, "请重新登录");
            strings.Add(3906, "请重新登录");
            strings.Add(3907, "缺少请求参数");
            strings.Add(3908, "帐号名已占用，请输入新的帐号名");
            strings.Add(3909, "帐号名请使用字母和数字的组合");
            strings.Add(3910, "密码含有非法字符");
            strings.Add(3913, "发送手机号注册验证码短信出错");
            strings.Add(3914, "不能频繁发送短信哦，请稍后重试");
            strings.Add(3916, "您已经绑定");
            strings.Add(3917, "该帐号已被绑定");

            strings.Add(3999, "出错了~>_<~");

            return strings[code];
        }

        /// <summary>
        /// Whole seconds since the Unix epoch in UTC, truncated by the long cast, formatted without
        /// culture-specific digits.
        /// </summary>
        public static string GetTimeStamp()
		{
			return ((long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString(System.Globalization.CultureInfo.InvariantCulture);
		}
		
		public static IEnumerator ReadFromWWW(Action callback)
		{
			string tempPath = Driver.GetConfigPath ("config/pc_sdk.dat");
			DebugUtil.Log("Reading pc_sdk.dat:" + tempPath);
			WWW www = new WWW ("file://" + tempPath);
			
			yield return www;
			
			// A file containing {channelSy:12} sets ChannelSyValue to 12; when there are several
			// matches, the last one wins.
			MatchCollection matches = Regex.Matches(www.text, @"{channelSy:(.+?)}");
			foreach (Match match in matches)
                PCConfig.ChannelSyValue = match.Groups[1].Value;
			
			matches = Regex.Matches(www.text, @"{platformId:(.+?)}");
			foreach (Match match in matches)
                PCConfig.PlatformIdValue = match.Groups[1].Value;
            
            matches = Regex.Matches(www.text, @"{client_id:(.+?)}");
			foreach (Match match in matches)
                PCConfig.ClientIdValue = match.Groups[1].Value;
			www.Dispose ();
			
			if (callback != null)
				callback ();
		}
		
		public static string GetJsonValue(string json, string key)
		{
			string ss = "";
			// Example: for {"a":"x","b":2} and key a, the lazy group captures "x" up to the comma,
			// and quote stripping returns x; a value that contains a comma is cut off there.
			MatchCollection matches = Regex.Matches(json, "[{,][ \"]*" + key + "[ \"]*:(.+?)[,}]");
			foreach (Match match in matches)
				ss = match.Groups[1].Value;
			return ss.Replace("\"", "");
		}
		
		public static string GetWWWValue(string url, string key)
		{
			string ss = "";
			string[] strs = url.Split('&');
			foreach (string str in strs)
			{
				// For ?token=abc&user=bob and key user, the piece user=bob matches at its start
				// and yields bob; for token, the first piece matches after the ?.
				MatchCollection matches = Regex.Matches(str, "(?:^|[?&])" + key + "=(.+)");
				foreach (Match match in matches)
					ss = match.Groups[1].Value;
			}
			return ss.Replace("\"", "");
		}
	}

}
