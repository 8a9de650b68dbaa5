/*
 * Reads one player's summary for a guild-battle match from a JSON object and exposes it through
 * the IPlayer members. A RoleCard built from the static id supplies the colour tag that PlayerName
 * wraps around the name.
 */
using System;

/// <summary>
/// 联盟战对战列表玩家简要信息
/// </summary>
public class FightUserItem : IJsonSerialize, IPlayer
{
    public int PlayID;
    public int GuildId;
    public string UserName;
    public int StaticID;
    public int Populartiy;
    public string TarghtIcon;
    public int ServerID;

    // 以下属性自行添加
    public RoleCard TarghtCard;

    public void Deserialize(MiniJsonData jsondata)
    {
        PlayID = (int)jsondata["playerId"];
        GuildId = (int)jsondata["guildId"];
        UserName = jsondata["playerName"].ToString();
        TarghtIcon = jsondata["playerIcon"].ToString();
        StaticID = (int)jsondata["playerStaticId"];
        // TarghtCard is built here from StaticID. GetCard and PlayerName therefore only have a
        // card after Deserialize has run.
        TarghtCard = new RoleCard(StaticID);
        Populartiy = (int)jsondata["playerSentiment"];
        // serverId is optional. When it is absent, ServerID keeps its previous value, which is 0
        // on a new instance.
        if (jsondata.Contains("serverId"))
        {
            ServerID = (int)jsondata["serverId"];
        }
    }

    #region 接口实现
    public bool IsCustomHeader
    {
        get { return TarghtIcon == "custom"; }
    }

    public int PlayerID
    {
        get
        {
            return PlayID;
        }
    }

    public RoleCard GetCard()
    {
        return TarghtCard;
    }

    public string PlayerName
    {
        get
        {
            return "[" + TarghtCard.GetQualityColor() + "]" + this.UserName + "[-]";
        }
    }
    #endregion
}
