/*
 * Caches UserSample records per player ID with an idle expiry of 60 seconds. GetUserSample serves
 * a live entry at once, otherwise fetches the record from the server and stores it; each read
 * through userdata restarts the expiry. CheckDelCache purges stale entries whenever it is called.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserSampleCache
{
    private UserSample _userdata;
    private System.DateTime _lastupdatetime;

    public UserSampleCache(UserSample user)
    {
        _userdata = user;
        _lastupdatetime = System.DateTime.Now;
    }

    public UserSample userdata { 
        get 
        {
            // Reading refreshes the timestamp, so expiry counts from the last read rather than
            // from creation.
            _lastupdatetime = System.DateTime.Now;
            return _userdata; 
        }
    }

    public bool CheckDelTime()
    {
        // 600000000 ticks of 100 ns each is 60 seconds.
        return System.DateTime.Now.Ticks - _lastupdatetime.Ticks > 600000000;
    }
}

public class UserSampleCacheMgr
{
    public delegate void getuserback(UserSample user);

    private Dictionary<int, UserSampleCache> _userlist = new Dictionary<int, UserSampleCache>();

    public UserSampleCacheMgr()
    {        
    }
    private static UserSampleCacheMgr _instance = null;
    /// <summary>
    /// Created on the first call and shared afterwards.
    /// </summary>
    public static UserSampleCacheMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UserSampleCacheMgr();
        }
        return _instance;
    }
    

    public void GetUserSample(MonoBehaviour mono, int userid, getuserback callback)
    {
        if (_userlist.ContainsKey(userid))
        {
            // A stale entry is dropped and fetched again.
            if (_userlist[userid].CheckDelTime())
            {
                _userlist.Remove(userid);
            }
            else
            {
                callback.Invoke(_userlist[userid].userdata);
                return;
            }
        }

        NetManager.GetBaseUserInfo(mono, userid, delegate(NetReceive receive) {
            if (receive.state == E_NetState.done)
            {
                UserSample newsample = new UserSample();
                newsample.Deserialize(new MiniJsonData(receive.body["baseInfoDto"]));
                // Stored under the playerid from the response rather than the requested userid.
                _userlist[newsample.playerid] = new UserSampleCache(newsample);
                callback.Invoke(newsample);
            }
            else
            {
                // A failed request passes null and caches nothing.
                callback.Invoke(null);
            }
        });
    }

    public void CheckDelCache()
    {
        // IDs are collected first because removing entries while enumerating the dictionary's Keys
        // would throw.
        List<int> delidlist = new List<int>();
        foreach (int id in _userlist.Keys)
        {
            if (_userlist[id].CheckDelTime())
            {
                delidlist.Add(id);
            }
        }
        foreach (int id in delidlist)
        {
            _userlist.Remove(id);
        }
    }
}
