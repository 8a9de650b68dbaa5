/*
 * Swaps one UI panel for another on click by hiding the close target and showing the open target,
 * either right away, after TryOpen calls back, or after a confirmation when the aptitude-reset
 * panel's active view is showing.
 */
using UnityEngine;

/// <summary>
/// 点击关闭当前打开另一个界面
/// </summary>
public class BackClick : MonoBehaviour
{
    public UIBase closetarght;
    public UIBase opentarght;
    public bool isTryOpen;

    private void OnClick()
    {
        if (isTryOpen && opentarght != null)
        {
            // The close target stays visible until TryOpen calls back with the opened UI.
            opentarght.TryOpen(new object[1], ui =>
            {
                if (closetarght != null)
                    closetarght.SetShow(false);
                ui.SetShow(true);
            });
            return;
        }
        // This special case is picked by the panel's object name, not by its type.
        if (closetarght != null && closetarght.name == "Anchor_ResetAptitude")
        {
            ResetAptitudeMainUI resetAptitudeMainUI = closetarght as ResetAptitudeMainUI;
            if (resetAptitudeMainUI.resetAptitudeUI.ActiveShow.activeSelf)
            {
                // Closing and showing the open target both wait for the player's confirmation.
                resetAptitudeMainUI.resetAptitudeUI.ConfirmMessage(delegate()
                {
                    closetarght.SetShow(false);
                    if (opentarght != null)
                        opentarght.SetShow(true);
                });
                return;
            }
            else
            {
                closetarght.SetShow(false);
            }
        }
        else
        if (closetarght != null)
            closetarght.SetShow(false);
        // Both the plain branch and the reset branch without a confirmation reach this step.
        if (opentarght != null)
            opentarght.SetShow(true);
    }
}
