/*
 * Animated download progress bar. Callers set a target through SetProgress, and while IsStart is
 * true, Update moves a displayed value toward that target by NowSpeed times 0.001 each frame.
 * Raising the target while the display lags switches to FastSpeed, and a target of 1 switches to
 * four times FastSpeed. Once the display catches up, speed drops back to SlowSpeed. On reaching 1
 * the bar shows the finished title, stops, calls onFinish and, with AutoClose, plays its tween in
 * reverse. When that reverse tween finishes, progress and speed reset.
 */
using UnityEngine;using System.Collections.Generic;/// <summary>
/// 下载进度条
/// </summary>
public class UIProgress : UIBase {private float Progress;private float nowProgress;public UILabel LabTilte;public UILabel LabProgress;public UISprite SpriteLight;public UISprite SpriteProgress;
/// <summary>
/// 默认速度
/// </summary>
public float SlowSpeed=1;
/// <summary>
/// 下载速度
/// </summary>
public float FastSpeed=10;public bool IsStart;public OnFinish onFinish;
/// <summary>
/// 速度乘数
/// </summary>
private float SpeedMulti=0.001f;
/// <summary>
/// 现在的速度
/// </summary>
public float NowSpeed=1;public string Tilte="正在检查版本更新......";public string UpTilte="正在更新，请耐心等待......";public string UpOverTilte="更新完成，正在安装......";public string NoUpTilte="无版本更新，启动游戏......";public string SuffixP="%";
/// <summary>
/// 进度条宽度
/// </summary>
public float ProgressWidth=640;public float LightSpan=0.3f;UITweener mTweens;public bool AutoClose=true;public delegate void OnFinish(UIProgress progress);
/// <summary>
/// 设置进度,0-1
/// </summary>
public float SetProgress{get{return Progress;}set{LabTilte.text=UpTilte;if((value!=Progress&&nowProgress<Progress)||value>=1){NowSpeed=FastSpeed;if(value>=1){NowSpeed=FastSpeed*4;}}Progress=value;}}
/// <summary>
/// 没有可更新版本
/// </summary>
public void SetNoUp(){LabTilte.text=NoUpTilte;}public void Open(){LabTilte.text=Tilte;ShowProgress(true);}public void Close(){ShowProgress(false);}public UITweener MTweens{get{if(mTweens==null){mTweens=gameObject.GetComponent<UITweener>();}return mTweens;}}void ShowProgress(bool isShow){if(isShow){MTweens.ResetToBeginning();MTweens.PlayForward();}else{MTweens.Stop();MTweens.delay=2;EventDelegate.Add(MTweens.onFinished,delegate{SetProgress=0;nowProgress=0;NowSpeed=SlowSpeed;},true);MTweens.PlayReverse();}}
#region 系统接

protected override void Awake (){base.Awake ();}void Update(){
// Example: at FastSpeed 10 each frame adds 0.01, so a full bar takes about 100 frames, while
// SlowSpeed 1 takes about 1000. The fill counts down as 1 minus progress. The light sprite arcs
// from y -2 up to 6 at the midpoint and back down, and fades in and out over the first and last
// LightSpan.
if(IsStart&&nowProgress<SetProgress){nowProgress+=NowSpeed*SpeedMulti;LabProgress.text=Mathf.Clamp((int)(nowProgress*100),0,100).ToString()+SuffixP;if(nowProgress>=1){nowProgress=1;LabTilte.text=UpOverTilte;IsStart=false;if(onFinish!=null)onFinish(this);if(AutoClose){Close();}}SpriteProgress.fillAmount=1-nowProgress;
//浮点数的部分表现百分比，整数部分表示帧数，对于进度条，就是取得浮点数表示的百分比，再乘以进度条的长度
position=SpriteLight.transform.localPosition;position.x=ProgressWidth*nowProgress;if(nowProgress<0.5){position.y=Mathf.Lerp(-2,6,nowProgress*2);}else{position.y=Mathf.Lerp(-2,6,(1-nowProgress)*2);}SpriteLight.transform.localPosition=position;
//光效
if(nowProgress<LightSpan){SpriteLight.alpha=nowProgress/LightSpan;}else if(nowProgress>1-LightSpan){SpriteLight.alpha=(1-nowProgress)/LightSpan;}else{SpriteLight.alpha=1;}}else if(nowProgress>=SetProgress){NowSpeed=SlowSpeed;}}Vector3 position;
#endregion
}
