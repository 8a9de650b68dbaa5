/*
 * Tab container around the rent panel. A non-null first open argument picks the starting tab,
 * otherwise tab 0, and the open completes once that tab has shown. When disabled in the tower
 * window with autoOpenMsg set, it brings back the pre-fight message.
 */
using UnityEngine;

public class UIRentHireMain : UITabControl
{
    public UIRentHire rentHireUI;
    public UIBabelInfo uiBabelInfo;
    protected override void OnDisable()
    {
        base.OnDisable();
        if (uiBabelInfo.autoOpenMsg && Global.GetInstance()._gamewindowstate == GameWindowState.Babel)
        {
            uiBabelInfo.ReadyFight(null);
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        DefTabShow = 0;
        if (objs != null && objs[0] != null)
        {
            // objs[0] must be an int here; ReadyFight's hire path passes 1.
            DefTabShow = (int)objs[0];
        }
        ShowDefTab(() => 
        {
            base.OnTryOpen(objs, callback);
        });
    }
}
