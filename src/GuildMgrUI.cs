/*
 * Management tab bar. Before the default tab opens, each tab is shown or hidden according to the
 * member's guild job.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMgrUI : UITabControl
{
    public UIGrid tabGrid;

    protected override void OnEnable()
    {
        base.OnEnable();
        CheckRule();
        base.ShowDefTab();
        tabGrid.repositionNow = true;
    }

    /// <summary>
    /// Indexed in step with TabList: the tab at position i is gated by entry i, so TabList must
    /// have no more than six tabs.
    /// </summary>
    static List<Rule_Key> TAB_RULE = new List<Rule_Key>()
    {
     Rule_Key.EditSignature
    ,Rule_Key.EditNotice
    ,Rule_Key.SendMails
    ,Rule_Key.StarLvUp
    ,Rule_Key.DismessGuild
    ,Rule_Key.None
    };


    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs[0] must hold a boxed int naming the tab to show first.
        DefTabShow = (int)objs[0];
        base.OnTryOpen(objs, callback);
    }
    private void CheckRule()
    {
        for (int i = 0; i < TabList.Count; i++)
        {
            TabList[i].gameObject.SetActive(MemberRuleHelper.CanDo(Global.GetInstance().userGuild.guildJob, TAB_RULE[i]));
        }
    }

}
