/*
 * Shows the current guild's level, member count, the player's own guild contribution and the guild
 * notice, reading them again from the global guild object each time the panel is enabled.
 */
using UnityEngine;

public class GuildBaseInfoUI : UIBase
{
    public UILabel guildLv;
    public UILabel memberNum;
    public UILabel selfExp;
    public GuildStarMsgCog msg;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }


    Guild guild
    {
        get { return Global.GetInstance().userGuild; }
    }
    public void Refresh()
    {
        guildLv.text = guild.Level.ToString();
        memberNum.text = guild.ToMemberCountString();
        selfExp.text = guild.MyGuildExp.ToString();
        msg.SetInfo(guild.Notice);
    }
}
