/*
 * Hosts the tower team screens. A null first argument opens the team view and anything else opens
 * the select-fight view, and the container finishes opening only after that child is ready.
 * SetShow uses the same choice to show one child and hides the equip view. When disabled in the
 * tower window with autoOpenMsg set, it brings back the info panel's pre-fight message.
 */
using UnityEngine;

public class UIBabelFightMainUI : UIBase
{
    public UIBabelInfo uiBabelInfo;
    public BabelTeamUI babelTeamUI;
    public BabelSelectFightUI babelSelectFightUI;
    public TeamSelectEquipUI babelSelectEquipUI;
    private bool openTeam = false;
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (objs[0] == null)
        {
            openTeam = true;
            babelTeamUI.TryOpen(objs, (vui) =>
            {
                base.OnTryOpen(objs, callback);
            }, false);
        }
        else
        {
            openTeam = false;
            babelSelectFightUI.TryOpen(objs, (vui) =>
            {
                base.OnTryOpen(objs, callback);
            }, false);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (uiBabelInfo.autoOpenMsg && Global.GetInstance()._gamewindowstate == GameWindowState.Babel)
        {
            uiBabelInfo.ReadyFight(null);
        }
    }

    public override void SetShow(bool bshow)
    {
        if (bshow)
        {
            // openTeam is set in OnTryOpen, so this branch depends on that having run first.
            babelTeamUI.SetShow(openTeam);
            babelSelectFightUI.SetShow(!openTeam);
            babelSelectEquipUI.SetShow(false);
        }
        base.SetShow(bshow);
    }
}
