/*
 * Computes the signature for an analytics payload: it serialises it with LitJson, appends its time
 * and ConfigConst.KeyString, then MD5-hashes the text, taking the bytes from Encoding.Default,
 * into a lowercase hex string.
 */
using System;
using System.Text;
using System.Security.Cryptography;


namespace velmetra.Utils
{
   public class Md5Utils
    {
        public static string GetMd5Digest(velmetra.vo.AnalysisPublicDataVo data)
        {
           
            string jsonStr = LitJson.JsonMapper.ToJson(data)+data.time+velmetra.Constant.ConfigConst.KeyString;
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] md5Buffers = md5.ComputeHash(Encoding.Default.GetBytes(jsonStr));
            String resultStr = string.Empty;
            for (int i = 0; i < md5Buffers.Length; i++)
            {
                // Convert.ToString(b, 16) drops leading zeros, so 0x0a gives "a" and is padded to
                // "0a"; this keeps the digest at exactly 32 characters.
                string tempStr=Convert.ToString(md5Buffers[i],16);
                if (tempStr.Length < 2)
                {
                    tempStr = "0" + tempStr;
                }
                resultStr += tempStr;
            }
            return resultStr;

       }
   }
}
