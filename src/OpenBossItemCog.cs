/*
 * One row in the boss selection list. It shows a boss's card, name, active skill and contribution
 * cost, and picks which to show: the open button, the already-open mask or the over mask. Clicking
 * the button hands the boss to SelectBossListUI.OnSelectBoss.
 */
using UnityEngine;

/// <summary>
/// Display states for a row. Each one maps to one combination of the open button and the two masks
/// in SetInfo.
/// </summary>
public enum OpenBossItemState
{
    Normal,
    IsOpen,
    Hide,
    IsOver,
}

public class OpenBossItemCog : UIListItemMove
{
    public SelectBossListUI mainUI;

    public UICardICO bossIco;

    public UILabel bossName;

    public UILabel activeSkill;

    public UILabel needExp;

    public GameObject openClick;

    public GameObject isOpenMask;

    public GameObject isOverMask;

    GuildOpenBossItem _boss;

    protected void Awake()
    {
        UIEventListener.Get(openClick).onClick = OnClickOpen;
    }

    void OnClickOpen(GameObject obj)
    {
        mainUI.OnSelectBoss(_boss);
    }

    public void SetInfo(GuildOpenBossItem boss)
    {
        _boss = boss;
        Refresh();

        // A boss already in the guild's BossInfo shows as open even if CanOpen is false. Otherwise
        // a boss that cannot open shows as over. With no BossInfo, only CanOpen is checked. Hide
        // is not chosen here.
        OpenBossItemState state = OpenBossItemState.Normal;

        if (Global.GetInstance().userGuild.BossInfo != null)
        {
            if (Global.GetInstance().userGuild.BossInfo.HasBoss(boss.ID))
                state = OpenBossItemState.IsOpen;
            else if (!boss.CanOpen)
                state = OpenBossItemState.IsOver;
        }
        else if(!boss.CanOpen)
            state = OpenBossItemState.IsOver;

        switch (state)
        {
            case OpenBossItemState.Normal:
                isOpenMask.SetActive(false);
                openClick.SetActive(true);
                isOverMask.SetActive(false);
                break;

            case OpenBossItemState.IsOpen:
                isOpenMask.SetActive(true);
                openClick.SetActive(false);
                isOverMask.SetActive(false);
                break;

            case OpenBossItemState.Hide:
                isOpenMask.SetActive(false);
                openClick.SetActive(false);
                isOverMask.SetActive(false);
                break;

            case OpenBossItemState.IsOver:
                isOpenMask.SetActive(false);
                openClick.SetActive(false);
                isOverMask.SetActive(true);
                break;
        }
    }

    void Refresh()
    {
        RoleCard card = new RoleCard(int.Parse(_boss.npcData.AvatarID));

        bossIco.Load(card);
        bossName.text = _boss.npcData.Name;
        activeSkill.text = _boss.ActiveSkill;
        // The cost turns red when guild exp is below NeedExp, but the open button stays as SetInfo
        // set it. The cost only affects the color here.
        needExp.text = !HasExp ? "[FF0000]" + _boss.NeedExp + "[-]" : _boss.NeedExp.ToString();
    }


    bool HasExp
    {
        get
        {
            return Global.GetInstance().userGuild.Exp >= _boss.NeedExp;
        }
    }
}
