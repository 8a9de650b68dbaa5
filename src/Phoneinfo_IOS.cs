/*
 * Binds to native functions linked into the iOS player itself and wraps them for the phone
 * interface. The device ID and version wrappers return null on failure, and the photo wrappers
 * ignore errors. Sharing, movie playback, notification scheduling and clearing do nothing. Rating
 * opens a URL from Global. CheckUpdate calls the native check and then reports false immediately.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public class Phoneinfo_IOS : IPhoneInfo
{
	#region 声明要调用的方法
	/// <summary>
	/// The library name "__Internal" makes these entry points resolve against symbols compiled into
	/// the app binary, not a separate library.
	/// </summary>
	[DllImport ("__Internal", EntryPoint = "GetIOSDeviceID")]
	static extern private string GetIOSDeviceID ();

	[DllImport ("__Internal", EntryPoint = "GetIOSVersion")]
	static extern private string GetIOSVersion ();

	[DllImport ("__Internal", EntryPoint = "_ImagePickerOpen")]
	static extern private void _ImagePickerOpen ();

	[DllImport ("__Internal", EntryPoint = "_ImagePickerOpenCamera")]
	static extern private void _ImagePickerOpenCamera ();

	[DllImport ("__Internal", EntryPoint = "SetNotification")]
	static extern private void SetNotification ();

	[DllImport ("__Internal", EntryPoint = "checkUpdate")]
	static extern private void checkUpdate ();

	[DllImport ("__Internal", EntryPoint = "showUserView")]
	static extern private void showUserView (string isUp);

	[DllImport ("__Internal", EntryPoint = "userLogOut")]
	static extern private void userLogOut ();

	[DllImport ("__Internal", EntryPoint = "showPay")]
	static extern private void showPay (string orderID, string fee, string name, string gamesvr);
	#endregion

	public string GetDeviceID ()
	{
		try {
			return GetIOSDeviceID ();
		} catch {
			return null;
		}
	}

	public string GetVersion ()
	{
		try {
			return GetIOSVersion ();
		} catch {
			return null;
		}
	}

	public bool HasPVRTC ()
	{
		return false;
	}

	public void TakePhoto ()
	{
		try {
			_ImagePickerOpen ();
		} catch {
		}
	}

	public void TakeCamera ()
	{
		try {
			_ImagePickerOpenCamera ();
		} catch {
		}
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
		// Builds today's date at the given hour. An hour outside 0–23 throws
		// ArgumentOutOfRangeException, and a valid date is passed to an overload with an empty
		// body.
		DateTime newDate = new DateTime (year, month, day, hour, 0, 0);
		NotificationMessage (message, newDate, isRepeatDay);
	}

	public void NotificationMessage (string message, DateTime newDate, bool isRepeatDay)
	{

	}

	public void CleanNotification ()
	{

	}

	public void AppScore ()
	{
		// Opens ClientAppUpUrl from Global's versionURL in the system handler.
		Application.OpenURL (Global.GetInstance ().versionURL.ClientAppUpUrl);
	}

	public void CheckUpdate (OnFinish onBack)
	{
		checkUpdate ();
		// Runs right after the native call returns, before any native result is known.
		onBack (false);
	}

	public void ShowUserView (string isUp, OnBackData onBack)
	{
		showUserView (isUp);
	}
		
	public void ShowPayment (string orderID,string fee, string name, string serID, OnBackData onBack)
	{
		// The callback is not passed on, and the server ID goes to the native gamesvr parameter.
		showPay (orderID, fee, name, serID);
	}
}
