/*
 * Represents a player together with one role card, built either from a friend record or from
 * server JSON. The friend constructor copies the friend's details and card and marks the player as
 * a friend. Deserialize instead builds a fresh RoleCard from the static ID and resets the
 * friend-only fields. Names come back wrapped in colour tags taken from the card.
 */
using System;
using UnityEngine;

public class HelperUser : IJsonSerialize, IPlayer
{
    public int    playerID;                  //玩家ID
    public string Name;                      //玩家姓名
    public string icon;                      //玩家头像
    public int    level;                     //玩家等级
    public bool   isFriend = false;          // 是否是好友
    public string AddProperty;               // 添加的属性  自己附加的属性
    public int    intimacy;                  // 亲密度
    public int    staticID;
    public RoleCard card;                    //卡牌相关的数据
    public FriendSample friendInfo;          //好友信息
    public bool IsCustomHeader
    {
        // Compares against the literal icon value "custom"; any other icon string, including null,
        // counts as a stock header.
        get{return icon == "custom";}
    }
    public HelperUser()
    {

    }

    public HelperUser(FriendSample friend)
    {
        friendInfo = friend;
        // The card is read first because staticID comes from it; if GetCard returns null, reading
        // StaticID throws and no later field is set.
        card = friend.GetCard();
        staticID = card.StaticID;
        playerID = friend.PlayerID;
        Name = friend.PlayerName;
        icon = friend.icon;
        level = friend.lv ;
        intimacy = friend.intimacy;
        this.isFriend = true;
        AddProperty = friend.AddProperty;
    }

    #region IPlayer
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
        get
        { 
            // Wraps the name in bracket colour tags: with colour string C and name N the result is
            // "[C]N[-]". The card must be set, or this throws.
            string qlColor = card.GetQualityColor();
            return "[" + qlColor + "]" + Name + "[-]";
        }
    }
    #endregion
    /// <summary>
    /// deserialize the data from server.
    /// </summary>
    /// <param name="jsondata">Jsondata.</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // Each key is required. A missing or ill-typed value throws and is logged, and the
            // fields already assigned keep their new values.
            playerID = (int)jsondata["playerId"];
            Name     = jsondata["name"].ToString();
            icon     = jsondata["icon"].ToString();
            level    = (int)jsondata["level"];
            staticID = (int)jsondata["staticId"];
            // Builds the card from the static ID only and then overrides its level, because the
            // RoleCard(int) constructor starts at level 1.
            card     = new RoleCard(staticID);
            card.Level = level;
            // Server data marks a non-friend, so the friend-only values are reset rather than left
            // over from an earlier use of this object.
            isFriend =  false;
            intimacy = 0;
            AddProperty = string.Empty;
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    /// <summary>
    /// 带有颜色的名字
    /// </summary>
    /// <returns>The color name.</returns>
    public string ToColorName(){
        // Produces the same tag format as PlayerName, using the border type of the card.
        CardBorderType bgType = card.GetBGType;
        string s = "[" + CardStyle.GetCardColorString(bgType) + "]" + Name + "[-]";
        return s;
    }

}
