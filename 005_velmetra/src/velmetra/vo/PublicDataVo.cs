/*
 * Defines the analytics payload in two shapes. PublicDataVo is a process-wide mutable holder with
 * public string fields that callers fill in as values become known. AnalysisPublicDataVo is a
 * per-event copy with the same names, as properties backed by private fields. SetPublicDataVoUtils
 * copies the first into the second, and Md5Utils serialises the second with LitJson and hashes it,
 * so the property names of AnalysisPublicDataVo become the JSON keys that the digest covers. Every
 * field on both types starts as an empty string.
 */
namespace velmetra.vo
{
public class PublicDataVo
{
	/// <summary>
	/// Created eagerly when the type is first used; the field is public and not readonly, so
	/// assigning a new object replaces every value that SetPublicDataVoUtils will copy.
	/// </summary>
	public static PublicDataVo Instance = new PublicDataVo();
	
	public string url = "";
	public string client_id = "";
	public string device_id = "";
	public string channelSy = "";
	public string response_type = "";
	public string redirect_uri = "";
	public string display = "";
	public string eventId = "";
	public string did = "";
	public string appVersion = "";
	public string sdkVersion = "";
	public string uid = "";
	public string nickname = "";
	public string gameId = "";
	public string device = "";
	public string deviceType = "";
	public string osVersion = "";
	public string nm = "";
	public string mno = "";
	public string serverId = "";
	public string areaId = "";
	public string screen = "";
	public string os = "";
	public string mac = "";
	public string packageType = "";
	public string roleLevel = "";
	public string time = "";
	public string onlineState = "";
	public string ip = "";
	public string onlineData = "";
	public string eventTime = "";
	public string platformId = "";
	public string roleName = "";

	

}


/// <summary>
/// A plain property bag: each getter and setter only reads or writes its backing field, with no
/// validation, so a null passes straight through. Renaming a property renames its JSON key and
/// therefore changes the MD5 digest.
/// </summary>
public class AnalysisPublicDataVo
{
	private string _url = "";
	public string url
	{
		get
		{
			return _url;
		}
		set
		{
			_url = value;
		}
	}
	private string _clientIdValue = "";
	
	public string client_id{
		get{
			return _clientIdValue;
		}
		set
		{
			_clientIdValue = value;
		}
	}


	private string _deviceIdValue = "";
	
	public string device_id{
		get{
			return _deviceIdValue;
		}
		set
		{
			_deviceIdValue = value;
		}
	}


	private string _channelSy = "";
	
	 public string channelSy{
		get{
			return _channelSy;
		}
		set
		{
			_channelSy = value;
		}
	}
	 
	 private string _responseTypeValue = "";
	
	public string response_type{
		get{
			return _responseTypeValue;
		}
		set
		{
		   _responseTypeValue = value;
		}
	}
	
	 private string _redirectUriValue = "";
	
	public string redirect_uri{
		get{
			return _redirectUriValue;
		}
		set
		{
			_redirectUriValue = value;
		}
	}

	private string _displayValue = "";
	
	public string display{
		get{
			return _displayValue;
		}
		set
		{
			_displayValue = value;
		}
	}

	

	
	
	private string _eventId = "";
	
	public string eventId{
		get{
			return _eventId;
		}
		set
		{
			_eventId = value;
		}
	}

	private string _did = "";

	public string did{
		get{
			return _did;
		}
		set
		{
			_did = value;
		}
	}


	private string _appVersion = "";

	public string appVersion{
		get{
			return _appVersion;
		}
		set
		{
			_appVersion = value;
		}
	}



	private string _sdkVersion = "";

	public string sdkVersion{
		get{
			return _sdkVersion;
		}
		set
		{
			_sdkVersion = value;
		}
	}
	
	private string _uid = "";

	public string uid{
		get{
			return _uid;
		}
		set
		{
			_uid = value;
		}
	}
	
	private string _nickName = "";

	public string nickname{
		get{
			return _nickName;
		}
		set
		{
			_nickName = value;
		}
	}
	
	private string _gameId = "";

	public string gameId{
		get{
			return _gameId;
		}
		set
		{
			_gameId = value;
		}
	}
	
	private string _device = "";
	
	public string device{
		get{
			return _device;
		}
		set
		{
			_device = value;
		}
	}

	private string _deviceType = "";
	
	public string deviceType{
		get{
			return _deviceType;
		}
		set
		{
			_deviceType = value;
		}
	}

	private string _osVersion = "";
	
	public string osVersion{
		get{
			return _osVersion;
		}
		set
		{
			_osVersion = value;
		}
	}

	private string _nm = "";
	
	public string nm{
		get{
			return _nm;
		}
		set
		{
			_nm = value;
		}
	}

	private string _mno = "";
	
	public string mno{
		get{
			return _mno;
		}
		set
		{
			_mno = value;
		}
	}

	private string _serverId = "";
	
	public string serverId{
		get{
			return _serverId;
		}
		set
		{
			_serverId = value;
		}
	}

	private string _areaId = "";
	
	public string areaId{
		get{
			return _areaId;
		}
		set
		{
			_areaId = value;
		}
	}

	private string _screen = "";
	
	public string screen{
		get{
			return _screen;
		}
		set
		{
			_screen = value;
		}
	}

	private string _os = "";
	
	public string os{
		get{
			return _os;
		}
		set
		{
			_os = value;
		}
	}

	private string _mac = "";
	
	public string  mac{
		get{
			return _mac;
		}
		set
		{
			_mac = value;
		}
	}

	private string _packageTypeValue = "";
	
	public string packageType{
		get{
			return _packageTypeValue;
		}
		set
		{
			_packageTypeValue = value;
		}
	}

	private string _roleLevel = "";
	
	public string roleLevel{
		get{
			return _roleLevel;
		}
		set
		{
			_roleLevel = value;
		}
	}

	/// <summary>
	/// The backing field is _timeStamp, but the public name, and so the JSON key, is time; Md5Utils
	/// also reads this property to append it after the JSON.
	/// </summary>
	private string _timeStamp = "";
	
	public string time{
		get{
			return _timeStamp;
		}
		set
		{
			_timeStamp = value;
		}
	}

	private string _onlineState = "";
	
	public string onlineState{
		get{
			return _onlineState;
		}
		set
		{
			_onlineState = value;
		}
	}

	private string _ip = "";
	
	public string ip{
		get{
			return _ip;
		}
		set
		{
			_ip = value;
		}
	}

	private string _onlineData = "";
	
	public string onlineData{
		get{
			return _onlineData;
		}
		set
		{
			_onlineData = value;
		}
	}

	private string _eventTime = "";
	
	public string eventTime{
		get{
			return _eventTime;
		}
		set
		{
			_eventTime = value;
		}
	}

	

	

	

	/// <summary>
	/// This is a string, while ConfigConst.PlatformPCId is an int, so a conversion is needed
	/// wherever one is stored into the other.
	/// </summary>
	private string _platformId = "";
	
	public string platformId{
		get{
			return _platformId;
		}
		set
		{
			_platformId = value;
		}
	}

	private string _roleName = "";
	
	public string roleName{
		get{
			return _roleName;
		}
		set
		{
			_roleName = value;
		}
	}
}
}
