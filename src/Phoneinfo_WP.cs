using UnityEngine;
using System;



/// <summary>
/// Delegates the work to static hooks that another part of the program must set; TakePhoto,
/// TakeCamera, ShowUserView and ShowPayment throw if their hook is null.
/// </summary>
public class Phoneinfo_WP : IPhoneInfo
{
	public delegate void ToPay (string orderID,string nameID);
	/// <summary>
	/// 获取手机ID后的回调
	/// </summary>
	public static OnBackData onDeviceID;
	/// <summary>
	/// 本地推送
	/// </summary>
	public static LocalNotificationWP localNotificationWP;
    /// <summary>
    /// 清除所有本地通知
    /// </summary>
	public static OnBack clearLocalNoteWP;

	public static OnBack onGetDeviceID = null;

	public static string orderID;

	/// <summary>
	/// 是登录后离开的
	/// </summary>
	public static bool isLoginOff = false;
    //是否能被512整除
	public static bool Has512;
    /// <summary>
    /// 去拍照，头像功能
    /// </summary>
	public static OnBack toTakePhoto;
	/// <summary>
	/// To take camera.
	/// </summary>
	public static OnBack toTakeCamera;
    /// <summary>
    /// 登录
    /// </summary>
	public static OnBackData toLogin;
    /// <summary>
    /// 支付
    /// </summary>
	public static ToPay toPay;


	public string GetDeviceID ()
	{
		// The sync form returns empty; the ID is delivered through the callback overload.
		return string.Empty;
	}

	public void GetDeviceID (OnBackData onBack)
	{
		try {
		} catch {	
		}
	}

	public string GetVersion ()
	{
		return null;
	}

	public bool HasPVRTC ()
	{
		return false;
	}

	public void TakePhoto ()
	{
		toTakePhoto ();
	}

	public void TakeCamera ()
	{
		toTakeCamera ();
	}

	public void PlayMovic ()
	{
	}

	public void SendWXMsg (string str)
	{
	
	}

	public void SendWBMsg (string str)
	{
	}

	public void NotificationMessage (string message, int hour, bool isRepeatDay)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		DateTime newDate = new DateTime (year, month, day, hour, 0, 0);
		NotificationMessage (message, newDate, isRepeatDay);
	}

	public void NotificationMessage (string message, DateTime newDate, bool isRepeatDay)
	{
	}

	public void CleanNotification ()
	{
		// Unlike the other hooks this one is null-checked.
		if (clearLocalNoteWP != null) {
			clearLocalNoteWP ();
		}
	}

	public void AppScore ()
	{

	}

	public void CheckUpdate (OnFinish onBack)
	{
		onBack(false);
	}

	/// <summary>
	/// 显示登陆界面
	/// </summary>
	/// <param name="isUp">If set to <c>true</c> is up.</param>
	/// <param name="onBack">On back.</param>
	public void ShowUserView (string isUp, OnBackData onBack)
	{
		HUDFPS.onLogin = onBack;
		// Sets HUDFPS.onLogin again; PhoneInfo.ShowUserView has already set it.
		toLogin(isUp);
	}

	/// <summary>
	/// 显示充值界面
	/// </summary>
	/// <param name="orderID">Order I.</param>
	/// <param name="fee">费用</param>
	/// <param name="name">名称</param>
	/// <param name="serID">服务器ID</param>
	/// <param name="onBack">On back.</param>
	public void ShowPayment (string orderID,string fee, string name, string serID, OnBackData onBack)
	{
		HUDFPS.onPay = onBack;
		// Only the order ID and product name reach the hook; fee and server ID are dropped.
		toPay (orderID, name);
	}
}
