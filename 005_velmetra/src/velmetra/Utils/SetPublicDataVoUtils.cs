/*
 * Builds an AnalysisPublicDataVo snapshot from the shared PublicDataVo.Instance by copying each
 * field by name, so later edits to the singleton leave a snapshot that was already taken
 * unchanged.
 */
using UnityEngine;

namespace velmetra.Utils
{
   public class SetPublicDataVoUtils
    {
       /// <summary>
       /// Values are copied as they stand, so any field not yet filled on the singleton arrives as
       /// its initial empty string; Md5Utils then signs the returned object.
       /// </summary>
       public static velmetra.vo.AnalysisPublicDataVo SetPublicDataVo()
       {
           velmetra.vo.AnalysisPublicDataVo data = new vo.AnalysisPublicDataVo();
           data.url = vo.PublicDataVo.Instance.url;
           data.client_id = vo.PublicDataVo.Instance.client_id;
           data.device_id = vo.PublicDataVo.Instance.device_id;
           data.channelSy = vo.PublicDataVo.Instance.channelSy;
           data.response_type = vo.PublicDataVo.Instance.response_type;
           data.redirect_uri = vo.PublicDataVo.Instance.redirect_uri;
           data.display = vo.PublicDataVo.Instance.display;
           data.eventId = vo.PublicDataVo.Instance.eventId;
           data.did = vo.PublicDataVo.Instance.did;
           data.appVersion = vo.PublicDataVo.Instance.appVersion;
           data.sdkVersion = vo.PublicDataVo.Instance.sdkVersion;
           data.uid = vo.PublicDataVo.Instance.uid;
           data.nickname = vo.PublicDataVo.Instance.nickname;
           data.gameId = vo.PublicDataVo.Instance.gameId;
           // device is filled from device_id, so PublicDataVo.device is never read here and the
           // two JSON keys carry the same value.
           data.device = vo.PublicDataVo.Instance.device_id;
           data.deviceType = vo.PublicDataVo.Instance.deviceType;
           data.osVersion = vo.PublicDataVo.Instance.osVersion;
           data.nm = vo.PublicDataVo.Instance.nm;
           data.mno = vo.PublicDataVo.Instance.mno;
           data.serverId = vo.PublicDataVo.Instance.serverId;
           data.areaId = vo.PublicDataVo.Instance.areaId;
           data.screen = vo.PublicDataVo.Instance.screen;
           data.os = vo.PublicDataVo.Instance.os;
           data.mac = vo.PublicDataVo.Instance.mac;
           data.packageType = vo.PublicDataVo.Instance.packageType;
           data.roleLevel = vo.PublicDataVo.Instance.roleLevel;
           // Md5Utils reads this time twice, once inside the serialised JSON and once as the
           // suffix appended before the key.
           data.time = vo.PublicDataVo.Instance.time;
           data.onlineState = vo.PublicDataVo.Instance.onlineState;
           data.ip = vo.PublicDataVo.Instance.ip;
           data.onlineData = vo.PublicDataVo.Instance.onlineData;
           data.eventTime = vo.PublicDataVo.Instance.eventTime;
           data.platformId = vo.PublicDataVo.Instance.platformId;
           data.roleName = vo.PublicDataVo.Instance.roleName;
           return data;
       }
    }
}
