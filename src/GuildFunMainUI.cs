/*
 * Switches between the boss selection list (tab index 0) and the guild skill list (any other tab),
 * and shows the default tab on enable. The base class activates a tab only after that panel's
 * TryOpen reports a non-null UI.
 */
using UnityEngine;

public class GuildFunMainUI : UITabControl
{
    public GuildSkillUI guildSkillUI;

    public SelectBossListUI selectBossListUI;


    protected override void OnEnable()
    {
        base.OnEnable();
        ShowDefTab();
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        int idx = GetTabIdx(tab);

        if (idx == 0)
        {
            selectBossListUI.TryOpen(new object[1], (ui) =>
            {
                if (ui != null)
                    base.OnTabEnable(tab);
            });
        }
        else
        {
            guildSkillUI.TryOpen(new object[1], (ui) =>
            {
                if (ui != null)
                    base.OnTabEnable(tab);
            });
        }

    }
}
