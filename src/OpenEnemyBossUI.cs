/*
 * Boss tab. It shows the boss info panel when a boss is known; otherwise it shows an empty state
 * whose select button appears only for jobs allowed to open bosses. Selecting opens the boss list
 * and hides the whole tab control once the list has loaded.
 */
using UnityEngine;

public class OpenEnemyBossUI : UIBaseTab
{
    public SelectBossListUI selectBossUI;
    public UILabel openCount;
    public GameObject noOpenShow;
    public OpenBossInfoCog openInfo;
    public GameObject selectBossClick;

    GuildBossItem _boss;
    GuildOpenBossItem _openBoss;

    public GuildOpenBossItem openBoss
    {
        get { return _openBoss; }
        // Set from outside; the tab reads it the next time it is enabled.
        set { _openBoss = value; }
    }
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(selectBossClick).onClick = OnSelectBoss;
    }

    public void OnSelectBoss(GameObject obj)
    {
        selectBossUI.TryOpen(new object[1], (ui) => { ui.SetShow(true); TabControl.SetShow(false); });
    }

    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        Refresh();
    }

    private void Refresh()
    {
        if (openBoss != null || _boss!=null)
        {
            noOpenShow.SetActive(false);
            openInfo.gameObject.SetActive(true);
            openInfo.SetInfo(_boss, openBoss);
        }
        else
        {
            noOpenShow.SetActive(true);
            openInfo.gameObject.SetActive(false);
            selectBossClick.SetActive(MemberRuleHelper.CanDo(Global.GetInstance().userGuild.guildJob, Rule_Key.OpenBoss));
        }
    }
}
