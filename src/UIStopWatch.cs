/*
 * Countdown label. Begin stores a TimeSpan and starts a one-second GTimer. Each tick subtracts a
 * second, redraws the label in format 0 (seconds), 1 (limit string) or 2 (easy string), and stops
 * and calls onBack once less than a second remains. For example, starting from 3 seconds, the
 * third tick fires onBack. A later Begin restarts the existing timer, whose callback keeps the
 * first call's format and onBack. Close deletes the timer.
 */
using UnityEngine;using System.Collections.Generic;using System;
/// <summary>
/// 秒表
/// </summary>
public class UIStopWatch : UIBase {public UILabel labTime;
/// <summary>
/// Remaining time, reduced by one second on each tick.
/// </summary>
public TimeSpan timeSpan;
/// <summary>
/// Null until the first Begin, and set back to null by Close.
/// </summary>
GTimer gTimer;public bool AutoDisable=true;
/// <summary>
/// 开始
/// </summary>
/// <param name="mono">MonoBehaviour.</param>
/// <param name="timeSpan">间隔</param>
/// <param name="onBack">归零处理</param>
public void Begin(MonoBehaviour mono,TimeSpan timeSpan,OnBack onBack)
{Begin(mono,timeSpan,1,onBack);}public void BeginToSecond(MonoBehaviour mono,TimeSpan timeSpan,OnBack onBack)
{Begin(mono,timeSpan,0,onBack);}public void BeginToEasy(MonoBehaviour mono,TimeSpan timeSpan,OnBack onBack){Begin(mono,timeSpan,2,onBack);
}public void Begin(MonoBehaviour mono,TimeSpan timeSpan,int type,OnBack onBack){this.timeSpan=timeSpan;ShowLab(type);if(gTimer!=null)gTimer.Start();else gTimer=GTimer.AddTimer(mono,1000,delegate(object obj){this.timeSpan=this.timeSpan.Subtract(new TimeSpan(TimeSpan.TicksPerSecond));ShowLab(type);if(this.timeSpan.TotalSeconds<1){if(gTimer!=null)gTimer.Stop();if(onBack!=null)onBack();}},true);}
/// <summary>
/// 停止
/// </summary>
public void Stop()
{if(gTimer!=null){gTimer.Stop();}}void ShowLab(int type){switch(type){case 0:labTime.text=DateTimeHelper.ToLimitSecond(timeSpan);break;case 1:labTime.text=DateTimeHelper.ToLimitString(timeSpan);break;case 2:labTime.text=DateTimeHelper.ToLimitEasyString(timeSpan);break;}}protected override void OnDisable(){base.OnDisable();if(AutoDisable)Close();}
/// <summary>
/// 关闭
/// </summary>
public void Close(){if(gTimer!=null){gTimer.DelThis();gTimer=null;}}}
