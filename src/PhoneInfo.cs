/*
 * Picks one IPhoneInfo implementation the first time GetPhoneInfo is read, caches it, and forwards
 * most static calls to it. A few wrappers guard the call and turn exceptions into an error string,
 * a log entry or false. The three share methods build a ShareSDK parameter table and keep the
 * caller's callback in the single shareBack field, which ShareBK invokes on success, so a newer
 * share replaces an older callback. Login, payment and rating callbacks go into HUDFPS fields
 * before the platform call. GetExtUser assembles player data from Global for the Android side.
 */
using System;
using UnityEngine;
using System.Collections;
using signal.osnet.signals;
using cn.sharesdk.unity3d;

public class PhoneInfo
{
	/// <summary>
	/// Assigned only inside the GetPhoneInfo getter and never cleared, so the platform choice made
	/// on first access holds for the rest of the process.
	/// </summary>
	static private IPhoneInfo mPhoneInfo;
	/// <summary>
	/// One slot shared by SendWXMsg, SendWBMsg and SendQQMsg; each call overwrites it, and ShareBK
	/// invokes whichever callback was stored last.
	/// </summary>
	static private OnBackData shareBack;

	/** 获取IPhoneInfo **/
	static public IPhoneInfo GetPhoneInfo {
		get {
			if (mPhoneInfo == null) {
				// This check runs before Global.platform is read, so a session in the OSX editor
				// gets the desktop implementation even when Global.platform names a mobile target.
				if (Application.platform == RuntimePlatform.OSXEditor) {
					mPhoneInfo = new Phoneinfo_Windows ();
					return mPhoneInfo;
				}
				// Any value other than IOS, Android or WP also falls back to the desktop
				// implementation.
				switch (Global.platform) {
				case SysPlatform.IOS:
					mPhoneInfo = new Phoneinfo_IOS ();
					break;
				case SysPlatform.Android:
					mPhoneInfo = new Phoneinfo_Android ();
					break;
				case SysPlatform.WP:
					mPhoneInfo = new Phoneinfo_WP ();
					break;
				default:
					mPhoneInfo = new Phoneinfo_Windows ();
					break;
				}
			}
			return mPhoneInfo;
		}
	}
	/// <summary>
	/// 获取硬件ID
	/// </summary>
	/// <returns>The device I.</returns>
	static public string GetDeviceID ()
	{
		try {
			return GetPhoneInfo.GetDeviceID ();
		} catch (Exception e) {
			// The exception does not propagate; the caller receives a string starting with "error:
			// " in place of an ID. A null returned by the implementation is passed through
			// unchanged.
			return "error: " + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException;
		}
	}


