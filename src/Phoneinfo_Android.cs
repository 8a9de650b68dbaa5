/*
 * Implements the phone interface on Android by reading UnityPlayer.currentActivity and calling a
 * Java method of the same purpose on it by name. Each call disposes its AndroidJavaClass through
 * using. Some methods swallow every exception and return null. Others let Java errors propagate to
 * the static PhoneInfo wrappers. Scheduled notification times are converted to epoch milliseconds
 * before they cross to Java. The arguments for payment depend on Global.webPlatform.
 */
using UnityEngine;
using System;

public class Phoneinfo_Android : IPhoneInfo
{

	/// <summary>
	/// Any failure, including a missing Java method, is swallowed and gives null.
	/// PhoneInfo.GetDeviceID returns that null unchanged because it catches only exceptions.
	/// </summary>
	public string GetDeviceID()
	{
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				return jo.Call<string>("GetDeviceID");
			}
		}
		catch {
		}
		return null;
	}

	public string GetVersion()
	{
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				return jo.Call<string>("GetVersion");
			}
		}
		catch {
		}
		return null;
	}

	/// <summary>
	/// There is no try here, so a Java-side exception reaches PhoneInfo.HasPVRTC, which logs it and
	/// returns false.
	/// </summary>
	public bool HasPVRTC()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) 
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("HasPVRTC");
			return false;
		}
	}

	public void TakePhoto()
	{
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				// TakePhoto and TakeCamera call the same Java method and differ only in the string
				// passed: "takeSave" here, "takePhoto" in TakeCamera.
				jo.Call("TakePhoto","takeSave");
				// The alert is closed only after the Java call returns without throwing.
				UIAlter.Close();
			}
		}
		catch {
		}
	}

	public void TakeCamera()
	{
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("TakePhoto","takePhoto");
				UIAlter.Close();
			}
		}
		catch {
		}
	}

	public void PlayMovic ()
	{
		// Unity resolves the file name against StreamingAssets and plays it on a black background.
		// Any input cancels playback.
		Handheld.PlayFullScreenMovie ("GameCG.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
	}

	public void GC()
	{

	}

	public void SendWXMsg (string str)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SendWXMsg",str);
		}
	}

	public void SendWBMsg (string str)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SendWBMsg",str);
		}
	}

	public void SendQQMsg (string str)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("SendQQMsg",str);
		}
	}

	public void NotificationMessage(string message,int hour,bool isRepeatDay)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		// Builds today's date at the given hour with minutes and seconds at zero. An hour outside
		// 0–23 throws ArgumentOutOfRangeException, which is not caught. Called at 21:30 with hour
		// 20, the time is already past, so the other overload schedules nothing; it does not roll
		// over to the next day.
		DateTime newDate = new DateTime (year, month, day, hour, 0, 0);
		NotificationMessage (message, newDate, isRepeatDay);
	}

	public void NotificationMessage(string message, DateTime newDate, bool isRepeatDay)
	{
		// Times at or before now are dropped silently.
		if (newDate > System.DateTime.Now) {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
				//推送提示消息
				long numSeconds = (newDate.Ticks - new DateTime(1970, 1, 1).Ticks) / 10000;//转换成java所用的时间戳(注意：C#取得的是csharp单位，所以10000才能变为java毫秒单位)
				//时差
				var timeSpan =  DateTime.UtcNow - System.DateTime.Now;

				// The tick difference counts local time from 1970-01-01, so adding UtcNow minus
				// Now moves it to UTC. In UTC+8 the offset is −8 hours, which subtracts 28,800,000
				// ms.
				numSeconds += (long)timeSpan.TotalMilliseconds;
				string title = "百战三界";
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				// The millisecond value is passed as a Java long, after the fixed title and the
				// message.
				jo.Call("showNotification",title,message,numSeconds);
			}
		}
	}

	public void CleanNotification()
	{
		try {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
				jo.Call("clearNotification");		
			}
		}
		catch {
		}
	}

	public void AppScore ()
	{
	}

	public string ChannelLabel ()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// Exceptions are not caught here or in PhoneInfo.ChannelLabel, so a Java failure
			// reaches the caller.
			return jo.Call<string>("ChannelLabel");   
		}
	}

	public void CheckUpdate (OnFinish onBack)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("CheckUpdate");   
		}

		// Runs synchronously right after the Java call and always reports false. If the Java call
		// throws, onBack is skipped.
		onBack (false);
	}

	public void ShowUserView (string isUp, OnBackData onBack)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			jo.Call ("ShowUserView", isUp);
		}
	}

	public void ShowPayment (string orderID, string fee, string name, string serID, OnBackData onBack)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject> ("currentActivity");
			// Each branch must match the argument count and order of a Java ShowPayment overload,
			// because AndroidJavaObject.Call picks the method by its arguments. QH adds account
			// name, account ID and player name. UC adds player ID and name. DL and vivo add server
			// name and player name. MI adds seven ExtUser fields. Other platforms send only the
			// four base values.
			if (Global.webPlatform == WebPlatform.QH) {
				jo.Call ("ShowPayment", orderID, fee, name, serID, 
				        Global.GetInstance ().useracc.username, Global.GetInstance ().useracc.userid.ToString (), Global.GetInstance ().user.name);
			}
			else if (Global.webPlatform == WebPlatform.UC) {
				jo.Call ("ShowPayment", orderID, fee, name, serID, 
				        Global.GetInstance ().user.PlayerID.ToString (), Global.GetInstance ().user.name);

			}else if (Global.webPlatform == WebPlatform.DL) {
				jo.Call ("ShowPayment", orderID, fee, name, serID, 
				        Global.GetInstance ().serverInfo.serverName, Global.GetInstance ().user.name);
			}else if(Global.webPlatform == WebPlatform.vivo) {
				jo.Call ("ShowPayment", orderID, fee, name, serID, 
				        Global.GetInstance ().serverInfo.serverName, Global.GetInstance ().user.name);
			}else if(Global.webPlatform == WebPlatform.MI) {
				ExtUser user = PhoneInfo.GetExtUser ();
				// The MI order differs from the field order in ExtUser: gold, VIP level, role
				// name, role level, zone name, party name, then player ID.
				jo.Call ("ShowPayment", orderID, fee, name, serID, 
				         user.gold, user.vipLV,user.roleName, user.roleLevel, user.zoneName,user.partyName,user.playerId);
			}else {
				jo.Call ("ShowPayment", orderID, fee, name, serID);   
			}
		}
	}

	public void Exit ()
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			jo.Call("Exit");   
		}
	}

	public void SetExtData (LJUserExType type, string playerId, string roleName, string roleLevel, string serId, string zoneName, string gold, string vipLV, string partyName)
	{
		using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// The enum reaches Java as its member name, produced by ToString.
			jo.Call("SetExtData",type.ToString(),playerId, roleName, roleLevel, serId, zoneName, gold, vipLV, partyName);   
		}
	}
}
