/*
 * Sends main-menu button clicks to the inn screen first, and falls back to the default handling
 * when the inn does not claim them.
 */
using UnityEngine;

public class InnMainBtnCog : MainBtnCog
{
    public InnMainUI innUI;

    public GameObject btnBack;

    public override void OnClickBtn(MainBtnType type)
    {
        if (!this.innUI.OnOpenUI(type))
        {
            base.OnClickBtn(type);
        }
    }
}
