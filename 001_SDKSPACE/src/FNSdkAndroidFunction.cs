/*
 * Holds string constants, grouped by blank lines: core account and UI actions, clipboard and
 * sharing, push tags, gift codes, groups sharing a channel prefix, upload, and login and role
 * progress logging. Each member is a const, so its value is copied into callers at compile time,
 * and changing a value means recompiling every assembly that uses it.
 */
using UnityEngine;

public class FNSdkAndroidFunction
{
    public const string SetDebug = "setDebug";
    public const string SetAndroidCallbackUnityObjectName = "setAndroidCallbackUnityObjectName";
    public const string Login = "login";
    public const string Koutou = "koutou";
    /// <summary>
    /// This value and the six after it match, string for string, the FUNC_ fields of
    /// FNSdkSupportFunction.
    /// </summary>
    public const string ShowUserCenter = "showUserCenter";
    public const string ShowBBS = "showBBS";
    public const string ShowGameCenter = "showGameCenter";
    public const string ShowFloatBar = "showFloatBar";
    public const string HideFloatBar = "hideFloatBar";
    public const string Logout = "logout";
    public const string SwitchUser = "switchUser";
    public const string ReleaseSDKAndExitApp = "releaseSDKAndExitApp";
    /// <summary>
    /// Unlike the entries above, this value differs from
    /// FNSdkSupportFunction.FUNC_showPlatformExitDialog.
    /// </summary>
    public const string ShowExitDialog = "showExitDialog";
    public const string CheckUpdate = "checkUpdate";
    public const string InitSupportFuncCallBackUnity ="initSupportFuncCallBackUnity";
	/// <summary>
	/// The value starts with an upper-case letter, unlike the others here, so any case-sensitive
	/// comparison must use it exactly as written.
	/// </summary>
	public const string UpdateUid = "UpdateUid";
    /// <summary>
    /// The value carries a uc prefix that the field name lacks, so searching for the text
    /// updateRoleInfo will not find uses of this value.
    /// </summary>
    public const string UpdateRoleInfo = "ucUpdateRoleInfo";
    public const string JoinQQGroup = "joinQQGroup";
    public const string UserSupports = "userSupports";
    public const string CheckBindPhoneAnywhere = "checkBindPhoneAnywhere";

	public const string Customservice = "customservice";
    public const string CopyToClipboard = "copyToClipboard";
    public const string ShareLink = "shareLink";
    public const string ShareImg = "shareImg";
    public const string ShareImgWithText = "shareImgWithText";
    public const string MergePhoto = "mergePhoto";
	public const string LoadShareConfig = "loadShareConfig";
	public const string GetShareUrl = "getShareUrl";
    public const string SaveToMedia = "saveToMedia";
    public const string SaveToMediaFromPath = "saveToMediaFromPath";

    public const string RegisterPush = "registerPush";
    public const string SetPushTag = "setPushTag";
    public const string DelPushTag = "delPushTag";

    public const string LogGiftCode = "logGiftCode";

    public const string QihooRegRealName = "qihooRegRealName";
    public const string QihooQueryAntiAddiction = "qihooQueryAntiAddiction";

    public const string UcShowVipPage = "ucShowVipPage";

    public const string MomoGetFriendList = "momoGetFriendList";
    public const string MomoGetUserInfo = "momoGetUserInfo";
    public const string MomoGetShareWithUiItent = "momoGetShareWithUiItent";
    public const string MomoShareToFeed = "momoShareToFeed";
    public const string MomoShareToFriend = "momoShareToFriend";
    public const string MomoShowUserCenterLogo = "momoShowUserCenterLogo";
    public const string MomoHideUserCenterLogo = "momoHideUserCenterLogo";
    public const string MomoShowUserCenter = "momoShowUserCenter";
    public const string MomoFeedback = "momoFeedback";

    public const string SetOauth = "setOauth";
    
    public const string UploadImg = "uploadImg";

    public const string LogLoginFinish = "logLoginFinish";

    public const string LogSelectServer = "logSelectServer";
    public const string LogCreateRole = "logCreateRole";
    public const string LogEnterGame = "logEnterGame";
    public const string LogRoleLevel = "logRoleLevel";
}
