// Stand-in for the ShareSDK share service (cn.sharesdk.unity3d): settings are recorded, nothing is ever shared.
using System.Collections;
using System.Collections.Generic;

namespace cn.sharesdk.unity3d
{
    /// <summary>Share platforms (ShareSDK platform ids); WeChat moments and timeline are the same platform.</summary>
    public enum PlatformType
    {
        SinaWeibo = 1,
        QZone = 6,
        WeChatMoments = 23,
        WeChatTimeline = 23
    }

    /// <summary>State a share request reports through its callback.</summary>
    public enum ResponseState
    {
        Begin = 0,
        Success = 1,
        Fail = 2,
        Cancel = 3
    }

    /// <summary>Result of a share request; end is true on the last report of the request.</summary>
    public delegate void ShareResultEvent(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end);

    /// <summary>
    /// The share service entry point. open/setPlatformConfig/setCallbackObjectName only record their values;
    /// shareContent answers at once through the callback with Fail, since there is no share service here.
    /// </summary>
    public static class ShareSDK
    {
        public static string callbackObjectName;
        public static string appKey;
        public static bool isOpen;
        public static readonly Dictionary<PlatformType, Hashtable> platformConfigs = new Dictionary<PlatformType, Hashtable>();

        public static void setCallbackObjectName(string objectName) { callbackObjectName = objectName; }

        public static void open(string key) { appKey = key; isOpen = true; }

        public static void setPlatformConfig(PlatformType type, Hashtable configInfo) { platformConfigs[type] = configInfo; }

        public static void shareContent(PlatformType type, Hashtable content, ShareResultEvent resultHandler)
        {
            if (resultHandler == null) return;
            Hashtable error = new Hashtable();
            error["error_code"] = -1;
            error["error_msg"] = "no share service in this build; nothing was shared";
            resultHandler(ResponseState.Fail, type, content, error, true);
        }
    }
}
