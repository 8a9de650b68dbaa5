/*
 * Holds one arena leaderboard entry read from a JSON object. Deserialize copies the ranking,
 * player id and name, level, static id, power and icon, then calls BaseRefersh once Level and
 * StaticID are set.
 */
using System;

public class ArenaCard : RoleCard, IPlayer
{
    /// <summary>
    /// 排行榜显示的排名
    /// </summary>
    public int Ranking;

    /// <summary>
    /// 玩家ID
    /// </summary>
    public int PlayerID { get; set; }

    /// <summary>
    /// 玩家名字
    /// </summary>
    public string PlayerName { get; set; }

    /// <summary>
    /// 排行榜的战斗力（推断的战斗力）
    /// </summary>
    public int Power;

    private string icon = null;
    /// <summary>
    /// This is true only when the icon text is exactly "custom". Before Deserialize runs, icon is
    /// null, so it is false.
    /// </summary>
    public bool IsCustomHeader { get { return icon == "custom"; } }

    public ArenaCard()
    {
        
    }

    /// <summary>
    /// Hides the inherited GetCard and returns this same object as a RoleCard.
    /// </summary>
    public new RoleCard GetCard()
    {
        return this;
    }

    public override void Deserialize(MiniJsonData jsondata)
    {
        // If a key is missing or a cast fails, the remaining assignments are skipped but fields
        // already set keep their new values. The error is only logged. A null jsondata leaves the
        // card unchanged.
        try
        {
            if (jsondata != null)
            {
                Ranking = (int)jsondata["ranking"];
                PlayerID = (int)jsondata["playerId"];
                PlayerName = (string)jsondata["playerName"];
                Level = (int)jsondata["level"];
                StaticID = (int)jsondata["staticId"];
                Power = (int)jsondata["fightForce"];
                icon = jsondata["icon"].ToString();
                BaseRefersh();
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }
}
