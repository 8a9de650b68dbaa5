/*
 * A lazily created singleton that maps panel names to UIBase instances. UIBase adds an entry on
 * enable and removes it on disable, so an entry means the panel is enabled. Each change flags the
 * current scene's needCheckMask.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBaseMgr {
	private static UIBaseMgr _instance = null;
	
	private Dictionary<string, UIBase> _uilist = new Dictionary<string, UIBase>();
	
	public static UIBaseMgr GetInstance()
	{
		if (_instance == null)
			_instance = new UIBaseMgr();
		return _instance;
	}

    public void AddUI(string uiname, UIBase ui)
    {
        // Assigning through the indexer replaces an existing entry with the same name instead of
        // throwing.
        _uilist[uiname] = ui;
        MonoMainScene nowScene = MonoMainScene.GetNowScene();
        if (nowScene != null)
        {
            nowScene.needCheckMask = true;
        }
    }

    public void DelUI(string uiname)
    {
        // Removing a name that is not present leaves the scene flag alone.
        if (_uilist.ContainsKey(uiname))
        {
            _uilist.Remove(uiname);
            MonoMainScene nowScene = MonoMainScene.GetNowScene();
            if (nowScene != null)
            {
                nowScene.needCheckMask = true;
            }
        }
    }
	
	public void SendUIEvent(string uiname, string evename, object data = null)
	{
		// Events sent to a panel that is not registered are dropped without error.
		if (_uilist.ContainsKey(uiname))
			_uilist[uiname].RecvUIEvent(evename, data);
	}

    public bool UIIsOpen(string uiname)
    {
        return _uilist.ContainsKey(uiname);
    }

    public UIBase GetUI(string uiname)
    {
        if (_uilist.ContainsKey(uiname))
        {
            return _uilist[uiname];
        }
        return null;
    }
}
