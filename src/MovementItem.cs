/*
 * Models guild activity feed entries read from JSON. BaseMovement builds the display text from a
 * flag and content via MovementHelper, and parses the creation time. StarMovementItem formats an
 * entry as a grey timestamp line followed by the text. MemberMovementItem adds the player's icon,
 * id and a RoleCard carrying the player's level. The list classes expose their parsed entries, and
 * StarMovementList joins each entry's text with newlines.
 */
using UnityEngine;
using System;

/// <summary>
/// 公会动态基础参数
/// </summary>
public class BaseMovement : IJsonSerialize
{
    public DateTime usedTime;
    public string movementInfo;

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        movementInfo = MovementHelper.MakeMovementInfo((int)jsondata["flag"], jsondata["contant"].ToString());
        usedTime = Global.GetWebDate(jsondata["createTime"].ToString());
    }
}

/// <summary>
/// 成员动态
/// </summary>
public class MemberMovementItem : StarMovementItem, IPlayer
{
    public RoleCard card;

    public int playerID;

    public string icon;

    public override void Deserialize(MiniJsonData jsondata)
    {
        base.Deserialize(jsondata);
        int playerLevel = (int)jsondata["playerLevel"];
        icon = jsondata["playerIcon"].ToString();
        playerID = (int)jsondata["playerId"];
        
        int playerStaticID = (int)jsondata["playerStaticId"];
        this.card = new RoleCard(playerStaticID);
        // The level is stored only on the card; no field of this item keeps it.
        this.card.Level = playerLevel;
    }

    #region 接口实现
    public bool IsCustomHeader
    {
        get
        {
            return this.icon == "custom";
        }
    }

    public int PlayerID
    {
        get
        {
            return playerID;
        }
    }

    public RoleCard GetCard()
    {
        return card;
    }

    public string PlayerName
    {
        get { return this.card.ToColorNameEx(); }
    }
    #endregion
}

public class MemberMovementList : JsonListBase<MemberMovementItem>
{
    public System.Collections.Generic.List<MemberMovementItem> movementList
    {
        get { return dataList; }
    }
}

/// <summary>
/// 赞助动态
/// </summary>
public class SponsorMovementItem : BaseMovement
{
    public void Deserialize(MiniJsonData jsondata)
    {
        base.Deserialize(jsondata);
    }
}

/// <summary>
/// 明星动态
/// </summary>
public class StarMovementItem : BaseMovement
{
    public override void Deserialize(MiniJsonData jsondata)
    {
        base.Deserialize(jsondata);
    }

    public override string ToString()
    {
        string result = string.Empty;
        // The timestamp uses a year-month-day hour:minute pattern inside a b5b5b5 colour tag. The
        // [-] closing tag sits inside the format string and is output as literal text.
        result += "[b5b5b5]" +  usedTime.ToString("yyyy-MM-dd  HH:mm[-]") + "\n";
        result += this.movementInfo;
        return result;
    }
}

public class StarMovementList : JsonListBase<StarMovementItem>
{
    public override string ToString()
    {
        string result = string.Empty;
        // Each entry ends with a newline, so the result ends with one too. An empty list gives an
        // empty string.
        foreach (var item in movementList)
        {
            result += item.ToString() + "\n";
        }
        return result;
    }

    public System.Collections.Generic.List<StarMovementItem> movementList
    {
        get { return dataList; }
    }
}
