/// <summary>
/// Numeric codes reported for load, login and connection failures; values should stay stable across
/// builds.
/// </summary>
public enum ApmCode
{
	//加载版本号失败	update_config
	LoadCdnConfigFailed = 1005,
	//刷新zip文件的URL失败   download_failed
	DownloadFileFailed = 1006,
	//SDK登录失败
	SDKLoginFailed = 1007,
	//服务器连接失败   login_failed
	ServerLoginFailed = 1008,
	//php验证失败	php_verify
	PhpVerifyFailed=1009,
	
	//self url upload failed   self_url_upload_failed
	ApmUploadFailed=1112,
	
	//start open bgp，直接和bgp建立连接	 start_cdn_acc
	OpenBgp=1200,
	//choose failed   open_bgp
	ConnectBgpFailed=1201,

	/// <summary>
	/// Spare codes in the 1202 to 1209 range.
	/// </summary>
	Ext1 = 1202,
	Ext2 = 1203,
	Ext3 = 1204,
	Ext4=1205,
	Ext5 = 1206,
	Ext6 = 1207,
	Ext7 = 1208,
	Ext8 = 1209,
} 

public interface IUpdateInfo
{
	string message {get;} 
}
