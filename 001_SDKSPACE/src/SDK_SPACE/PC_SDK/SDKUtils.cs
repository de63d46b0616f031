/*
 * Static helpers that turn numeric error codes into message text and give the current Unix time in
 * whole seconds as a string.
 */
using System;
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;

namespace SDK_SPACE.PC_SDK
{
    public class SDKUtils: MonoBehaviour
    {
        public static string LogErrorCodeSuccess = "1";

        public static string ShowErrorString(int code)
        {
            // The table is rebuilt on every call; several codes share one message, so the lookup
            // cannot be reversed.
            Dictionary<int, string> dic = new Dictionary<int, string>()
            {
                {3000, "验证码错误，请重新输入"},
                {3001, "请输入验证码"},            
                {3015, "帐号名或密码错误"},
                {3901, "请求结果错误"},
                {3902, "请求失败"},
                {3903, "保持登录状态失败"},
                {3904, "请重新登录"},  
                {3905, "请重新登录"},  
                {3906, "请重新登录"},  
                {3907, "缺少请求参数"},    
                {3908, "帐号名已占用，请输入新的帐号名"},  
                {3909, "帐号名请使用字母和数字的组合"},  
                {3910, "密码含有非法字符"},
                {3913, "发送手机号注册验证码短信出错"},  
                {3914, "不能频繁发送短信哦，请稍后重试"}, 
                {3916, "您已经绑定"},
                {3917, "该帐号已被绑定"},
                {3999, "出错了~>_<~"},
            };
            // A code missing from the table throws KeyNotFoundException instead of returning a
            // default message.
            return dic[code];
        }

        //获取时间戳  
        public static string GetTimeStamp()
        {
            // Seconds since the Unix epoch in UTC; Convert.ToInt64 rounds the fractional seconds
            // to the nearest value rather than cutting them off, and InvariantCulture keeps the
            // digits independent of locale.
            return Convert.ToInt64((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

 
    }
}
