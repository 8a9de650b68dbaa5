/*
 * A popup about another chat player that shows level, name and card icon, with actions. The base
 * UIMessage action adds the player as a friend, btnDes closes the popup and shows their team, and
 * btnSend runs the caller's callback. btnAddGuild applies to the player's guild.
 */
using UnityEngine;

public class UIChatTips : UIMessage 
{
    public GameObject btnDes,btnAddGuild;//tips->消息框/取消消息框

    public UILabel labLV;//人物等级
    public UILabel labName;//人物姓名
    public UICardICO icon;//人物信息
    public GameObject btnSend;

    public void Load(Chat user,bool isShow,OnBack onBack)
    {
        labLV.text = user.Lv.ToString();
        labName.text = user.Name.ToString();
        UIEventListener.Get(btnDes).onClick = delegate(GameObject go)
        {
            Close();
            InfoUIHelper.LookTeam(user.PlayerID, false);
        };
        // Guild application is offered only when the player is in a guild and the user is not;
        // otherwise SetAlpha is called with false for the button.
        if (user.GuildID != 0 && Global.GetInstance().user.guildID == 0)
        {
            InfoUIHelper.SetAlpha(btnAddGuild, true, null);
            UIEventListener.Get(btnAddGuild).onClick = delegate(GameObject go)
            {
                NetManager.ApplyGuild(MonoMainScene.mono,user.GuildID, (receive) =>
                {
                    // The server's strData of "1" counts as success; any other value shows the
                    // load-fail alert.
                    if (receive.body.strData == "1")
                    {
                        UIAlter.ShowInfo("申请完毕！");
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                });
            };
        }
        else
        {
            InfoUIHelper.SetAlpha(btnAddGuild, false, null);
        }
        // The base Load receives the name and an empty string; its action adds this player as a
        // friend.
        Load(user.Name, string.Empty, () =>
        {
            InfoUIHelper.AddFriend(user.PlayerID, null);
        }, isShow);
        icon.Load(user);
        UIEventListener.Get(btnSend).onClick = delegate(GameObject go)
        {
            if (onBack != null)
            {
                onBack();
            }
        };
    }
}
