/*
 * Handles the task screen's main buttons: Home returns the window state to the main game, and Map
 * and Team toggle their panels.
 */
using UnityEngine;

public class TaskMainBtnCog : MainBtnCog
{
    public TaskInfoUI taskUI;
    public GameObject backBtn;

    public override void OnClickBtn(MainBtnType type)
    {
        switch (type)
        {
            case MainBtnType.Home:
			    // DateTime ticks are 100-nanosecond units, so taskCloseLockTime is compared in
			    // ticks since NewNpcTalkUI last closed; Home does nothing when the state is
			    // already GameMain.
			    if (	System.DateTime.Now.Ticks - Global.GetInstance().lastCloseTaskTime.Ticks > Global.GetInstance().gameConfigData.taskCloseLockTime &&
			        Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
			    {
			        GuideMgr.GetInstance().SendGuideMsg("点击剧情副本返回按钮");
			        Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
			    }
                break;
            case MainBtnType.Map:
                // Map and Team each flip their panel by asking UIBaseMgr whether it is currently
                // open.
                if (UIBaseMgr.GetInstance().UIIsOpen("WorldMapUI"))
                {
                    mainscene.SetWorldMapUIShow(false);
                }
                else
                {
                    mainscene.SetWorldMapUIShow(true);
                }
                break;
            case MainBtnType.Team:
                if (UIBaseMgr.GetInstance().UIIsOpen("TeamMainUI"))
                {
                    mainscene.SetTeamDlgShow(false);
                }
                else
                {
                    mainscene.SetTeamDlgShow(true);
                }
                break;
        }
    }

}
