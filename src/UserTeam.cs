/*
 * Holds one player's team as read from JSON: owner id and name, leader id and the team's role
 * cards in CardList.
 */
using UnityEngine;
using System;
public class UserTeam : IJsonSerialize
{
    public int PlayID;
    public int LeaderID;
    public string PlayName;
    public RoleCardList CardList = new RoleCardList(); 

    public UserTeam()
    {

    }
    public UserTeam(MiniJsonData jsondata)
    {

    }
    #region Overrides of JsonSerialize

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            PlayID = (int)jsondata["playerId"]; 
            PlayName = (string)jsondata["playerName"]; 
            LeaderID = (int)jsondata["leaderId"];
            // teamerList is wrapped and passed on only when it is an array, otherwise CardList
            // keeps its contents; any exception is logged and fields set before it remain.
            MiniJsonData FormationList = new MiniJsonData(jsondata["teamerList"]);
            if (FormationList.IsArray)
            {
                CardList.TeamDeserialize(FormationList.listData);
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }
    #endregion
}
