/*
 * Holds one friend entry read from server JSON and exposes it through IPlayer. Deserialize reads
 * the plain fields and formats the addEffect text into readable bonus lines in AddProperty. It
 * then builds maincard from staticid and the friend's level, which ToColorName, PlayerName and
 * GetCard rely on. Help availability compares helpCount with the configured MaxFriendHelpCount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendSample : IJsonSerialize , IPlayer
{
	public int friendid;		//好友ID
	public string friendname;	//好友名
	public string icon;			//好友头像
	public int lv;				//好友等级
	public int viplv;			//VIP等级
	public int intimacy;		//友情点
	public bool online;			//是否在线
	public int staticid;		//static数据ID
    //从static数据中 获取 RoleCard
    public RoleCard maincard;	
    public string AddProperty; //玩家好友阵容提供的加成
    public int helpCount;

    private static Dictionary<string, int> abt;

	public FriendSample()
    { }

    public string GetIntimacyString()
    {
        // The denominator is the fixed cap 99999, not a stored value.
        return intimacy.ToString() + "/99999";
    }

	private void Refresh()
	{
        maincard = new RoleCard(staticid);
		// maincard is replaced on each call, so a new Deserialize discards the previous card.
		maincard.Level = lv;
	}

    public bool CanHelp
    {
        get { return helpCount < Global.GetInstance().gameConfigData.MaxFriendHelpCount; }
    }

    public int HelpLimitCount
    {
        // Can go negative if helpCount exceeds the configured maximum.
        get { return Global.GetInstance().gameConfigData.MaxFriendHelpCount - helpCount; }
    }

    public void Deserialize(MiniJsonData jsondata)
	{
        friendid = (int)jsondata["friendId"];
        friendname = jsondata["name"].ToString();
        icon = jsondata["icon"].ToString();
        lv = (int)jsondata["level"];
        viplv = (int)jsondata["vipLevel"];
        intimacy = (int)jsondata["intimacy"];
        online = (bool)jsondata["onLine"];
        staticid = (int)jsondata["staticId"];
        string addeffect = jsondata["addEffect"].ToString();
        helpCount = (int)jsondata["helpCount"];
        InitAddEffect(addeffect);
        // Must come after staticid and lv are read, since Refresh uses both.
        Refresh();
	}

    //阵容加成
    private void InitAddEffect(string addeffect)
    {
        AddProperty = string.Empty;
        string[] t = addeffect.Split(';');
        for (int i = 0; i < t.Length; i++)
        {
            // A newline is inserted only once AddProperty has text, so an empty first entry adds
            // none, but a later empty entry still adds a line break. "att:100;crit:5:1" gives "攻击
            // + 100" and "暴击 + 5%" on two lines.
            if (AddProperty.Length > 0)
            {
                AddProperty += "\n";
            }
            AddProperty += MakeAddProperty(t[i]);
        }
    }

    public string MakeAddProperty(string addeffect)
    {
        string text = string.Empty;
        //1:属性类型;1:加成数值;1:加成类型(0,1)
        string[] t = addeffect.Split(':');
        // An entry with fewer than two parts gives an empty string.
        if (t.Length < 2)
        {
            return text;
        }
        // An unknown key adds no label, which leaves just " + value".
        switch (t[0])
        {
            case "ph":
                text += "血量";
                break;
            case "att":
                text += "攻击";
                break;
            case "pdef":
                text += "物理防御";
                break;
            case "mdef":
                text += "法术防御";
                break;
            case "hit":
                text += "命中";
                break;
            case "evasion":
                text += "闪避";
                break;
            case "crit":
                text += "暴击";
                break;
            case "critatt":
                text += "暴击伤害";
                break;
            case "seal":
                text += "封抗";
                break;
        }
        // Exactly two parts make a flat bonus. A third part of any value turns the bonus into a
        // percentage.
        if (t.Length == 2)
        {
            text = text + " + " + t[1];
        }
        else
        {
            text = text + " + " + t[1] + "%";
        }
        return text;
    }

    public string ToColorName()
    {
        // The colour here comes from the card's border type, while PlayerName uses its quality
        // colour.
        return "[" + CardStyle.GetCardColorString(maincard.GetBGType) + "]" + friendname + "[-]";
    }

    #region IPlayer
    public bool IsCustomHeader
    {
        get { return icon == "custom"; }
    }

    public int PlayerID
    {
        get { return friendid; }
    }

    public RoleCard GetCard()
    {
        return maincard;
    }

    public string PlayerName
    {
        get
        {
            return "[" + maincard.GetQualityColor() + "]" + friendname + "[-]";
        }
    }

    #endregion
}
