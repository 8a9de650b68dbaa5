/*
 * Hosts the bag window with card, equipment and "other" tabs, and keeps one tab's panel shown at a
 * time. Opening always resets to tab 0, and switching tabs goes through OnTabEnable. Both routes
 * call RefreshDlg, which asks the chosen sub-panel to open. Only inside that panel's open callback
 * are the other two panels hidden and the base tab control told which tab is enabled. While the
 * window is active it listens to the new-state event, so the chest badge follows NewStateMgr.
 */
using UnityEngine;

public class BagMainUI : UITabControl
{
    public UIBagCard uiBagCard;
    public UIBagEquip uiBagEquip;
    public UIBagOther uiBagOther;
    public GameObject closeBtn;
    public GameObject newStateShow;
    /// <summary>
    /// The tab last selected. It is handed to base.OnTabEnable only after its panel has finished
    /// opening.
    /// </summary>
    private UIBaseTab nowTab;

    protected override void OnEnable()
    {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开仓库界面");
        // This subscription is paired with the removal in OnDisable, so OnRefreshState stops
        // running once the window closes.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
    }

    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭仓库界面");
        base.OnDisable();
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
        // Asks NewStateMgr to refresh only after this window has stopped listening.
        NewStateMgr.GetInstance().ForceRefresh();
    }

    private void OnRefreshState(object obj)
    {
        // The badge is shown only while a HasChest new state exists.
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.HasChest));
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // Every open starts on the first tab, whatever tab was viewed last. The callback is passed
        // on so that the base open completes only after the card panel is ready.
        nowTabIdx = 0;
        nowTab = TabList[0];
        RefreshDlg(callback);
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        // GetTabIdx gives the index that the switch in RefreshDlg uses. The callback is null
        // because the window is already open.
        nowTabIdx = GetTabIdx(tab);
        nowTab = tab;
        RefreshDlg(null);
    }

    private void RefreshDlg(UIBase.opencallback callback)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.HasChest));
        // Index 0 is the card panel, 1 is equipment and 2 is other. Any other index opens nothing,
        // and base.OnTabEnable is then never called.
        switch (nowTabIdx)
        {
            case 0:
                uiBagCard.TryOpen(new object[1], ui =>
                {
                    ui.SetShow(true);
                    if (callback != null)
                    {
                        // The base open runs only on the initial open path, where a callback was
                        // supplied. Tab switches pass null, so the window is not opened again.
                        base.OnTryOpen(null, callback);
                    }
                    // The sibling panels are hidden inside the callback, after the target panel
                    // has opened.
                    MonoMainScene.AddSetActive(uiBagEquip.gameObject, false, null);
                    MonoMainScene.AddSetActive(uiBagOther.gameObject, false, null);
                    base.OnTabEnable(nowTab);
                });
                break;
            case 1:
                uiBagEquip.TryOpen(new object[1], ui =>
                {
                    ui.SetShow(true);
                    if (callback != null)
                    {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(uiBagCard.gameObject, false, null);
                    MonoMainScene.AddSetActive(uiBagOther.gameObject, false, null);
                    base.OnTabEnable(nowTab);
                });
                break;
            case 2:
                uiBagOther.TryOpen(new object[1], ui =>
                {
                    // Only the "other" tab sends a guide message when it opens.
                    GuideMgr.GetInstance().SendGuideMsg("打开其他列表");
                    ui.SetShow(true);
                    if (callback != null)
                    {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(uiBagCard.gameObject, false, null);
                    MonoMainScene.AddSetActive(uiBagEquip.gameObject, false, null);
                    base.OnTabEnable(nowTab);
                });
                break;
        }
    }

    /// <summary>
    /// Reports whether the window's own GameObject is active.
    /// </summary>
    public bool isOpen
    {
        get
        {
            return activeSelf;
        }
    }
}
