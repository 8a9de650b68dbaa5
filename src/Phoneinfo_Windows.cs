/*
 * Stands in for a device on desktop and in the OSX editor: it returns a fixed device ID and
 * version and reports no PVRTC. Every other member does nothing, except CheckUpdate.
 */
using UnityEngine;
using System;

public class Phoneinfo_Windows : IPhoneInfo
{

	public string GetDeviceID()
	{
		//仅限编辑器调试
		return "gto";
	}

	public string GetVersion()
	{
		return "win 7";
	}

	public bool HasPVRTC()
	{
		return false;
	}

	public void TakePhoto()
	{
	}

	public void TakeCamera()
	{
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

	}

	public void NotificationMessage (string message, DateTime newDate, bool isRepeatDay)
	{
	}

	public void CleanNotification ()
	{
	}

	public void AppScore ()
	{
		
	}

	public void CheckUpdate (OnFinish onBack)
	{
		// Reports false at once so any flow waiting on the update check can continue.
		onBack(false);
	}

	public void ShowUserView (string isUp, OnBackData onBack)
	{
		
	}
		
	public void ShowPayment (string orderID, string fee, string name, string serID, OnBackData onBack)
	{

	}
}
