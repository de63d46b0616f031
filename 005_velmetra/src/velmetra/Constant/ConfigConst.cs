/*
 * Central read-only configuration for the SDK: service endpoint URLs, request parameter key names,
 * fixed client values such as device type and SDK version, two integer codes, a platform id and
 * the key used for signing. Every value is a private constant or private static field and is
 * exposed only by a static get-only property, so callers read ConfigConst.X and nothing in the
 * class changes at run time. Md5Utils reads KeyString from here when it hashes analytics payloads.
 */
namespace velmetra.Constant
{
public class ConfigConst
{
	
	/// <summary>
	/// FormalUrl and TestUrl expose two alternative base roots, and the caller chooses between
	/// them; AutoUrl and DepositUrl are single fixed endpoints.
	/// </summary>
	private const string _formalUrl = "https://api.gamesdk.example/u/";
	private const string _testUrl = "https://api-test.gamesdk.example/u/";
	private const string _autoUrl = "https://api.gamesdk.example/service/user/auto_login/";
	private const string _depositUrl = "https://api.gamesdk.example/page/pay/order/";
	
	/// <summary>
	/// Statistics endpoints, one for each reported event, each exposed through a matching *LogUrl
	/// property.
	/// </summary>
	private const string _userLoginLogUrl = "http://stats.gamesdk.example/user_login.php";
	private const string _openGameLogUrl = "http://stats.gamesdk.example/activity_open.php";
	private const string _openLoginViewLogUrl = "http://stats.gamesdk.example/activity_before_login.php";
	private const string _userServerLogUrl = "http://stats.gamesdk.example/user_server_login.php";
	private const string _userCreateRoleLogUrl = "http://stats.gamesdk.example/user_create_role.php";
	private const string _roleLevelLogUrl = "http://stats.gamesdk.example/role_level.php";
	private const string _onlineLogUrl = "http://stats.gamesdk.example/user_online.php";
	
	
	public static string FormalUrl
	{
		get { return _formalUrl; }
	}
	
	public static string TestUrl
	{
		get { return _testUrl; }
	}

	public static string DepositUrl
	{
		get
		{
			return _depositUrl;
		}
	}
	
	/// <summary>
	/// Fixed values describing the client; DeviceType and DisplayValue return the same text from
	/// two separate constants.
	/// </summary>
	private const string _deviceType = "PC";
	private const string _displayValue = "PC";
	private const string _mno = "";
	private const string _nm = "";
	private const string _onlineState = "1";

	
	 

	
	private const string _sdkVersion = "2.0.1";
	private const string _appVersion = "";
	
	/// <summary>
	/// Static rather than const, but it is private and nothing in this class assigns it, so EventId
	/// always returns its initial value.
	/// </summary>
	private static string _eventId = "0";
	
	
	/// <summary>
	/// Request key names: each property returns the literal key, so editing one constant changes
	/// the key for every caller that builds parameters from it.
	/// </summary>
	private const string _clientIdFieldName = "client_id";
	private const string _deviceIdFieldName = "device_id";
	private const string _channelIdFieldName = "channel_id";
	private const string _responseTypeFieldName = "response_type";
	private const string _responseTypeValue = "token";
	private const string _redirectUriFieldName = "redirect_uri";
	private const string _redirectUriValue = "http://redirect.gamesdk.example";
	private const string _displayFieldName = "display";
	private const string _didFieldName = "did";
	private const string _appVersionFieldName = "appVersion";
	private const string _sdkVersionFieldName = "sdkVersion";
	private const string _deviceFieldName = "device";
	private const string _osVersionFieldName = "osVersion";
	private const string _nmFieldName = "nm";
	private const string _mnoFieldName = "mno";
	private const string _serverIdFieldName = "serverId";
	private const string _areaIdFieldName = "areaId";
	private const string _screenFieldName = "screen";
	private const string _osFieldName = "os";
	/// <summary>
	/// The only key constant without a leading underscore; MacFieldName returns it.
	/// </summary>
	private const string macFieldName = "mac";
	private const string _packageTypeFieldName = "packageType";
	private const string _autoStrFieldName = "autoStr";
	private const string _returnTypeFieldName = "returnType";
	
	private const string _captchaIdFieldName = "captchaId";
	private const string _captchaFieldName = "captcha";
	
	private const string _timeStampFieldName = "time";
	private const string _flagFieldName = "flag";
	private const string _dataFieldName = "data";
	
	private const string _platformFieldName = "comeFrom";
	
	private const string _roleLvelFieldName = "roleLevel";
	private const string _roleNameFieldName = "roleName";
	private const string _gameIdFieldName = "gameId";
	private const string _onlineStateFieldName = "onlineState";
	
	
	/// <summary>
	/// Plain integers exposed read-only through ReNeedVerifyCodeNum and NeedVerifyCodeNum; nothing
	/// in this class interprets them.
	/// </summary>
	private const int _reNeedVerifyCodeNum = 3000;
	private const int _needVerifyCodeNum = 3001;
	
	
	private const int _platformPCId = 4;
	
	
	//MD5秘钥
	private const string _keyString = "YOUR_SIGN_KEY";

	
	public static string ClientIdFieldName
	{
		get { return _clientIdFieldName; }
	}

