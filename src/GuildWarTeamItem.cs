/*
 * Holds one guild war team member read from JSON and exposes it as an IPlayer. A RoleCard built
 * from the static id supplies the colour tag for PlayerName.
 */
using System;

/// <summary>
/// 联盟战队的玩家简要信息
/// </summary>
public class GuildWarTeamItem : IJsonSerialize, IPlayer
{
    public int PlayerId;
    public int Type;
    public int StaticId;
    public string Icon;
    public string Name;
    public int FightForce;
    public int State;
    public int Level;
    public RoleCard TarghtCard;

    public void Deserialize(MiniJsonData jsonData)
    {
        PlayerId = (int)jsonData["playerId"];
        Type = (int)jsonData["type"];
        StaticId = (int)jsonData["staticId"];
        // The card is created during Deserialize, so GetCard and PlayerName need Deserialize to
        // have run first.
        TarghtCard = new RoleCard(StaticId);
        Icon = jsonData["icon"].ToString();
        Name = jsonData["name"].ToString();
        FightForce = (int)jsonData["fightForce"];
        State = (int)jsonData["state"];        
        Level = (int)jsonData["level"];
    }
    #region 接口实现
    public bool IsCustomHeader
    {
        get
        {
            // The literal icon value custom marks a custom head picture.
            return Icon == "custom";
        }
    }

    public int PlayerID
    {
        get
        {
            return PlayerId;
        }
    }

    public string PlayerName
    {
        get
        {
            return "[" + TarghtCard.GetQualityColor() + "]"+  Name + "[-]";
        }
    }

    public RoleCard GetCard()
    {
        return TarghtCard;
    }
    #endregion
}
