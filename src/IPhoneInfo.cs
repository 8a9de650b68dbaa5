using UnityEngine;

/// <summary>
/// Callback for CheckUpdate; every implementation shown passes false.
/// </summary>
public delegate void OnFinish (bool data);

/// <summary>
/// 操作手机的接口
/// </summary>
public interface IPhoneInfo
{
	/// <summary>
	/// 获取硬件ID
	/// </summary>
	/// <returns>The device I.</returns>
	string GetDeviceID();  

	/// <summary>
	/// 获取系统版本号
	/// </summary>
	/// <returns>The device I.</returns>
	string GetVersion();  

	/// <summary>
	/// 是否存在 PVRTC 压缩
	/// </summary>
	/// <returns><c>true</c>, if PVRT was hased, <c>false</c> otherwise.</returns>
	bool HasPVRTC();      

	/// <summary>
	/// 打开手机图像选取
	/// </summary>
	void TakePhoto();   

	/// <summary>
	/// 打开手机摄像头
	/// </summary>
	void TakeCamera();

	/// <summary>
	/// 播放视频
	/// </summary>
	void PlayMovic();

	/// <summary>
	/// 发送消息到微信朋友圈or好友
	/// </summary>
	/// <param name="str">游戏二维码地址</param>
	void SendWXMsg (string str);

	/// <summary>
	/// 发送消息到微博
	/// </summary>
	/// <param name="str">游戏二维码地址</param>
	void SendWBMsg (string str);

	/// <summary>
	/// 通知消息（小时）
	/// </summary>
	/// <param name="message">message</param>
	/// <param name="hour">Duration hours</param>
	void NotificationMessage(string message,int hour, bool isRepeatDay);

	/// <summary>
	/// 通知消息(时间)
	/// </summary>
	/// <param name="message">message</param>
	/// <param name="newDate">New date.</param>
	void NotificationMessage(string message, System.DateTime newDate, bool isRepeatDay);

	/// <summary>
	/// 清除通知
	/// </summary>
	void CleanNotification();

	/// <summary>
	/// Opens the app rating flow; only the iOS implementation does anything.
	/// </summary>
	void AppScore ();

	/// <summary>
	/// 检查热更
	/// </summary>
	void CheckUpdate (OnFinish onBack);

	/// <summary>
	/// 显示登陆界面
	/// </summary>
	void ShowUserView (string isUp, OnBackData onBack);


	/// <summary>
	/// 充值接口
	/// </summary>
	void ShowPayment (string orderID, string fee, string name, string serID, OnBackData onBack);
}
