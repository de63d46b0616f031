/*
 * Defines plain data types for login results and replies, plus an empty MonoBehaviour. FNLoginData
 * reads its flat fields with SDKUtils.GetJsonValue and cuts ext out by brace counting, so a nested
 * object stays whole.
 */
using SDK_SPACE.PC_SDK;
using UnityEngine;
using System;


namespace SDK_SPACE.PC_SDK
{
    public class DockingData : MonoBehaviour
    {
    }

    //登录SDK后返回 
    public class FNLoginData
    {
        public string fnpid;//分配的平台ID
        public string fnpidraw;//平台实际ID
        public string fngid;//游戏ID
        public string client;//客户端标识
        public string uid;//用户唯一Id
        public string name;//用户名称
        public string ext;//额外信息
        /// <summary>
        /// A null json fails at the latest on the IndexOf call in GetExt.
        /// </summary>
        public FNLoginData(string json)
        {
            fnpid = SDK_SPACE.SDKUtils.GetJsonValue(json, "fnpid");
            fnpidraw = SDK_SPACE.SDKUtils.GetJsonValue(json, "fnpidraw");
            fngid = SDK_SPACE.SDKUtils.GetJsonValue(json, "fngid");
            client = SDK_SPACE.SDKUtils.GetJsonValue(json, "client");
            uid = SDK_SPACE.SDKUtils.GetJsonValue(json, "uid");
            name = SDK_SPACE.SDKUtils.GetJsonValue(json,"name");
            ext = GetExt(json);
            // Strips every backslash from the cut, so an escaped value such as {\"a\":1} becomes
            // {"a":1}.
            ext = ext.Replace("\\", "");
        }
        public override string ToString()
        {
            // fnpidraw is printed under the label fnppid.
            return string.Format("fnpid={0},fnppid={1},fngid={2},client={3},uid={4},name={5},ext={6}",
                                fnpid, fnpidraw, fngid, client, uid, name, ext);
        }
        string GetExt(string json)
        {
            // Matches the first occurrence of these three characters anywhere in the text, not
            // only a key named ext.
            int extt = json.IndexOf("ext");
            if (extt < 0) return "";

            // From the match onward, the cut runs from the first "{" to its matching "}" inclusive.
            // For example, ..."ext":{"a":{"b":1}}} gives {"a":{"b":1}}.
            json = json.Substring(extt);
            int st = json.IndexOf("{");
            if (st < 0) return "";

            json = json.Substring(st);

            int ed = 0, depth = 0;
            // Braces inside string values are counted too; if they never balance, the loop stops
            // at the end and the whole remainder is returned.
            do
                depth += json[ed] == '{' ? 1 : json[ed] == '}' ? -1 : 0;
            while (++ed < json.Length && depth > 0);
            if (ed < 0) return "";

            json = json.Substring(0, ed);
            return json;
        }
    }
    //拉取登陆接口返回json数据 
    public class SDKLoginReply
    {
        public bool state;//状态
        public string code; //响应码
        public string msg;  //响应信息
        public string result;	//buffer加密的Base64字符
    }

    //获取验证码接口返回json数据 
    public class VerifyCodeReply
    {
        public bool state;//状态
        public string data;		//buffer加密的Base64字符
        public string url; //生成的验证码
    }


}
