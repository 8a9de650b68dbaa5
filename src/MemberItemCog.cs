/*
 * Fills one guild-member row with name, level, ranking, job, guild experience, online state, icon
 * and a worship-or-settle button. SetInfo stores the member and the manager flag before Refresh
 * and SetWorship read them. Row clicks go to onBack. The button calls onFinish with true to
 * worship someone else, or with false on the player's own row.
 */
using UnityEngine;

public class MemberItemCog : UIListItemMove
{
    public UILabel memberName;
    public UILabel memberLv;
    public UILabel loginTime;
    public UILabel bettleRanking;
    public UILabel guildJob;
    public UILabel guildExp;
    public UILabel teampower;
    public UICardICO memberIco;
    private GuildMember _member;

    public GameObject btnWorship;
    public UILabel labWorship;
    public UIJobICO uiJob;

    /// <summary>
    /// Set by SetInfo. It decides whether offline members show their last login time or nothing.
    /// </summary>
    bool _isManager;
    public void SetInfo(GuildMember member, bool isManager, OnBack onBack, OnFinish onFinish)
    {
        UIEventListener.Get(gameObject).onClick = (go) =>
        {
            onBack();
        };
        _member = member;
        _isManager = isManager;
        Refresh();
        SetWorship(onFinish);
    }

    private void Refresh()
    {
        memberName.text = CardStyle.ToColorName(_member.maincard.GetBorderType(), _member.playername);
        if (_isManager)
        {
            loginTime.text = _member.online==true ? "[00ff00]在线[-]" : DateTimeHelper.ToLastDateString(_member.lastLoginTime);
        }
        else
        {
            loginTime.text = _member.online==true? "[00ff00]在线[-]" : string.Empty;
        }
        // On the player's own row, level, ranking, guild experience and job come from the global
        // user and guild state, not from the list entry.
        if (_member.IsMe)
        {
            memberLv.text = Global.GetInstance().user.lv.ToString();
            bettleRanking.text = Global.GetInstance().user.bettleranking.ToString();
            guildExp.text = Global.GetInstance().userGuild.MyGuildExp.ToString();
            guildJob.text = GuildJobName.GetJobName(Global.GetInstance().userGuild.guildJob);
        }
        else
        {
            memberLv.text = _member.lv.ToString();
            bettleRanking.text = _member.bettleranking.ToString();
            guildExp.text = _member.guildExp.ToString();
            guildJob.text = _member.guildJobName;
        }
        memberIco.CanClickShowInfo = true;
        memberIco.Load(_member);
        uiJob.Load(_member.jobType);
    }

    private void SetWorship(OnFinish onFinish)
    {
        if (_member.IsMe)
        {
            btnWorship.SetActive(true);
            labWorship.text = "结算";
            UIEventListener.Get(btnWorship).onClick = (go) =>
            {
                onFinish(false);
            };
        }
        else
        {
            var guild = Global.GetInstance().userGuild;
            // Another member can be worshipped only while worships remain and the member is at
            // least WorshipLevel above the player. With the player at level 30 and WorshipLevel 5,
            // a level 35 member gets the button and a level 34 member does not.
            if (guild.WorshipCount > 0 && _member.lv >= Global.GetInstance().user.lv + guild.WorshipLevel)
            {
                labWorship.text = "崇拜";
                btnWorship.SetActive(true);
                UIEventListener.Get(btnWorship).onClick = (go) =>
                {
                    onFinish(true);
                };
            }
            else
            {
                btnWorship.SetActive(false);
            }
        }
    }

}
