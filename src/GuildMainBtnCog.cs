/*
 * Handles the guild main screen's buttons and the guild experience bar. Home and GuildWar change
 * the global window state only when it differs. Member, GuildMgr and GuildRank each toggle their
 * panel: they close it if UIBaseMgr reports it open and open it otherwise.
 */
using UnityEngine;

public class GuildMainBtnCog : MainBtnCog
{
    public GameObject guildMgrBtn;

    public UIGrid uiGrid;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    public override void Refresh()
    {
        if (expBar != null)
        {
            // The bar's width scales a full 544 units by the guild's exp rate, truncated to an
            // int. For example, a rate of 0.5 gives 272 and a rate of 0.333 gives 181.
            expBar.width = (int)(Global.GetInstance().userGuild.GetExpRate() * 544);
            expEffectAnchor.RunOnce();
        }

        // Flags the grid to lay out its buttons again on its next update.
        uiGrid.repositionNow = true;
    }

    public override void OnClickBtn(MainBtnType type)
    {
        switch (type)
        {
            case MainBtnType.Home:

                if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;

                break;

            case MainBtnType.Member:
                if (UIBaseMgr.GetInstance().UIIsOpen("MemberMainUI"))
                   mainscene.SetMemberUIShow(false);
               else
                   mainscene.SetMemberUIShow(true);

                break;

            case MainBtnType.GuildMgr:
                if (UIBaseMgr.GetInstance().UIIsOpen("GuildFunMainUI"))
                    mainscene.SetGuildFunUIShow(false);
                else
                    mainscene.SetGuildFunUIShow(true);

                break;

            case MainBtnType.GuildRank:
                if (UIBaseMgr.GetInstance().UIIsOpen("UIGuildList"))
                    mainscene.SetGuildRankUIShow(false);
                else
                    mainscene.SetGuildRankUIShow(true);

                break;

            case MainBtnType.GuildWar:
                if (Global.GetInstance().gamewindowstate != GameWindowState.GuildWar)
                    Global.GetInstance().gamewindowstate = GameWindowState.GuildWar;

                break;
        }
    }
}
