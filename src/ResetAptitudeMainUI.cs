/*
 * Tab container holding the aptitude reset tab and the card wake tab. On open it shows the wake
 * tab and its selector only when the wake function is unlocked. Every tab switch is routed through
 * ResetAptitudeUI.ConfirmMessage, so an unsaved aptitude roll is prompted for before leaving.
 */
using UnityEngine;

public class ResetAptitudeMainUI : UITabControl
{
    public ResetAptitudeUI resetAptitudeUI;

    public SelectRACardUI selectUI;

    public CardWakeUI cardWakeUI;

    public GameObject resetAptSlt;

    public GameObject wakeTips;

    public bool isOpen
    {
        get
        {
            // True exactly when this GameObject is active.
            if (activeSelf)
            {
                return true;
            }
            return false;
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // On close, forces NewStateMgr to refresh.
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }

    protected override void Awake()
    {
        base.Awake();
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        // The base tab switch runs only after the unsaved-roll prompt is answered, or immediately
        // if there is nothing pending.
        resetAptitudeUI.ConfirmMessage(delegate () { base.OnTabEnable(tab); });
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        wakeTips.SetActive(false);
        //*觉醒功能是否开启

        if (this.cardWakeUI.isFunOpen() == true)
        {
            resetAptSlt.SetActive(true);
            this.cardWakeUI.gameObject.SetActive(true);
            //*检测要tips
            if (RoleCardHelper.HasWake == true)
            {
                wakeTips.SetActive(true);
            }
        }
        else
        {
            resetAptSlt.SetActive(false);
            this.cardWakeUI.gameObject.SetActive(false);
        }
        // Each open starts on the first tab.
        this.nowTabIdx = 0;
        ShowDefTab(delegate() { base.OnTryOpen(objs, callback); });
    }

    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
        // Also hides the card selection list whenever the container's visibility changes.
        selectUI.SetShow(false);
    }

}
