/*
 * Keeps the player's pending friend requests fetched from the server, cached for one minute.
 * LoadUserFriend replaces the cache from a network response, and ReplyFriend sends accept or
 * reject and then removes that request locally. The friendlist getter drops the cache once it is
 * older than the limit and returns null until the next load.
 */
using UnityEngine; 
using System.Collections.Generic; 
using System; 

public class UserRequestFriend : JsonListBase <FriendSample >
{
    private List <FriendSample > _friendlist ;
    private DateTime _lastupdatetime ;
    public UserRequestFriend() : base() { }
    public List <FriendSample > friendlist
    {
        get
        {
            CheckAndClearList(); 
            return _friendlist; 
        }
    }
    private void CheckAndClearList()
    {
        if (_friendlist == null) return;
        // Ticks are 100 ns, so 60000000 * 10 = 600,000,000 ticks is 60 seconds since the last
        // update.
        if (DateTime.Now.Ticks - _lastupdatetime.Ticks > 60000000 * 10)
        {
            ClearList();
        }
    }
    private void ClearList()
    {
        if (_friendlist != null)
        {
            for (int i = 0; i < _friendlist.Count; i++)
            {
                _friendlist [i] = null ; 
            }
        }
        _friendlist = null ; 
    }
    private void DelOneFriend(int friendid)
    {
        if (_friendlist != null)
        {
            for (int i = 0; i < _friendlist.Count; i++)
            {
                if (_friendlist[i].friendid == friendid)
                {
                    _friendlist.RemoveAt(i);
                    // A local removal restarts the one-minute lifetime, then the shortened list is
                    // pushed to FriendAddUI and the main-city indicator count.
                    _lastupdatetime = System.DateTime.Now;

                    UIBaseMgr.GetInstance().SendUIEvent("FriendAddUI", "RefreshList", _friendlist);
                    //主城指示灯
                    NewStateMgr.GetInstance().stateItem.FriendCount = _friendlist.Count;
                    NewStateMgr.GetInstance().ForceRefresh();
                    // Stops after the first match, so only one entry per friend id is removed.
                    return;
                }
            }
        }
    }
    public void ReplyFriend(MonoBehaviour mono, int friendid, bool agree, delcallback callback)
    {
        NetManager.AssentFriendAdd(mono, agree, friendid, (receive) =>
        {
            if (receive.state == E_NetState.done)
            {
                if (agree)
                {
                    // Accepting marks userfriend for a forced refresh so the new friend appears
                    // there.
                    Global.GetInstance().userfriend.forceRefresh = true;
                }
                
				DelOneFriend(friendid);
				callback(true); 
            }
            else
            {
                callback(false); 
            }
        }); 
    }
    public delegate void delcallback(bool isok);
	public delegate void loadcallback(bool loadok);
    public void LoadUserFriend(MonoBehaviour mono, loadcallback callback)
    {
        // The cache is emptied and replaced before the request goes out. On success with a body it
        // becomes the deserialized dataList and the timestamp restarts; a null body leaves the
        // timestamp as it was but still reports success.
        ClearList();
        _friendlist = new List<FriendSample>();
        NetManager.GetUserFriendAdd(mono, (receive) =>
            {
                if (receive.state == E_NetState.done)
                {
                    if (receive.body != null)
                    {
                        this.Deserialize(receive.body["friends"] as List<object>);
                        _friendlist = this.dataList;
                        _lastupdatetime = DateTime.Now;
                    }
                    callback(true);
                }
                else
                {
                    callback(false);
                }
            }); 
    }
}
