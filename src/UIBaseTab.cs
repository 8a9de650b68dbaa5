/*
 * A tab page driven by a UITabControl. Clicking the tab or DoActiveBtn asks TabControl.OnTabEnable
 * to activate it, and the Enabled setter swaps ActiveShow and UnActiveShow and toggles the
 * TryOpenList panels. OnTabEnable and OnTabDisable fire from the completion callbacks of that
 * swap. Before the tab opens, its TryOpenList panels are tried one after another, and the tab
 * opens only after the last one calls back.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBaseTab : UIBase {
	
	public GameObject ActiveShow;
	public GameObject UnActiveShow;
	public GameObject DoActiveBtn;
	
	private UITabControl _tabControl;
	public UITabControl TabControl
	{
		get { return _tabControl; }
		set { _tabControl = value; }
	}
	/// <summary>
	/// 预打开要求打开的对象
	/// </summary>
	public List<UIBase> TryOpenList=new List<UIBase>();
	/// <summary>
	/// 将打开的关闭
	/// </summary>
	public bool TryOpenSetActive=true;
	protected override void Awake()
	{
		base.Awake();
		if (DoActiveBtn != null)
			UIEventListener.Get(DoActiveBtn).onClick = OnActiveClick;
	}
	
	public delegate void OnChgFun();
	public OnChgFun OnTabEnable;
	public OnChgFun OnTabDisable;
	
	private bool _enabled = false;
	public bool Enabled
	{
		get { return _enabled; }
		set 
		{ 
			// The show or hide steps rerun on every assignment, even when the value is unchanged.
			_enabled = value;
			if (_enabled)
				OnTabEnabled();
			else
				OnTabDisabled();
		}
	}
	
	private void OnActiveClick(GameObject obj)
	{
		// An active tab ignores clicks; TabControl must be set before an inactive tab is clicked.
		if (Enabled)
			return ;
			
		TabControl.OnTabEnable(this);
	}
	
	void OnClick()
	{
		if (Enabled)
			return ;
			
		TabControl.OnTabEnable(this);
	}
	
	/// <summary>
	/// Ons the tab enabled.
	/// </summary>
	protected virtual void OnTabEnabled()
	{
		if (ActiveShow != null)
			MonoMainScene.AddSetActive(ActiveShow, true, OnEnabledFinish);
		if (UnActiveShow != null)
			MonoMainScene.AddSetActive(UnActiveShow, false);
		if (TryOpenSetActive && TryOpenList.Count>0) {
			foreach (UIBase ta in TryOpenList) {
				MonoMainScene.AddSetActive(ta.gameObject,true);
			}
		}
	}
	
	/// <summary>
	/// Ons the tab disabled.
	/// </summary>
	protected virtual void OnTabDisabled()
	{
		if (ActiveShow != null)
			MonoMainScene.AddSetActive(ActiveShow, false);
		// OnTabDisable fires only when UnActiveShow is assigned.
		if (UnActiveShow != null)
			MonoMainScene.AddSetActive(UnActiveShow, true, OnDisabledFinish);
		if (TryOpenSetActive && TryOpenList.Count>0) {
			foreach (UIBase ta in TryOpenList) {
				MonoMainScene.AddSetActive(ta.gameObject,false);
			}
		}
	}
    protected virtual void OnEnabledFinish()
    {
        if (OnTabEnable != null)
        {
            OnTabEnable();
        }
    }
    protected virtual void OnDisabledFinish()
    {
        if (OnTabDisable != null)
        {
            OnTabDisable();
        }
    }

    #region try open
    /// <summary>
    /// 上级界面打开，检测下级
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="callback"></param>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (TryOpenList.Count == 0)
        {
            // With no sub-panels, the tab opens straight away.
            base.OnTryOpen(objs, callback);
            return;
        }
        CheckTryOpen(0, () =>
        {
            base.OnTryOpen(objs, callback);
            return;
        });
    }
    /// <summary>
    /// 递归检测下级，全部返回true才正常打开
    /// </summary>
    /// <param name="idx"></param>
    /// <param name="onBack"></param>
    private void CheckTryOpen(int idx, OnBack onBack)
    {
        // Each sub-panel gets one null argument and shows the loading notice. With three
        // sub-panels, panel 0's callback starts panel 1 and panel 1's starts panel 2. Panel 2's
        // callback, where idx + 1 equals 3, opens this tab, so a sub-panel that never calls back
        // blocks the tab.
        TryOpenList[idx].TryOpen(new object[1], ui =>
        {
            if (idx + 1 == TryOpenList.Count)
            {
                onBack();
            }
            else
            {
                CheckTryOpen(idx + 1, onBack);
            }
        });
    }
    #endregion
}
