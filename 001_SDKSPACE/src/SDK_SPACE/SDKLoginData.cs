/*
 * Holds a player's basic login fields parsed from one string: the constructor looks up each key
 * with SDKUtils.GetWWWValue, and ToString joins them for logging.
 */
using UnityEngine;

namespace SDK_SPACE
{
    /// <summary>
    /// 玩家的基本登录数据
    /// </summary>
    public class SDKLoginData
    {
        public string username;
        public string time;
        public string flag;
        public string cm;
        public string server;
        public string name;
        public string platform_id;
        public string cid;
        public string oid;
        public string aid;
        public string fnpidraw;
        public string fnpid;
        public string fnppid;
        public string fngid;
        public string uid;
        /// <summary>
        /// Lists the fields as key=value pairs in a fixed order with name last; oid and aid are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            return string.Format("username={0},time={1},flag={2},cm={3},server={4},platform_id={5},cid={6},fnpidraw={7},fnpid={8},fnppid={9},fngid={10},uid={11},name={12}", username, time, flag, cm, server, platform_id, cid, fnpidraw, fnpid, fnppid, fngid, uid, name);
        }
        /// <summary>
        /// Each field gets whatever GetWWWValue returns for its key, so a key that is absent from
        /// json is handled entirely by that helper; oid and aid are not set here.
        /// </summary>
        public SDKLoginData(string json)
        {
            username = SDKUtils.GetWWWValue(json, "username");
            time = SDKUtils.GetWWWValue(json, "time");
            flag = SDKUtils.GetWWWValue(json, "flag");
            cm = SDKUtils.GetWWWValue(json, "cm");
            server = SDKUtils.GetWWWValue(json, "server");
            platform_id = SDKUtils.GetWWWValue(json, "platform_id");
            name = SDKUtils.GetWWWValue(json, "name");
            cid = SDKUtils.GetWWWValue(json, "cid");
            fnpidraw = SDKUtils.GetWWWValue(json, "fnpidraw");
            fnpid = SDKUtils.GetWWWValue(json, "fnpid");
            fnppid = SDKUtils.GetWWWValue(json, "fnppid");
            fngid = SDKUtils.GetWWWValue(json, "fngid");
            uid = SDKUtils.GetWWWValue(json, "uid");
        }
    }
}
