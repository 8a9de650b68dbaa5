/*
 * Shows one scene-wide notice panel (loading, load failed, or a message with an arrow) through
 * static methods that all act on the instance stored in Awake. The Open overloads set the title,
 * message, icons and mask click handler. ShowAlter then plays the tweens in BeginTweenGroup to
 * show the panel or EndTweenGroup to hide it. A loading notice opened at alpha 0 only becomes
 * visible after DelayShow, and canClose, isLoadOpen, gTimer and cGTimer decide when a Close may
 * take effect. DelGTimer cancels any pending timer before each new open or close, and the static
 * callbacks onClick and onFinsh each run once and are then cleared.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 信息提示
/// </summary>
public class UIAlter : MonoBehaviour {
	public enum AlterType{
		/// <summary>
		/// 加载提示
		/// </summary>
		Loading,
		/// <summary>
		/// 加载失败
		/// </summary>
		LoadFail,
		/// <summary>
		/// 图标
		/// </summary>
		Custom
	}
	public enum AlterICO{
		/// <summary>
		/// 加载提示
		/// </summary>
		Loading,
		/// <summary>
		/// 向下点击提示
		/// </summary>
		Arrow,
	}
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; every static open, close and hide call works on this
	/// one instance.
	/// </summary>
	public static UIAlter nowAlter;
	public  UIWidget nowTips;
	private UITweener[] mTweens;
	public string DefaultTitle;
	public string LoadMessage;
	public string LoadFailMessage;
	/// <summary>
	/// 标题组件
	/// </summary>
	public UILabel LabTitle;
	
	/// <summary>
	/// 消息组件
	/// </summary>
	public UILabel LabMessage;
	
	/// <summary>
	/// 遮罩
	/// </summary>
	public GameObject Mask;
	
	/// <summary>
	/// 加载图片
	/// </summary>
	public UISprite ICOLoading;
	
	/// <summary>
	/// 箭头图片
	/// </summary>
	public GameObject ICOArrow;
    public UISprite ICOCaveat;
	
	/// <summary>
	/// 提示框类型
	/// </summary>
	public AlterType Type;
	
	/// <summary>
	/// 图标类型
	/// </summary>
	public AlterICO ICOType;
	
	/// <summary>
	/// 开始动画组
	/// </summary>
	public int BeginTweenGroup;
	
	/// <summary>
	/// 结束动画组
	/// </summary>
	public int EndTweenGroup = 1;
	/// <summary>
	/// 关闭回调
	/// </summary>
	public static OnBack onFinsh;

	/// <summary>
	/// 点击回调
	/// </summary>
	public static OnBack onClick;
	//fail消息位置
	private Vector3 defPosition = new Vector3 (-9, -4);
	private Vector3 failPosition = new Vector3 (-80, -4);
	
	/// <summary>
	/// 延迟show
	/// </summary>
	public static int DelayShow=1000;
	/// <summary>
	/// 延迟关闭
	/// </summary>
	public static int DelayClose=800;

    /// <summary>
    /// 强制关闭时间
    /// </summary>
	public static int ForceClose=9000;
    public static bool IsShow = false;
	/// <summary>
	/// False only during the DelayClose window after a delayed loading notice becomes visible; a
	/// normal Close arriving then just sets it true, and the window's timer closes the panel.
	/// </summary>
	private static bool canClose=true;
	/// <summary>
	/// Set by Open() and cleared by OpenFail, the titled Open, Close and OnDestroy, so repeated
	/// Open() calls do not restart a loading notice that is already up.
	/// </summary>
	private static bool isLoadOpen=false;
	public static bool IsAawys=false;
	/// <summary>
	/// gTimer holds the show-delay, close-window or arrow auto-close timer and cGTimer the
	/// forced-close timer; DelGTimer cancels both.
	/// </summary>
	private static GTimer gTimer=null;
	private static GTimer cGTimer=null;
	private static bool isNow=false;
	/// <summary>
	/// Caches the tweeners on this object on first read, so tweeners added later are not included.
	/// </summary>
	public UITweener[] MTweens {
		get{ 
			if (mTweens == null){
				mTweens = gameObject.GetComponents<UITweener>();
			}
			return mTweens;
		}
		
	}
	
	/// <summary>
	/// Tweens started by the last ShowAlter; they are stopped before the next one so show and hide
	/// animations never run together.
	/// </summary>
	private static List<UITweener> groupTweens=new List<UITweener>();
	
	public static void Close() {
        if (!IsShow && gTimer==null)
        {
            return;
        }
		Close(false);
	}

	/// <summary>
	/// 关闭
	/// </summary>
	/// <param name="onBack">On back.</param>
	public static void Close(OnBack onBack){
		// Kept statically and run when the first hiding tween of the end group finishes.
		onFinsh=onBack;
		Close(false);
	}
	
	/// <summary>
	/// 关闭
	/// </summary>
	/// <param name="isNow">If set to <c>true</c> is now.</param>
	public static void Close(bool isNow) {
		try{
			// Example: Open() at time 0 makes the panel visible at 1000 with canClose false; a
			// Close() at 1200 only sets canClose, and the DelayClose timer closes it at 1800, so a
			// notice that appeared stays at least DelayClose. Passing true skips this deferral.
			if(!isNow && !canClose && isLoadOpen && gTimer!=null){
				canClose=true;
				return;
			}
			if (nowAlter!=null){
				isLoadOpen=false;
				DelGTimer();
				ShowAlter(false);
			}
		}catch{
		}
	}
	
	/// <summary>
	/// 隐藏提示框但不关闭
	/// </summary>
	public static void HideNoClose(){
		// Only the fade changes; IsShow is left as it was and no tween plays, so a later Close
		// still runs the hide group.
		nowAlter.nowTips.alpha = 0;
		DelGTimer();
	}
	
	/// <summary>
	/// 加载提示框
	/// </summary>
	public static void Open(){
		// The guard lets many callers request loading without restarting timers or tweens of a
		// notice already open.
		if(!isLoadOpen){
			isNow=false;
			isLoadOpen=true;
			Open(AlterType.Loading);
		}
	}
	
	/// <summary>
	/// 加载提示框
	/// </summary>
	/// <param name="isNow">If set to <c>true</c> is now.</param>
	public static void Open(bool isNow){
		// True makes this loading notice visible at once; isLoadOpen is not set, so a later Open()
		// is not blocked.
		UIAlter.isNow=isNow;
		Open (AlterType.Loading);
	}
	
	/// <summary>
	/// 加载失败提示框
	/// </summary>
	public static void OpenFail(){
		isLoadOpen=false;
		Open (AlterType.LoadFail);
	}
	
	/// <summary>
	/// Open the specified type.
	/// </summary>
	/// <param name="type">Type.</param>
	public static void Open(AlterType type){
		try{
			IsAawys = false;
			if (nowAlter!=null){
				DelGTimer();
				nowAlter.nowTips.alpha = 1;
				UIAlter n = nowAlter;
				n.LabTitle.text = n.DefaultTitle;
				// The layout is reset first so the failure layout never carries over into a
				// loading notice.
				n.SetFailMsg (false);
				if (type == AlterType.Loading) {
					n.LabMessage.text = n.LoadMessage;
					ShowLoad (n, true);
					n.ICOArrow.SetActive (false);
					UIEventListener.Get (n.Mask).onClick = null;
					// The isNow flag is used once; otherwise alpha 0 makes ShowAlter start the
					// delayed-show timers.
					if(isNow){
						isNow=false;
					}else{
						nowAlter.nowTips.alpha = 0;
					}
				} else if (type == AlterType.LoadFail) {
					n.LabMessage.text = n.LoadFailMessage;
					ShowLoad (n, false);
					n.ICOArrow.SetActive (true);
					n.SetFailMsg (true);
					UIEventListener.Get (n.Mask).onClick = n.ArrowClick;
				}
				ShowAlter (true);
			}
		}catch{
		}
	}
	private void SetFailMsg(bool isFail){
		//加载失败消息
		if(ICOCaveat!=null){
			if(isFail){
				ICOCaveat.gameObject.SetActive(true);
				LabMessage.width=280;
				LabMessage.pivot=UIWidget.Pivot.Left;
				LabMessage.transform.localPosition=failPosition;
			}else{
				ICOCaveat.gameObject.SetActive(false);
				LabMessage.width=350;
				LabMessage.pivot=UIWidget.Pivot.Center;
				LabMessage.transform.localPosition=defPosition;
			}
		}
	}
	
	/// <summary>
	/// 加载提示框
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="icoType">Ico type.</param>
	public static void Open(string message,AlterICO icoType){
		// Needs nowAlter to be set, since its default title is read before any null check.
		Open (nowAlter.DefaultTitle, message, icoType);
	}
	
	/// <summary>
	/// 信息提示框
	/// </summary>
	/// <param name="message">Message.</param>
	public static void ShowInfo(string message){
		Open(message,AlterICO.Arrow);
	}
    /// <summary>
    /// 显示获得
    /// </summary>
    /// <param name="item"></param>
    public static void ShowGetItem(BagItem item)
    {
        // The count is added only when above 1: a Count of 3 inserts "3个" before the card name,
        // and a Count of 1 inserts nothing.
        ShowInfo("你获得了" + (item.Count>1?item.Count+"个" : string.Empty) + item.CardData.GetName() + "!");
    }
	/// <summary>
	/// 加载提示框
	/// </summary>
	/// <param name="message">Message.</param>
	/// <param name="icoType">Ico type.</param>
	public static void Open(string tilte,string message,AlterICO icoType){
		isLoadOpen=false;
		try{
			if (nowAlter!=null){
				DelGTimer();
				UIAlter n = nowAlter;
				// Reset so the next hide can attach the onFinsh hook again.
				isbfinsh=false;
				n.LabTitle.text = tilte;
				n.LabMessage.text = message;
				n.SetFailMsg (false);
				if (icoType == AlterICO.Loading) {
					ShowLoad (n, true);
					n.ICOArrow.SetActive (false);
					UIEventListener.Get(n.Mask).onClick=null;
				} else if (icoType == AlterICO.Arrow) {
					ShowLoad (n, false);
					n.ICOArrow.SetActive (true);
					UIEventListener.Get(n.Mask).onClick=n.ArrowClick;
					// Arrow notices close on their own after 3000 timer units, and a pending
					// onClick runs as if the mask had been clicked.
					gTimer=GTimer.AddTimer(nowAlter,3000, obj => {
						if(onClick!=null){
							n.ArrowClick(n.gameObject);
						}
						Close();
					});
				}
				// Full alpha is set before ShowAlter, so this path never starts the delayed-show
				// timers.
				nowAlter.nowTips.alpha = 1;
				ShowAlter (true);
			}
		}catch{
		}
	}
	
	private static void ShowLoad(UIAlter alter,bool isShow){
		if (isShow) {
			alter.ICOLoading.gameObject.SetActive (true);
		}else{
			alter.ICOLoading.gameObject.SetActive (false);
		}
	}
	
	private static bool isbfinsh=false;
	private static void ShowAlter(bool isShow){
		if(groupTweens.Count>0){
			groupTweens.ForEach(tween=>{
				tween.Stop();
			});
			groupTweens.Clear();
		}
		UITweener[] tween=nowAlter.MTweens;
		IsShow = isShow;
		foreach (UITweener t in tween){
			// Showing plays only tweens in BeginTweenGroup and hiding only those in EndTweenGroup;
			// the other tweens are untouched.
			if (t.tweenGroup != (isShow ? nowAlter.BeginTweenGroup : nowAlter.EndTweenGroup))
				continue;
			groupTweens.Add(t);
			t.ResetToForward(true);
			t.Play(true);
			// isbfinsh limits the onFinsh hook to one tween per hide, added as one-shot, so the
			// callback runs once and is then cleared.
			if(!isbfinsh && !isShow && onFinsh!=null){
				isbfinsh=true;
				EventDelegate.Add(t.onFinished, delegate {
					onFinsh();
					isbfinsh=false;
					onFinsh=null;
					groupTweens.Clear();
            	}, true);
			}else if(tween[0] == t){
				EventDelegate.Add(t.onFinished, delegate {
					groupTweens.Clear();
				}, true);
			}
		}
		// With defaults DelayShow 1000 and DelayClose 800: visible at 1000, then at 1800 it closes
		// if a Close came in meanwhile, otherwise a forced close follows ForceClose (9000, or
		// 69000 when IsAawys) later.
		if(nowAlter.nowTips.alpha == 0 && isShow){
			canClose=true;
			gTimer=GTimer.AddTimer(MonoMainScene.mono, DelayShow, arg => {
				if(IsShow){
					nowAlter.nowTips.alpha = 1;
					canClose=false;
					if(gTimer!=null){
						gTimer.DelThis();
					}
					gTimer=GTimer.AddTimer(MonoMainScene.mono, DelayClose, arg1 => {
						DelGTimer();
						if(canClose){
							Close(true);
						}else{
							cGTimer=GTimer.AddTimer(MonoMainScene.mono, IsAawys?ForceClose+60000:ForceClose,arg2 =>{
								Close(true);
							});
						}
					});
				}
			});
		}
    }
    private static void DelGTimer()
    {
        if(gTimer!=null){
            gTimer.DelThis();
            gTimer = null;
        }
        if(cGTimer!=null){
            cGTimer.DelThis();
            cGTimer = null;
        }
    }

    void Awake()
    {
        nowAlter = this;
    }
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Resetting the statics cancels timers aimed at this instance and lets the next instance start
    /// clean.
    /// </summary>
    void OnDestroy(){
        isLoadOpen = false;
        groupTweens.Clear();
        IsShow = false;
        nowAlter = null;
        DelGTimer();
    }
	
	/// <summary>
	/// 向下点击触发
	/// </summary>
	/// <param name="go">Go.</param>
	void ArrowClick(GameObject go){
		// onClick is cleared after one use, so a later click only closes.
		if (onClick != null){
			onClick();
			onClick=null;
		}
		Close();
	}
}