	/// <summary>
	/// 获取硬件ID(WP)
	/// </summary>
	/// <param name="onBack">On back.</param>
	static public void GetDeviceID (OnBackData onBack)
	{
		try {
			// Acts only when the cached implementation is the WP one; on any other platform onBack
			// is never called.
			Phoneinfo_WP temp = GetPhoneInfo as Phoneinfo_WP;
			if(temp != null) {
				if (Application.isEditor) {
					// In the editor the callback is answered at once with the desktop
					// implementation's fixed ID.
					onBack (new Phoneinfo_Windows ().GetDeviceID ());
				} else {
					temp.GetDeviceID (onBack);
				}
			}
		} catch (Exception e) {
			// After a failure the error is only logged, and onBack is not called.
			Debug.LogError ("error: " + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
		}
	}

	/// <summary>
	/// 是否存在 PVRTC 压缩
	/// </summary>
	/// <returns><c>true</c>, if PVRT was hased, <c>false</c> otherwise.</returns>
	static public bool HasPVRTC ()
	{
		try {
			return GetPhoneInfo.HasPVRTC ();
		} catch (Exception e) {
			Debug.LogError ("error: " + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
			// Callers cannot tell a failed query from a device without PVRTC, because both give
			// false.
			return false;
		}
	}

	/// <summary>
	/// 获取系统版本号
	/// </summary>
	/// <returns>The device I.</returns>
	static public string GetVersion ()
	{
		try {
			return GetPhoneInfo.GetVersion ();
		} catch (Exception e) {
			// Same pattern as GetDeviceID: a failure is returned as an "error: " string, not
			// thrown.
			return "error: " + e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException;
		}
	}

	/// <summary>
	/// 打开手机图像选取
	/// </summary>
	static public void TakePhoto ()
	{
		GetPhoneInfo.TakePhoto ();
	}

    static public void InitShareInfo()
    {
    }

	static public void SendWXMsg(ShareInfoItem shareitem, OnBackData onBack)
	{
			// Stored before the share starts so ShareBK can find it when the SDK reports back.
			shareBack = onBack;

			InitShareInfo();
			
			Hashtable hs = new Hashtable();
			hs["title"] = shareitem.shareInfo;
			
			
			// With HasWXBAShare, the link is appended to the text after a space, a newline and a
			// carriage return; otherwise the content is the bare text.
			if(Global.HasWXBAShare)
			{
				hs["content"] = shareitem.shareInfo + " \n\r" + shareitem.hostSimpleUrl;
			}
			else
			{
				hs["content"] = shareitem.shareInfo;
			}
			
			hs["image"] = shareitem.iconUrl;
			hs["description"] = shareitem.shareInfo;
			hs["url"] = shareitem.hostSimpleUrl;
			hs["site"] = "百战三界";
			// The SDK receives "type" as the string "2" here and in SendWBMsg, and as "1" in
			// SendQQMsg.
			hs["type"] = Convert.ToString(2);
			
			ShareResultEvent callback = new ShareResultEvent(ShareBK);
			ShareSDK.shareContent(PlatformType.WeChatMoments, hs, callback);
			
			// This timer calls onBack(null) whatever the share outcome, so on success the caller
			// can be called twice: once here and once from ShareBK.
			if(Global.HasWXBAShare)
			{
				GTimer.AddTimer(MonoMainScene.mono,1000,new Signal.listen((object temp1)=>{
					onBack(null);
				}));
			}
	}


	public static void SendWBMsg(ShareInfoItem shareitem,OnBackData onBack)
	{
		shareBack = onBack;
		InitShareInfo();

		Hashtable hs = new Hashtable();
		hs["content"] = shareitem.shareInfo;
		hs["image"] = shareitem.iconUrl;
		hs["title"] = "百战三界";
		hs["description"] = shareitem.shareInfo;
		hs["url"] = shareitem.hostSimpleUrl;
		hs["siteUrl"] = shareitem.hostUrl;
		hs["site"] = "百战三界";
		hs["type"] = Convert.ToString(2);
		ShareResultEvent callback = new ShareResultEvent(ShareBK);
		ShareSDK.shareContent(PlatformType.SinaWeibo, hs, callback);
	}

	public static void SendQQMsg(ShareInfoItem shareitem,OnBackData onBack)
	{
			shareBack = onBack;

			InitShareInfo();

			Hashtable hs = new Hashtable();
			hs["content"] = shareitem.shareInfo;
			hs["image"] = shareitem.iconUrl;
			hs["title"] = "百战三界";
			hs["description"] = shareitem.shareInfo;
			hs["url"] = shareitem.hostSimpleUrl;
			hs["siteUrl"] = shareitem.hostUrl;
			hs["site"] = "百战三界";
			hs["type"] = Convert.ToString(1);
			ShareResultEvent callback = new ShareResultEvent(ShareBK);
			ShareSDK.shareContent(PlatformType.QZone, hs, callback);
			
			// On Android, onBack(null) also fires from a timer set to 2000, independent of the
			// share result.
			if (Global.platform == SysPlatform.Android) {
				GTimer.AddTimer(MonoMainScene.mono,2000,new Signal.listen((object temp1)=>{
					onBack(null);
				}));
			}
	}

	/// <summary>
	/// Only Success invokes shareBack. Fail and Cancel just log and show a message, so a caller
	/// waiting on the callback hears nothing unless one of the timers above fires.
	/// </summary>
	static private void ShareBK(ResponseState state, PlatformType type, Hashtable shareInfo, Hashtable error, bool end)
	{
		if (state == ResponseState.Success)
		{
			if(shareBack != null)
			{
				shareBack.Invoke(null);
			}
			Debug.LogWarning ("分享成功!" );
			UIAlter.ShowInfo("分享成功!");
		}
		else if (state == ResponseState.Fail)
		{
			string errors = "";
			// Flattens the error table into "key:value;" pairs; for example, one entry code → 1
			// gives "code:1;".
			foreach (DictionaryEntry de in error)
			{
				errors += de.Key + ":" + de.Value + ";";
			}
			Debug.LogError ("分享失败, " + errors);

			// A WeChat Moments failure asks the user to check that WeChat is installed; failures
			// on other platforms point to customer service instead.
			if (type == PlatformType.WeChatMoments)
			{
				UIAlter.ShowInfo("抱歉，分享失败，请检查是否安装微信，或者尝试其他平台分享");
			}
			else
			{
				UIAlter.ShowInfo("抱歉，分享失败，请联系客服，或者尝试其他平台分享");
			}
		}
		else if (state == ResponseState.Cancel)
		{
			Debug.LogWarning ("取消分享" );
			UIAlter.ShowInfo("取消分享");
		}
	}

	static public void AppScore (OnBackData onBack)
	{
		// Stored before the platform call, yet the timer below still calls onBack with an empty
		// string after 1000 whatever the platform does.
		HUDFPS.onAppScore = onBack;
		GetPhoneInfo.AppScore ();
		GTimer.AddTimer (MonoMainScene.mono, 1000, new Signal.listen ((object obj) => {onBack (string.Empty);}));
	}

	static public void TakeCamera ()
	{
		GetPhoneInfo.TakeCamera ();
	}

	static public void PlayMovic ()
	{
		GetPhoneInfo.PlayMovic ();
	}

	static public void NotificationMessage (string message, int hour,bool isRepeatDay)
	{
		GetPhoneInfo.NotificationMessage (message, hour,isRepeatDay);
	}

	/// <summary>
	/// Only this overload gives isRepeatDay a default of false.
	/// </summary>
	static public void NotificationMessage (string message, DateTime newDate, bool isRepeatDay = false)
	{
		GetPhoneInfo.NotificationMessage (message, newDate,isRepeatDay);
	}

	static public void CleanNotification()
	{
		GetPhoneInfo.CleanNotification ();
	}

	static public void CheckUpdate (OnFinish onBack)
	{
		// For the Admin and PCTest web platforms the callback gets false at once and no platform
		// call is made.
		if (Global.webPlatform == WebPlatform.Admin || Global.webPlatform == WebPlatform.PCTest) {
			onBack (false);
		}
		else {
			GetPhoneInfo.CheckUpdate (onBack);
		}
	}
		
	static public void ShowUserView (bool isUp, OnBackData onBack)
	{
		HUDFPS.onLogin = onBack;
		// The platform layer takes the flag as a string: true becomes "1" and false becomes "0".
		GetPhoneInfo.ShowUserView (isUp ? "1" : "0", onBack);
	}

	static public void ShowUserView (string type, OnBackData onBack)
	{
		HUDFPS.onLogin = onBack;
		GetPhoneInfo.ShowUserView (type, onBack);
	}

	static public void ShowPayment(string orderID, int fee, string name, string serID, OnBackData onBack)
	{
		HUDFPS.onPay = onBack;
		// The integer fee is formatted with two decimals, so 6 becomes "6.00" and 0 becomes
		// "0.00". The decimal separator follows the current culture.
		GetPhoneInfo.ShowPayment (orderID, fee.ToString ("#0.00"), name, serID,onBack);
	}


	static public void Exit ()
	{
		// Only the Android implementation has Exit; on other platforms this call does nothing.
		Phoneinfo_Android phone = GetPhoneInfo as Phoneinfo_Android;
		if (phone != null) {
			phone.Exit ();
		}
	}

	static public string ChannelLabel ()
	{
		Phoneinfo_Android phone = GetPhoneInfo as Phoneinfo_Android;
		if (phone != null)
		{
			string result = phone.ChannelLabel ();
			// An empty or null label from Android is replaced by the name of WebPlatform.LJ.
			// Non-Android platforms get an empty string.
			if (string.IsNullOrEmpty (result)) {
				result = WebPlatform.LJ.ToString ();
			}
			return result;
		}
		return string.Empty;
	}

	static public void SetExtData (LJUserExType type)
	{
		Phoneinfo_Android phone = GetPhoneInfo as Phoneinfo_Android;
		if (phone != null)
		{
			ExtUser user = GetExtUser ();
			// Sends every GetExtUser field along with the type; other platforms skip this.
			phone.SetExtData (type,user.playerId, user.roleName, user.roleLevel, user.serId, user.zoneName, user.gold, user.vipLV, user.partyName);
		}
	}

	static public ExtUser GetExtUser ()
	{
		/*******************用户相关拓展数据*********************
			玩家ID：playerId
			玩家角色名：roleName
			玩家角色等级：roleLevel
			玩家服务器ID：serId
			玩家服务器名：zoneName
			玩家拥有魔石数量：gold
			玩家VIP等级：vipLV
			玩家服务团队：partyName
		********************************************************/
		ExtUser result = new ExtUser ();
		//默认数据
		result.playerId = Global.GetInstance ().useracc.userid.ToString ();
		// The fallback role name is the fixed title string followed by the account user ID; for
		// user ID 1001 it ends in "1001".
		result.roleName = "百战三界" + Global.GetInstance ().useracc.userid.ToString ();
		result.roleLevel = "1";
		// The server ID and name always come from serverInfo, even after real player data is
		// found.
		result.serId = Global.GetInstance ().serverInfo.serverID.ToString ();
		result.zoneName = Global.GetInstance ().serverInfo.serverName.ToString ();
		result.gold = "0";
		result.vipLV = "1";
		result.partyName = "无帮派";
		//实际数据
		User user = Global.GetInstance ().user;
		// A player ID of 0 means there is no loaded character, so the account-based defaults above
		// are kept.
		if (user.playerid != 0) {
			result.playerId = user.playerid.ToString ();
			result.roleName = user.name;
			result.gold = user.vgold.ToString ();
			result.roleLevel = user.lv.ToString ();
			// A VIP level of 0 is reported as "1", so vipLV is never "0".
			result.vipLV = user.viplv == 0 ? "1" : user.viplv.ToString ();
			// A non-empty guild name is preferred. Otherwise guildID 0 gives the default no-guild
			// text, and any other ID is sent as a number, such as "57".
			if (!string.IsNullOrEmpty(Global.GetInstance ().userGuild.Name)) {
				result.partyName = Global.GetInstance ().userGuild.Name;
			}
			else {
				result.partyName = user.guildID == 0 ? "无帮派" : user.guildID.ToString ();
			}
		}

		return result;
	}
}
