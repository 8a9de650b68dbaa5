/*
 * Hosts the arena screen and its three sub-panels: the main panel, the exchange shop list and the
 * ranking. Opening opens the main panel first, and only when that finishes does it run the base
 * open and show the panel. Closing destroys the main panel if it was opened that way, then hides
 * all three. OnOpenUI opens the ranking or the shop for the matching button and returns false in
 * every case, so the caller's default handling still runs.
 */
using UnityEngine;

public class ArenaMainUI : UIBase {
    public UIArenaMain uiArenaMain;
    public UIArenaEquipList uiArenaEquip;
    public UIArenaRank uiArenaRank;

    private bool hasDestroy = false;

    public bool isOpen {
        get {
            if(uiArenaMain.activeSelf)
            {
                return true;
            }
            return false;
        }
    }
    protected override void OnEnable() {
        base.OnEnable();

    }
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback) {
        // The base open and the hasDestroy flag are set only inside the callback, after the main
        // panel has finished opening.
        uiArenaMain.TryOpen(new object[1],
                           (ui) =>{
                               hasDestroy = true;
                               base.OnTryOpen(objs, callback);
                               uiArenaMain.SetShow(true);
                           },
                           false);
    }
    /// <summary>
    /// 外部调用, 打开诛魔商店
    /// </summary>
    public UIArenaEquipList OpenArenaEquip() {
        uiArenaEquip.TryOpen(new object[1], (ui) => {
            ui.SetShow(true);
        });
        return uiArenaEquip;
    }

    public override void SetShow(bool bshow) {
        if (bshow) {
            gameObject.SetActive(bshow);
        }
        else
        {
            // hasDestroy records that OnTryOpen opened the main panel, so it is destroyed once and
            // the flag is cleared.
            if (hasDestroy)
            {
                uiArenaMain.Destroy();
                hasDestroy = false;
            }
            uiArenaMain.SetShow(bshow);
            // The shop list is hidden on close, but showing this screen never shows it; it opens
            // only through OpenArenaEquip.
            uiArenaEquip.SetShow(false);
            uiArenaRank.SetShow(bshow);
        }
    }

    public bool OnOpenUI(MainBtnType type)
    {
        switch (type)
        {
            case MainBtnType.ArenaRank:
                {
                    uiArenaRank.TryOpen(new object[1], (ui) => {
                        ui.SetShow(true);
                    });
                }
                break;            
            case MainBtnType.SNShop:
                {
                    OpenArenaEquip();
                }
                break;
            case MainBtnType.Home:
                {
                    // Clears the static isFR flag on UIArenaMain when the home button is pressed.
                    UIArenaMain.isFR = false;
                }
                break;

            default:
                break;
        }
        return false;
    }
    /// <summary>
    /// 刷新主界面
    /// </summary>
    private void Refresh() {

    }
}
