/*
 * Fetches other players' team lineups from the server and caches them in two static lists, one for
 * arena teams and one for inn teams. The callback form of GetUserTeam checks the matching cache
 * first through the two-argument GetUserTeam and UpUserTeam, which drop an entry once its
 * CheckDelTime reports it expired. On a miss it requests the team, adds it to the cache and passes
 * it on. An incomplete request passes null to the callback and nothing is cached.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeamDataManage: NetManager
{
    /// <summary>
    /// Receives the fetched team, or null when the request did not complete.
    /// </summary>
    public delegate void OnBackTeam(UserTeam userTeam);

    public static List<UserTeamCache> UserTeams = new List<UserTeamCache>();
    public static List<UserTeamCache> UserTeamInns = new List<UserTeamCache>();

    public static void GetTeamInfo(MonoBehaviour mono,int userID,OnBackTeam onBack)
    {
        NetSender sender = new NetSender();
        sender.AddMessage("objId", userID);

        // The arena and inn lookups differ only in the server action; both send the player id as
        // objId with the current session id.
        CallServer(mono, NetManager.server_user_game + "/arena!seeTeam", 
            sender, false, Global.GetInstance().useracc.sessionId, (receive) =>
        {
            UserTeam userTeam = new UserTeam();
            if (receive.isComplate)
            {
                userTeam.Deserialize(receive.body);
                onBack(userTeam);
            }
            else
            {
                onBack(null);
            }
        });
    }
    public static void GetInnTeamInfo(MonoBehaviour mono, int userID, OnBackTeam onBack)
    {
        NetSender sender = new NetSender();
        sender.AddMessage("objId", userID);

        CallServer(mono, NetManager.server_user_game + "/inn!seeRobTeam",
            sender, false, Global.GetInstance().useracc.sessionId, (receive) =>
            {
                UserTeam userTeam = new UserTeam();
                if (receive.isComplate)
                {
                    userTeam.Deserialize(receive.body);
                    onBack(userTeam);
                }
                else
                {
                    onBack(null);
                }
            });
    }
    /// <summary>
    /// A null team is ignored. At most one oldest entry is trimmed per add, and only when the list
    /// already exceeds MaxCacheCount. Example: with MaxCacheCount 10, a list of 10 grows to 11, and
    /// from then on each add removes index 0 first, so it stays at 11.
    /// </summary>
    public static void AddUserTeam(UserTeam userTeam, List<UserTeamCache> userTeamCache)
    {
        if (userTeam != null)
        {
            int maxCount = Global.GetInstance().gameConfigData.MaxCacheCount;
            if (userTeamCache.Count > maxCount)
            {
                userTeamCache.RemoveAt(0);
            }
            userTeamCache.Add(new UserTeamCache(userTeam));
        }
    }
    public static void GetUserTeam(MonoBehaviour mono, int userID, OnBackTeam onBack,bool isInn)
    {
        UserTeam userTeam = GetUserTeam(userID, isInn);

        if (userTeam==null)
        {

            if (isInn)
            {
                GetInnTeamInfo(mono, userID, (user) =>
                {
                    AddUserTeam(user, UserTeamInns);
                    onBack(user);
                });
            }
            else
            {
                GetTeamInfo(mono, userID, (user) =>
                {
                    AddUserTeam(user, UserTeams);
                    onBack(user);
                });
            }
        }
        else
        {
            onBack(userTeam);
        }

    }

    public static UserTeam GetUserTeam(int userID,bool isInn)
    {

        if (isInn)
        {
            if (UserTeamInns !=null && UserTeamInns.Count > 0)
            {
                return UpUserTeam(userID, UserTeamInns);
            }
        }
        else
        {
            if (UserTeams !=null && UserTeams.Count > 0)
            {
                return UpUserTeam(userID, UserTeams);
            }
        }
      
        return null;
    }

    /// <summary>
    /// Only the first entry with the player id is checked; an expired entry is removed and treated
    /// as a miss, so the caller fetches again.
    /// </summary>
    public static UserTeam UpUserTeam(int userID, List<UserTeamCache> userTeamCache)
    {
        foreach (UserTeamCache item in userTeamCache)
        {
            if (item.PlayID == userID)
            {
                if (item.CheckDelTime())
                {
                    Debug.LogWarning("UserTeamInns:" + UserTeamInns.Count + "; UserTeams:" + UserTeams.Count);
                    // Returning right after Remove keeps the foreach from moving on over the
                    // changed list, which would throw.
                    userTeamCache.Remove(item);
                    Debug.LogWarning("UserTeamInns:" + UserTeamInns.Count + "; UserTeams:" + UserTeams.Count);
                    return null;
                }
                else
                {
                    return item.userTeam;
                }
            }
        }
        return null;
    }
}
