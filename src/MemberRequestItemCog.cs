/*
 * One applicant row. It shows the player's name, level, team power, ranking, last login, icon and
 * job, and wires the accept and reject buttons to the caller's callbacks.
 */
using UnityEngine;

public class MemberRequestItemCog : UIListItemMove 
{
    public UILabel userName;
    public UILabel userLv;
    public UILabel teamPower;
    public UILabel bettleRanking;
    public UICardICO userIco;
    public GameObject enterClick;
    public GameObject cancelClick;
    public UILabel loginTime;
    public GuildMember _user;
    public UIJobICO uiJob;
    public void SetInfo(GuildMember user,OnBack onEnter,OnBack onCancel)
    {
        // Handlers are reassigned on each SetInfo, replacing earlier ones, and a null callback
        // makes its button do nothing.
        UIEventListener.Get(enterClick).onClick = (go) => { if (onEnter != null) onEnter(); };
        UIEventListener.Get(cancelClick).onClick = (go) => { if (onCancel != null) onCancel(); };
        _user = user;
        Refresh();
    }
    void Refresh()
    {
        userName.text = _user.playername;
        userLv.text = _user.lv.ToString();
        teamPower.text = _user.teampower.ToString();
        bettleRanking.text = _user.bettleranking.ToString();
        loginTime.text = DateTimeHelper.ToLastDateString(_user.lastLoginTime);
        userIco.Load(_user);
        uiJob.Load(_user.jobType);
    }
}
