/*
 * Base class for UI panels. It registers the panel under uiname in UIBaseMgr on enable and removes
 * it on disable, where it also runs OnCloseUI; hideMainBtn hides the main menu buttons while the
 * panel is enabled. All TryOpen overloads lead to one method that blocks re-entry, can show the
 * UIAlter loading notice, and calls OnTryOpen. Subclasses override OnTryOpen to prepare before
 * calling back. Show and ShowNR hand off to TweenBehavior when one is set.
 */
using UnityEngine;

/// <summary>
/// UI Panel 的基类
/// </summary>
public class UIBase : MonoBehaviour
{
    public string uiname;
    public bool IsShow = false;
    public OnBack OnCloseUI;
    private UITweenBehavior uiTweenBehavior;
    /// <summary>
    /// 是否隐藏主菜单
    /// </summary>
    public bool hideMainBtn;

    public bool activeSelf
    {
        get
        {
            if (gameObject != null)
            {
                return gameObject.activeSelf;
            }
            return false;
        }
    }

    public UITweenBehavior TweenBehavior {
        get { return uiTweenBehavior; }
        set { uiTweenBehavior = value; }
    }

	protected virtual void Awake(){
		if (string.IsNullOrEmpty (uiname)) {
			// The default key is the class name, so two live instances of one class share a single
			// registry entry.
			uiname=GetType().Name;
		}
	}

    protected virtual void OnEnable()
    {
        if (hideMainBtn)
        {
            GameMainBaseUI gmbui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
            if (gmbui != null)
            {
                gmbui.SetShowMainBtn(false);
            }
        }
        UIBaseMgr.GetInstance().AddUI(uiname, this);
    }
    protected virtual void OnDestroy()
    {

    }

    protected virtual void OnDisable()
    {
        UIBaseMgr.GetInstance().DelUI(uiname);
        if (OnCloseUI != null)
        {
            OnCloseUI();
        }
        if (hideMainBtn)
        {
            GameMainBaseUI gmbui = UIBaseMgr.GetInstance().GetUI("GameMainBaseUI") as GameMainBaseUI;
            if (gmbui != null)
            {
                gmbui.SetShowMainBtn(true);
            }
        }
    }
    
    public virtual void RecvUIEvent(string evename, object data)
    {
    	
    }
	
	private bool _needOpenMask = false;
	protected virtual void OnTryOpen(object[] objs, opencallback callback)
	{
		// Without the mask nothing opened UIAlter, so it is not closed here.
		if (! _needOpenMask)
		{
			callback(this);
			return;
		}
		UIAlter.Close ();
		callback(this);
	}

	protected virtual void OnOpenFail(object[] objs, opencallback callback)
	{
		// The callback is not called, so the panel does not open.
		UIAlter.Close ();
	}
	
	private bool _trying;
	public delegate void opencallback(UIBase ui);
	public void TryOpen(object obj, opencallback callback){
		TryOpen(new object[]{obj}, callback, null, true);
	}

	public void TryOpen(object[] objs, opencallback callback){
		TryOpen(objs, callback, null, true);
	}

	public void TryOpen(object obj, opencallback callback, bool needOpenMask){
		TryOpen(new object[]{obj}, callback, null, needOpenMask);
	}
	
	public void TryOpen(object[] objs, opencallback callback, bool needOpenMask){
		TryOpen(objs, callback, null, needOpenMask);
	}

	public void TryOpen(object obj, opencallback callback, OnBack closeback){
		TryOpen(new object[]{obj}, callback, closeback, true);
	}
	
	public void TryOpen(object[] objs, opencallback callback, OnBack closeback){
		TryOpen(objs, callback, closeback, true);
	}
	
	public void TryOpen(object obj, opencallback callback, OnBack closeback, bool needOpenMask){
		TryOpen(new object[]{obj}, callback, closeback, needOpenMask);
	}
	
	public void TryOpen(object[] objs, opencallback callback, OnBack closeback, bool needOpenMask)
	{
		// _trying is cleared only when the MonoMainScene.mainCallBack entry queued below runs, so
		// calls made before then are dropped.
		if (_trying)
			return;
		_trying = true;
		_needOpenMask = needOpenMask;
		// closeback replaces any earlier OnCloseUI, even when it is null.
		OnCloseUI = closeback;
		if (_needOpenMask)
			UIAlter.Open ();
		OnTryOpen (objs, callback);
		MonoMainScene.mainCallBack.Add (new MainCallEvent (null, obj => {_trying = false;}));
	}
	
	/// <summary>
	/// 非tween形式的显示
	/// </summary>
	/// <param name="bshow">If set to <c>true</c> bshow.</param>
	public virtual void SetShow(bool bshow)
	{
		MonoMainScene.AddSetActive (gameObject, bshow);
	}

    /// <summary>
    /// 方法tween,onBack并不会重置
    /// </summary>
    /// <param name="onBack"></param>
    public virtual void ShowNR(bool isShow, OnBack onBack)
    {
        if (TweenBehavior != null)
        {
            TweenBehavior.Show(isShow, onBack);
        }
    }
	
	/// <summary>
	/// 带tween的显示
	/// </summary>
	/// <param name="onBack">On back.</param>
	public virtual void Show(bool isShow = true, OnBack onBack = null)
	{
        if (TweenBehavior != null)
        {
            TweenBehavior.Show(isShow, true, onBack);
        }
	}
}