	public static string DeviceIdFieldName
	{
		get { return _deviceIdFieldName; }
	}

	public static string ChannelIdFieldName
	{
		get { return _channelIdFieldName; }
	}

	public static string ResponseTypeFieldName
	{
		get { return _responseTypeFieldName; }
	}

	public static string RedirectUriFieldName
	{
		get { return _redirectUriFieldName; }
	}

	public static string DisplayFieldName
	{
		get { return _displayFieldName; }
	}

	public static string DidFieldName
	{
		get { return _didFieldName; }
	}
	
	public static string PackageTypeFieldName
	{
		get { return _packageTypeFieldName; }
	}

	public static string AutoStrFieldName
	{
		get { return _autoStrFieldName; }
	}

	public static string ReturnTypeFieldName
	{
		get { return _returnTypeFieldName; }
	}

	public static string AppVersionFieldName
	{
		get { return _appVersionFieldName; }
	}

	public static string SdkVersionFieldName
	{
		get { return _sdkVersionFieldName; }
	}

	public static string OsVersionFieldName
	{
		get { return _osVersionFieldName; }
	}

	public static string NmFieldName
	{
		get { return _nmFieldName; }
	}

	public static string MnoFieldName
	{
		get { return _mnoFieldName; }
	}

	public static string ServerIdFieldName
	{
		get { return _serverIdFieldName; }
	}

	public static string AreaIdFieldName
	{
		get { return _areaIdFieldName; }
	}

	public static string ScreenFieldName
	{
		get { return _screenFieldName; }
	}

	public static string OsFieldName
	{
		get { return _osFieldName; }
	}

	public static string MacFieldName
	{
		get { return macFieldName; }
	}

	public static string AutoUrl
	{
		get { return _autoUrl; }
	}

	public static string CaptchaIdFieldName
	{
		get { return _captchaIdFieldName; }
	}

	public static string CaptchaFieldName
	{
		get { return _captchaFieldName; }
	}

	/// <summary>
	/// Returns _roleLvelFieldName; the field and the property are spelled differently, so search
	/// for both names when renaming.
	/// </summary>
	public static string RoleLevelFieldName
	{
		get { return _roleLvelFieldName; }
	}

	public static string RoleNameFieldName
	{
		get { return _roleNameFieldName; }
	}

	/// <summary>
	/// Spelled GameIDFieldName and returns a different key from LoginDataVo.GameIdFieldName, so the
	/// two classes are not interchangeable.
	/// </summary>
	public static string GameIDFieldName
	{
		get { return _gameIdFieldName; }
	}
	
	public static string OnlineStateFieldName
	{
		get { return _onlineStateFieldName; }
	}

	public static int ReNeedVerifyCodeNum
	{
		get { return _reNeedVerifyCodeNum; }
	}

	public static int NeedVerifyCodeNum
	{
		get { return _needVerifyCodeNum; }
	}

	public static int PlatformPCId
	{
		get { return _platformPCId; }
	}

	public static string ResponseTypeValue
	{
		get { return _responseTypeValue; }
	}

	public static string RedirectUriValue
	{
		get { return _redirectUriValue; }
	}
	
	public static string TimeStampFieldName
	{
		get { return _timeStampFieldName; }
	}

	public static string FlagFieldName
	{
		get { return _flagFieldName; }
	}

	public static string DataFieldName
	{
		get { return _dataFieldName; }
	}

	/// <summary>
	/// Returns _platformFieldName; note the capital F in PlatForm when looking it up.
	/// </summary>
	public static string PlatFormFieldName
	{
		get { return _platformFieldName; }
	}

	public static string UserLoginLogUrl
	{
		get { return _userLoginLogUrl; }
	}

	public static string OpenGameLogUrl
	{
		get { return _openGameLogUrl; }
	}

	public static string OpenLoginViewLogUrl
	{
		get { return _openLoginViewLogUrl; }
	}

	public static string UserServerLogUrl
	{
		get { return _userServerLogUrl; }
	}

	public static string UserCreateRoleLogUrl
	{
		get { return _userCreateRoleLogUrl; }
	}

	public static string RoleLevelLogUrl
	{
		get { return _roleLevelLogUrl; }
	}

	public static string OnlineLogUrl
	{
		get { return _onlineLogUrl; }
	}

	/// <summary>
	/// Md5Utils appends this value after the serialised payload and its time before hashing, so
	/// whatever checks the digest has to append the same key.
	/// </summary>
	public static string KeyString
	{
		get { return _keyString; }
	}

	public static string DeviceType
	{
		get { return _deviceType; }
	}

	public static string DisplayValue
	{
		get { return _displayValue; }
	}

	public static string DeviceFieldName
	{
		get { return _deviceFieldName; }
	}

	public static string Mno
	{
		get { return _mno; }
	}

	public static string Nm
	{
		get { return _nm; }
	}

	public static string SdkVersion
	{
		get { return _sdkVersion; }
	}

	public static string AppVersion
	{
		get { return _appVersion; }
	}

	public static string OnlineState
	{
		get { return _onlineState; }
	}

	public static string EventId
	{
		get { return _eventId; }
	}
}
}
