/*
 * Names the events the PC SDK passes, with a value, to a game callback, from view loading and
 * errors to a frozen account.
 */
using UnityEngine;
using SDK_SPACE;

namespace SDK_SPACE.PC_SDK
{
    public enum SDKCallback
    {
        LoadPCSDKView,          //加载PCSDK显示
        ShowErr,                //显示PCSDK错误Label
        SetLoginIsNeedVerification,   //是否需要验证图片
        UpdateLoginVerifyTexture,      //获得图片验证信息
        SetAsyncImage,      //首页动态加载图片
        SDKInitOk,          //SDK加载初始化成功

        Forbidden,              //账户冻结
    }
}
