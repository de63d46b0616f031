/*
 * Holds key names and values for login-related requests: login, register, QR-code
 * create/poll/clear, OAuth token, captcha, and a game/server/gold/callback group. The key names
 * are set per instance and exposed read-only, while most values have setters so that a caller
 * fills them before building a request. Unlike PublicDataVo there is no shared instance, so each
 * object carries its own values.
 */
namespace velmetra.vo
{
public class LoginDataVo
{
	
	#region private
	/// <summary>
	/// LoginValue has no setter, so the login value always keeps its initial text, while
	/// RegisterValue can be overwritten.
	/// </summary>
	private string _loginFieldName = "login";
	private string _loginValue = "_a";
	private string _registerFieldName = "reg";
	private string _registerValue = "_a";
	private string _userNameFieldName = "user";
	private string _userNameValue = "";
	private string _passwordFieldName = "pwd";
	private string _passwordValue = "";

	private string _qrCreateFieldName = "hzQrCreate";
	private string _qrCreateValue = "_a";

	private string _qrPollingFieldName = "hzQrLogin";
	private string _qrPollingValue = "_a";

	private string _qrClearFieldName = "hzQrClear";
	private string _qrClearValue = "";
	
	/// <summary>
	/// The value for this key starts empty and is set through QrCreateTimeValue.
	/// </summary>
	private string _qrCreateTimeFieldName = "_t";
	private string _qrCreateTimeValue = "";
	
	private string _qrCreateAcceptFiledName = "accept";
	private string _qrCreateAcceptValue = "Img";

	private string _qauthFiledName = "Qauth";
	private string _qauthValue = "";

	private string _oauthTokenFiledName = "oauth_token";
	private string _oauthTokenValue = "";
	
	private string _gameIdFiledName = "game_id";
	private string _gameIdValue = "";
	
	private string _serverIdFiledName = "server_id";
	private string _serverIdValue = "";
	
	/// <summary>
	/// The gold_num and callback_info values start empty and are set through GoldNumValue and
	/// CallbackInfoValue.
	/// </summary>
	private string _goldNumFiledName = "gold_num";
	private string _goldNumValue = "";
	
	private string _callbackInfoFiledName = "callback_info";
	private string _callbackInfoValue = "";

	/// <summary>
	/// Plain values with no paired key name; GameUser, NeedBind and GameBindSuid read and write
	/// them.
	/// </summary>
	private string _gameUser = "";
	private string _needBind = "";
	private string _gameBindSuid = "";
	
	private string _captchaId = "";
	private string _captcha = "";
	
	private string _captchaUrl = "";
	
	/// <summary>
	/// Exposed only through the get-only ReturnType, so it cannot be changed after construction.
	/// </summary>
	private string _returnType = "packageType_1";
	
	/// <summary>
	/// Unlike every other field this one has no initializer, so VerifyCode is null rather than
	/// empty until something assigns it.
	/// </summary>
	private string _verifyCode;
	
	
	#endregion
	

	public string LoginValue
	{
		get { return _loginValue; }
	}

	public string UserNameValue
	{
		get { return _userNameValue; }
		set { _userNameValue = value; }
	}

	public string PasswordValue
	{
		get { return _passwordValue; }
		set { _passwordValue = value; }
	}

	public string GameUser
	{
		get { return _gameUser; }
		set { _gameUser = value; }
	}

	public string NeedBind
	{
		get { return _needBind; }
		set { _needBind = value; }
	}

	public string GameBindSuid
	{
		get { return _gameBindSuid; }
		set { _gameBindSuid = value; }
	}

	public string CaptchaId
	{
		get { return _captchaId; }
		set { _captchaId = value; }
	}

	public string Captcha
	{
		get { return _captcha; }
		set { _captcha = value; }
	}

	public string LoginFieldName
	{
		get { return _loginFieldName; }
	}

	public string UserNameFieldName
	{
		get { return _userNameFieldName; }
	}

	public string PasswordFieldName
	{
		get { return _passwordFieldName; }
	}

	public string RegisterFieldName
	{
		get { return _registerFieldName; }
	}

	public string QrCreateFieldName
	{
		get { return _qrCreateFieldName; }
	}

	/// <summary>
	/// Several public names keep the "Filed" spelling (OauthTokenFiledName, QauthFiledName,
	/// QrPollingFiledName, QrClearFiledName), while GameIdFieldName and its neighbours use "Field"
	/// but read *FiledName fields.
	/// </summary>
	public string OauthTokenFiledName
	{
		get { return _oauthTokenFiledName; }
	}

	public string GameIdFieldName
	{
		get { return _gameIdFiledName; }
	}

	public string ServerIdFieldName
	{
		get { return _serverIdFiledName; }
	}

	public string GoldNumFieldName
	{
		get { return _goldNumFiledName; }
	}

	public string CallbackInfoFieldName
	{
		get { return _callbackInfoFiledName; }
	}

	public string RegisterValue
	{
		get { return _registerValue; }
		set { _registerValue = value; }
	}

	public string ReturnType
	{
		get { return _returnType; }
	}

	public string CaptchaUrl
	{
		get { return _captchaUrl; }
		set { _captchaUrl = value; }
	}

	public string VerifyCode
	{
		get { return _verifyCode; }
		set { _verifyCode = value; }
	}

	public string QrCreateValue
	{
		get { return _qrCreateValue; }
		set { _qrCreateValue = value; }
	}

	public string QrCreateTimeFieldName
	{
		get { return _qrCreateTimeFieldName; }
	}

	public string QrCreateTimeValue
	{
		get { return _qrCreateTimeValue; }
		set { _qrCreateTimeValue = value; }
	}

	public string QrCreateAcceptFieldName
	{
		get { return _qrCreateAcceptFiledName; }
	}

	public string QrCreateAccpetValue
	{
		get { return _qrCreateAcceptValue; }
		set { _qrCreateAcceptValue = value; }
	}

	public string QauthFiledName
	{
		get { return _qauthFiledName; }
	}

	public string QauthValue
	{
		get { return _qauthValue; }
		set { _qauthValue = value; }
	}

	public string QrPollingFiledName
	{
		get { return _qrPollingFieldName; }
	}

	public string QrPollingValue
	{
		get { return _qrPollingValue; }
		set { _qrPollingValue = value; }
	}

	public string QrClearFiledName
	{
		get { return _qrClearFieldName; }
	}

	public string QrClearValue
	{
		get { return _qrClearValue; }
		set { _qrClearValue = value; }
	}

	public string OauthTokenValue
	{
		get { return _oauthTokenValue; }
		set { _oauthTokenValue = value; }
	}

	public string GameIdValue
	{
		get { return _gameIdValue; }
		set { _gameIdValue = value; }
	}

	public string ServerIdValue
	{
		get { return _serverIdValue; }
		set { _serverIdValue = value; }
	}

	public string GoldNumValue
	{
		get { return _goldNumValue; }
		set { _goldNumValue = value; }
	}

	public string CallbackInfoValue
	{
		get { return _callbackInfoValue; }
		set { _callbackInfoValue = value; }
	}
}
}
