/*
 * Sends APM log records to a fixed HTTP endpoint as URL-encoded POST bodies, tagged with device,
 * network and game-version data. Init creates a persistent ApmManager instance and loads device
 * info, and SendCode builds a payload and runs the Commit coroutine. If the direct post fails,
 * Commit looks up an IP over HTTP and resends through it as a proxy with HttpWebRequest. That
 * path's callbacks share one RequestState object per request.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Carries one proxied request's state across its async callbacks: the request, response, stream,
/// read buffer and accumulated text.
/// </summary>
public class RequestState
{
    /// <summary>
    /// The read calls in the callbacks pass the literal 1024, so they agree with this size only
    /// while both stay equal.
    /// </summary>
    private const int m_bufferSize = 1024;

    public StringBuilder m_requestData; //保存请求网页返回的数据
    public byte[] m_bufferRead;  //保存读取的数据
    public HttpWebRequest m_request; //请求
    public HttpWebResponse m_response;  //响应
    public Stream m_streamResponse; //流

    //构造函数
    public RequestState()
    {
        m_bufferRead = new byte[m_bufferSize];
        m_requestData = new StringBuilder("");
        m_request = null;
        m_streamResponse = null;
    }
}

public class ApmManager : MonoBehaviour
{
    public readonly string URL = "http://apm.example/api/apm/APP_ID";
    public readonly string DNS_URL = "http://119.29.29.29/d?dn=apm.example";

    /// <summary>
    /// Matches a dotted quad with each octet 0 to 255; it is unanchored, so it succeeds if the text
    /// merely contains one.
    /// </summary>
    private Regex _ipMatch = new Regex(@"((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)");

    public static ApmManager Inst;

    private string did;
    private string device_type;
    private string os; 
    private string os_version;
    private string mno;
    private string nm;
    private string device;

    /// <summary>
    /// Must run before Inst is used; the object survives scene loads so pending coroutines keep
    /// running.
    /// </summary>
    public static void Init()
    {
        var obj = new GameObject("ApmManager");
        GameObject.DontDestroyOnLoad(obj);
        Inst = NGUITools.AddMissingComponent<ApmManager>(obj);
        Inst.LoadDeviceInfo();
    }

    //发送Apm日志
    public void SendCode(ApmCode code, string msg = null)
    {
        // The payload is built now, so log_time is the call time; StartCoroutine needs this
        // component active.
        StartCoroutine(Commit(PostUri(code, msg)));
    }

    //组装日志
    private string PostUri(ApmCode code, string msg = null)
    {
        TryGetDevInfo();
        // Whole seconds since the Unix epoch, truncated: 1.9 seconds after the epoch gives 1.
        int logTime = (int)Math.Truncate(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        // Only code_msg and device_name are escaped; a null msg becomes an empty value.
        return string.Format ("server_id={0}&uid={1}&log_time={2}&code={3}&code_msg={4}&did={5}&device={6}&device_name={7}&game_version={8}&os={9}&os_version={10}&Mno={11}&Nm={12}",
            SDK_SPACE.SDK.serverId, SDK_SPACE.SDK.suid, logTime, (int) code, Uri.EscapeDataString(msg ?? ""), did, device_type, Uri.EscapeDataString(device ?? ""), Driver.VersionShow, os, os_version, mno, nm);
    }

    /// <summary>
    /// Builds the same fields as PostUri as a form, but does not call TryGetDevInfo first.
    /// </summary>
    private WWWForm PostForm(ApmCode code, string msg = null)
    {
        WWWForm form = new WWWForm();
        int logTime = (int)Math.Truncate(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds);
        form.AddField("server_id", SDK_SPACE.SDK.serverId);
        form.AddField("uid", SDK_SPACE.SDK.suid);
        form.AddField("log_time", logTime);
        form.AddField("code", (int)code);
        form.AddField("code_msg", msg);
        form.AddField("did", did);
        form.AddField("device", device_type);
        form.AddField("device_name", device);
        form.AddField("os", os);
        form.AddField("os_version", os_version);
        form.AddField("Mno", mno);
        form.AddField("Nm", nm);
        form.AddField("game_version", Driver.VersionShow);
        return form;
    }

    //HttpPost方法
    public IEnumerator Commit(string paramStr)
    {
        // Supplying body bytes makes WWW send a POST.
        var www = new WWW(URL, Encoding.UTF8.GetBytes(paramStr));
        yield return www;

        if (string.IsNullOrEmpty(www.error))
        {
            // A body of "1" counts as accepted; any other body is only logged.
            if (!www.text.Equals("1"))
                Debug.Log(string.Format("Commit {1} return {0}", www.text, www.url));
            else
                DebugUtil.Log("Apm提交成功");
        }
        else
        {
            Debug.Log("尝试DNS重连! 状态值: " + www.error);
            // On failure, asks the DNS URL for an address to reach the server through.
            var wwwDns = new WWW(DNS_URL);
            yield return wwwDns;
            if (string.IsNullOrEmpty(wwwDns.error))
            {
                // Only the first ';'-separated entry is used.
                var contents = wwwDns.text.Split(';');
                if (contents.Length > 0 && _ipMatch.IsMatch(contents[0]))
                {
                    // Resends the original payload and then a separate ApmUploadFailed record,
                    // both through the resolved IP on port 80.
                    ProxyCommit(paramStr, contents[0]);
                    ProxyCommit(PostUri(ApmCode.ApmUploadFailed), contents[0]);
                }
                else
                {
                    Debug.Log("Ip parsed failed, " + wwwDns.text);
                }
            }
        }
    }

    //使用代理Ip
    public void ProxyCommit(string paramStr, string proxyIp)
    {
        // The body is written synchronously here, and only the response is awaited asynchronously.
        // Errors are logged, not rethrown.
        try
        {
            //创建Web访问对象
            HttpWebRequest myHttpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
            RequestState myRequestState = new RequestState();
            myRequestState.m_request = myHttpWebRequest;
            myHttpWebRequest.Method = "POST";
            // HttpWebRequest.Timeout is in milliseconds.
            myHttpWebRequest.Timeout = 4950;
            myHttpWebRequest.ContentType = "application/x-www-form-urlencoded";
            myHttpWebRequest.ServicePoint.Expect100Continue = false;
            myHttpWebRequest.Proxy = new WebProxy(proxyIp, 80);
            var param = Encoding.UTF8.GetBytes(paramStr);
            myHttpWebRequest.ContentLength = param.Length;
            Stream postStream = myHttpWebRequest.GetRequestStream();
            postStream.Write(param, 0, param.Length);
            postStream.Close();

            //开始请求
            myHttpWebRequest.BeginGetResponse(new AsyncCallback(RespCallback), myRequestState);
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    //请求回调
    private void RespCallback(IAsyncResult result)
    {
        try
        {
            RequestState myRequestState = (RequestState)result.AsyncState; //获取传入的对象
            HttpWebRequest myHttpWebRequest = myRequestState.m_request;
            myRequestState.m_response = (HttpWebResponse)myHttpWebRequest.EndGetResponse(result);
            Stream responseStream = myRequestState.m_response.GetResponseStream();
            myRequestState.m_streamResponse = responseStream;
            //开始读取数据
            responseStream.BeginRead(myRequestState.m_bufferRead, 0, 1024, new AsyncCallback(ReadCallBack), myRequestState);
        }
        catch(Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    //读取流回调
    void ReadCallBack(IAsyncResult result)
    {
        try
        {
            RequestState myRequestState = (RequestState)result.AsyncState;
            Stream responseStream = myRequestState.m_streamResponse;
            int read = responseStream.EndRead(result);
            //读取的字节不为0　
            if (read > 0)
            {
                //将读取的字节转换为字符串
                string str = Encoding.UTF8.GetString(myRequestState.m_bufferRead, 0, read);
                myRequestState.m_requestData.Append(str);
                //开始读取从 responseStream的0位置起读取ReadBufferSize个字节
                myRequestState.m_bufferRead = new byte[1024];
                responseStream.BeginRead(myRequestState.m_bufferRead, 0, 1024, new AsyncCallback(ReadCallBack), myRequestState);
            }
            else
            {
                //当请求的数据为0时
                DebugUtil.Log("responseFromServer:" + myRequestState.m_requestData);
                //关闭流
                responseStream.Close();
                myRequestState.m_response.Close();
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.ToString());
        }
    }

    //加载设备信息
    public void LoadDeviceInfo()
    {
        // Keeps only the first word: "Windows 10" gives "Windows".
        os = SystemInfo.operatingSystem.Split(' ')[0];
        did = TryGetDid();
        // This value can be overwritten by field 4 of the SDK device info in TryGetDevInfo.
        nm = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork
                ? "本地网络"
                : "移动网络";

        TryGetDevInfo();
        // Retries once if the first attempt left device empty.
        if (string.IsNullOrEmpty(device))
            TryGetDevInfo();
    }

    /// <summary>
    /// Caches the id in PlayerPrefs, so later runs reuse the first value read; a null identifier is
    /// stored as an empty string.
    /// </summary>
    public string TryGetDid()
    {
        if (PlayerPrefs.HasKey("DEVICE_DID"))
        {
            return PlayerPrefs.GetString("DEVICE_DID");
        }

        var did = SystemInfo.deviceUniqueIdentifier ?? "";
        PlayerPrefs.SetString("DEVICE_DID", did);
        PlayerPrefs.Save();
        return did;
    }

    /// <summary>
    /// Does nothing once device is set, so later calls from PostUri are cheap.
    /// </summary>
    public void TryGetDevInfo()
    {
        if (!string.IsNullOrEmpty(device))
            return;
        try
        {
            // Fields are filled only when the active SDK is exactly FNSdk.
            if (SDK_SPACE.GeneralSDK.Sdk != null && SDK_SPACE.GeneralSDK.Sdk.GetType() == typeof(FNSdk))
            {
                // Expects at least five '|'-separated fields: 0 device name, 1 device type, 2 OS
                // version, 4 network. Field 3 is not read.
                string[] infos = SDK_SPACE.SDK.deviceInfo.Split('|');
                if (infos.Length >= 5)
                {
                    device = infos[0];
                    nm = infos[4];
                    os_version = infos[2];
                    device_type = infos[1];
                    mno = "ANDROID";
                    mno = mno.Replace("46001", "中国联通");
                    mno = mno.Replace("46003", "中国电信");
                    mno = mno.Replace("46000", "中国移动");
                    mno = mno.Replace("46002", "中国移动");
                }
            }
        }
        catch
        {
        }
    }
}
