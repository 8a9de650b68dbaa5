/*
 * Container screen that decides from its first argument which team panel to open, and hides all
 * sub-dialogs when it is disabled. A RoleCard argument opens the card info panel for the player's
 * team, any other non-null argument opens the other-team panel, and null opens the card info panel
 * with a null card. In each case the container's own base open runs only after the chosen panel
 * has opened and been shown.
 */
using UnityEngine;

public class TeamMainUI : UIBase
{
    public TeamSelectCardUI teamSelectDlg;
    public TeamSelectEquipUI teamSelectEquipDlg;
    public TeamCardInfoUI teamCardInfoDlg;
    public OtherTeamUI otherTeamDlg;
    private bool _isMeTeam;

    public TeamMainUI()
        : base()
    { }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // The card is cleared first, so the next open of the info panel without a card starts from
        // the main card.
        teamCardInfoDlg.Clear();
        teamSelectDlg.SetShow(false);
        teamCardInfoDlg.SetShow(false);
        otherTeamDlg.SetShow(false);
        teamSelectEquipDlg.SetShow(false);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (objs[0] != null)
        {

            // Any non-null argument that is not a RoleCard is treated as another team's data.
            _isMeTeam = objs[0] is RoleCard;
            if (_isMeTeam)
            {
                teamCardInfoDlg.TryOpen(objs,
                (UIBase ui) =>
                {
                    ui.SetShow(true);
                    base.OnTryOpen(objs, callback);
                }, false);
            }
            else
            {
                otherTeamDlg.TryOpen(objs,
                (UIBase ui) =>
                {
                    ui.SetShow(true);
                    base.OnTryOpen(objs, callback);
                }, false);
            }
        }
        else
        {
            // Only a null card is forwarded, not the rest of objs.
            teamCardInfoDlg.TryOpen(new object[] { null },
            (UIBase ui) =>
            {
                ui.SetShow(true);
                base.OnTryOpen(objs, callback);
            }, false);
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }

    public bool isOpen
    {
        // True while this panel's game object is active.
        get { return activeSelf; }
    }
}
