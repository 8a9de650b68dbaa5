/*
 * Tab switcher over TabList. Awake links each tab back to this control and can show the default
 * tab. Enabling a tab can first run its TryOpen. Only if that succeeds is the tab enabled, every
 * other tab disabled, nowTabIdx updated, and the one-shot ShowDefTab callback invoked and cleared.
 */
using UnityEngine;using System.Collections.Generic;using System;/// <summary>
/// 标签页控制器
/// </summary>
public class UITabControl : UIBase {
	/// <summary>
	/// 默认TAB名字的索引
	/// </summary>
	public int	DefTabShow;
	
	public bool autoAwakeDef;
	public bool needTryOpen;
	OnBack _onShowDefBack;
	
	public List<UIBaseTab> TabList=new List<UIBaseTab>();
	public int nowTabIdx;
	#region 常用方法
	
	protected override void Awake (){
		base.Awake();
		foreach(var item in TabList)
		{
			if(item!=null)
				item.TabControl=this;
		}
		if(autoAwakeDef){
			ShowDefTab();
		}
	}
	public virtual void ShowDefTab (){
		ShowDefTab (null);
	}
    public virtual void ShowDefTab(OnBack showdefback)
    {
        if (TabList.Count == 0)
        {
            return;
        }
        _onShowDefBack = showdefback;
        // The fallback to index 0 is written back into DefTabShow.
        if (DefTabShow >= TabList.Count)
        {
            DefTabShow = 0;
        }
        // A missing or inactive default falls back to the first active tab. If no tab is active,
        // nothing opens and the callback stays pending.
        if (TabList[DefTabShow] == null || !TabList[DefTabShow].activeSelf)
        {
            for (int i = 0; i < TabList.Count; i++)
            {
                if (TabList[i] != null && TabList[i].activeSelf)
                {
                    OnTabEnableByIdx(i);
                    break;
                }
            }
        }
        else
        {
            OnTabEnableByIdx(DefTabShow);
        }
    }
	
	public int GetTabIdx(UIBaseTab tab)
	{
		for(int i=0;i<TabList.Count;i++){
			if(TabList[i]==tab){
				
				return i;
			}
		}
		return -1;
	}
	public virtual void OnTabEnable(UIBaseTab tab)
	{
		CheckTryOpen(tab,delegate(bool openok) {
			if(openok){
				UIBaseTab t;
				for(int i=0;i<TabList.Count;i++){
					t=TabList[i];
					if(t==null)
						continue;
					if(t==tab)
					{
						t.Enabled=true;
						nowTabIdx=i;
					}else
					{
						t.Enabled=false;
					}
				}
				if(_onShowDefBack!=null){
					_onShowDefBack();
					_onShowDefBack=null;
				}
			}
		});
	}
	void CheckTryOpen(UIBaseTab tab,OnFinish onFinish)
	{
		// TryOpen receives a one-element array holding null. A null UI result counts as failure,
		// so the tab is not switched.
		if(needTryOpen)
			tab.TryOpen(new object[1],delegate(UIBase ui) {
				onFinish(ui!=null);
			});
		else onFinish(true);
	}
    public virtual void OnTabEnableByIdx(int idx)
    {
        if (TabList.Count == 0)
        {
            return;
        }
        if (idx >= TabList.Count)
        {
            return;
        }
        OnTabEnable(TabList[idx]);
    }
	#endregion
}
