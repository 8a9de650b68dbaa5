/// <summary>
/// Tab container for three panels sharing one selectUI: tab 0 is lvUpUI, tab 1 is chipUI, tab 2 is
/// equipBreak. OnTryOpen picks the starting tab from objs[0], and OnTabEnable does so on tab
/// clicks. Both go through RefreshDlg, which opens the chosen panel. In that panel's callback it
/// shows it, hides the other two panels and selectUI, and runs the base tab logic.
/// </summary>
public class EquipMainUI : UITabControl {
    public EquipLvUpUI lvUpUI;
    public EquipSelectUI selectUI;
    public UIChip chipUI;
    public UIEquipBreak equipBreak;
    public UIBG uiBG;

    private UIBaseTab nowTab;
    private EquipCard _selectEquip;

    /// <summary>
    /// True while any of the four sub-panels is active.
    /// </summary>
    public bool isOpen {
        get {
            if (lvUpUI.activeSelf || selectUI.activeSelf || chipUI.activeSelf || equipBreak.activeSelf)
                return true;
            return false;
        }
    }

    protected override void Awake() {
        base.Awake();
    }

    protected override void OnDisable() {
        GuideMgr.GetInstance().SendGuideMsg("关闭铁匠铺界面");
        base.OnDisable();
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback) {
        _selectEquip = null;
        nowTabIdx = 0;
        // An int selects that tab index, and an EquipCard opens tab 0 with that card preselected.
        // Any other non-null type leaves nowTabIdx at 0 but does not set nowTab.
        if (objs[0] != null) {
            if (objs[0] is int) {
                nowTabIdx = (int)objs[0];
                nowTab = TabList[nowTabIdx];
            } else if (objs[0] is EquipCard) {
                _selectEquip = objs[0] as EquipCard;
                nowTab = TabList[0];
            }
        } else {
            nowTab = TabList[0];
        }
        RefreshDlg(callback);
    }

    public override void OnTabEnable(UIBaseTab tab) {
        nowTabIdx = GetTabIdx(tab);
        nowTab = tab;
        RefreshDlg(null);
    }

    private void RefreshDlg(opencallback callback) {
        uiBG.gameObject.SetActive(true);
        uiBG.downLeft.SetActive(true);
        switch (nowTabIdx) {
            case 0:
                lvUpUI.TryOpen(new object[]{_selectEquip},(ui) => {
                    // Cleared after use so that later tab switches don't select the card again.
                    _selectEquip = null;
                    ui.SetShow(true);
                    // Only the first open passes a callback; tab switches pass null and skip the
                    // base open.
                    if (callback != null) {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(chipUI.gameObject, false);
                    MonoMainScene.AddSetActive(equipBreak.gameObject, false);
                    base.OnTabEnable(nowTab);
                    selectUI.SetShow(false);
                });
                break;
            case 1:
                chipUI.TryOpen(new object[]{ null},(ui) => {
                    ui.SetShow(true);
                    if (callback != null) {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(lvUpUI.gameObject, false);
                    MonoMainScene.AddSetActive(equipBreak.gameObject, false);
                    base.OnTabEnable(nowTab);
                    selectUI.SetShow(false);
                });
                break;
            case 2:
                equipBreak.TryOpen(new object[]{ null },(ui) => {
                    ui.SetShow(true);
                    if (callback != null) {
                        base.OnTryOpen(null, callback);
                    }
                    MonoMainScene.AddSetActive(lvUpUI.gameObject, false);
                    MonoMainScene.AddSetActive(chipUI.gameObject, false);
                    base.OnTabEnable(nowTab);
                    selectUI.SetShow(false);
                });
                break;
        }
    }

    public override void SetShow(bool bshow) {
        // Hiding is refused while an auto upgrade runs, so the queued stars are not lost.
        if (!bshow && lvUpUI.AutoLvUping)
            return;
        base.SetShow(bshow);
        if (!bshow) {
            lvUpUI.SetShow(false);
            selectUI.SetShow(false);
            chipUI.SetShow(false);
            equipBreak.SetShow(false);
        }
    }
}
