/*
 * Run reads version.txt from Driver.UpdateServer and compares it with LocalVersion, the version
 * recorded under persistentDataPath. Only a newer remote version makes it download the
 * PathConst.SC_PATH file, decompress it with ZlibUtil and write it to the same relative path under
 * persistentDataPath. message, UnpackingProcess and IsEnd are the state read while Run proceeds. A
 * failure leaves IsEnd false and, through Fail, reports the error and shows an alert whose button
 * starts Run again.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Brings the game bundle up to the update server's version; UpdateLoadingPanel shows its progress.
/// </summary>
public class UpdateResController : IUpdateInfo
{
    public string message { get; private set; }
    public WWW CurWWW;
    public float UnpackingProcess;
    public bool IsEnd;

    static string VersionFile
    {
        get { return Path.Combine(Application.persistentDataPath, "version.txt"); }
    }

    /// <summary>
    /// The version stored by the last update, else the default one.
    /// </summary>
    public static UpdateVersion LocalVersion()
    {
        UpdateVersion version = new UpdateVersion();
        if (File.Exists(VersionFile))
            version.Parse(File.ReadAllText(VersionFile).Trim());
        return version;
    }

    public IEnumerator Run(UpdateLoadingPanel panel)
    {
        Step("正在检查资源版本");
        WWW versionLoader = new WWW(Driver.UpdateServer + "version.txt");
        yield return versionLoader;
        UpdateVersion remote = new UpdateVersion();
        string error = versionLoader.error;
        // A reply that does not parse becomes an error carrying the reply's text, so it takes the
        // same failure path as a network error.
        if (error == null && !remote.Parse(versionLoader.text.Trim()))
            error = "version.txt: " + versionLoader.text;
        if (error != null)
        {
            Fail(panel, ApmCode.LoadCdnConfigFailed, "加载版本号失败", error);
            yield break;
        }

        if (remote > LocalVersion())
        {
            Step("正在下载资源 " + remote);
            CurWWW = new WWW(Driver.UpdateServer + PathConst.SC_PATH);
            yield return CurWWW;
            if (CurWWW.error != null)
            {
                Fail(panel, ApmCode.DownloadFileFailed, "下载资源失败", CurWWW.error);
                yield break;
            }
            UpdateLoadingPanel.totalSize = CurWWW.bytes.Length;

            Step("正在解压资源");
            UnpackingProcess = 0f;
            byte[] bundle = ZlibUtil.DeCompress(CurWWW.bytes);
            UnpackingProcess = 0.5f;
            yield return null;
            string path = Path.Combine(Application.persistentDataPath, PathConst.SC_PATH);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, bundle);
            // The version is written after the bundle, so if writing the bundle throws, the old
            // version stays recorded and the next run downloads again.
            File.WriteAllText(VersionFile, remote.ToString());
        }
        UnpackingProcess = 1f;
        Step("资源更新完成");
        IsEnd = true;
    }

    void Step(string text)
    {
        message = text;
        DebugUtil.Log(text);
    }

    // Reports the failure and shows it; the alert's button runs the update again.
    void Fail(UpdateLoadingPanel panel, ApmCode code, string text, string error)
    {
        Step(text + ": " + error);
        ApmManager.Inst.SendCode(code, error);
        // The retry runs on this same controller, so Driver, which is still waiting on IsEnd, goes
        // on once a later run succeeds.
        panel.Alert(message, () => panel.StartCoroutine(Run(panel)));
    }
}
