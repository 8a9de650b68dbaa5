/*
 * Describes the star player in a boss fight record and exposes it through IPlayer. Deserialize
 * reads the player fields and builds a RoleCard from StaticID. PlayerName needs that card for its
 * quality colour, so Deserialize must run first.
 */
using UnityEngine;


public class VsBossRecordStar : IJsonSerialize, IPlayer
{
    public string Name;
    public int ID;
    /// <summary>
    /// 明星静态卡ID
    /// </summary>
    public int StaticID;
    /// <summary>
    /// 明星头像
    /// </summary>
    public string Icon;
    /// <summary>
    /// 明星卡
    /// </summary>
    public RoleCard Card;

    public bool IsCustomHeader
    {
        get
        {
            // The literal icon value "custom" marks a custom avatar.
            return Icon == "custom";
        }
    }

    public int PlayerID
    {
        get
        {
            return this.ID;
        }
    }

    public RoleCard GetCard()
    {
        return Card;
    }

    public string PlayerName
    {
        get 
        {
            return "[" + this.Card.GetQualityColor() + "]" + this.Name + "[-]";
        }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["playerId"];
        Name = jsondata["playerName"].ToString();
        Icon = jsondata["playerIcon"].ToString();
        StaticID = (int)jsondata["playerStaticId"];
        Card = new RoleCard(StaticID);
    }
}
