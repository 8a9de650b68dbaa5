/*
 * Wraps a UserTeam with a last-access time; reading userTeam refreshes it, and CheckDelTime
 * reports true after more than 60 seconds (600000000 ticks) without a read.
 */
using System;

public class UserTeamCache
{
    private UserTeam _userTeam;
    private System.DateTime _lastupdatetime;

    public UserTeamCache(UserTeam team)
    {
        _userTeam = team;
        _lastupdatetime = System.DateTime.Now;
    }

    /// <summary>
    /// Reading PlayID does not refresh the timestamp.
    /// </summary>
    public int PlayID
    {
        get
        {
            return _userTeam.PlayID;
        }
    }

    public UserTeam userTeam
    {
        get
        {
            _lastupdatetime = System.DateTime.Now;
            return _userTeam;
        }
    }

    public bool CheckDelTime()
    {
        return System.DateTime.Now.Ticks - _lastupdatetime.Ticks > 600000000;
    }
}
