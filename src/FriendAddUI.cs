/*
 * Shows pending friend requests, or player search results, as a paged list with accept and reject
 * on each row. Opening shows userRequestFriend.friendlist, loading it from the server first when
 * the cached list is empty. A "RefreshList" UI event replaces the list wholesale. The enter button
 * searches players by the typed text and switches to find mode. There, accept sends a friend add
 * and reject only removes the entry locally. Outside find mode, both buttons answer the request
 * through ReplyFriend. RefreshShowList calls SetLocked(true) and rebuilds the rows; the click
 * handlers do nothing while locked is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendAddUI : UIList
{
    private List<FriendSample> _cardlist = new List<FriendSample>();
    private List<UserItemAddFriend> _cardshowlist = new List<UserItemAddFriend>();
    /// <summary>
    /// Set by a successful search and cleared on every open; it decides what accept and reject do.
    /// </summary>
    private bool _findmode = false;

    public FriendMainUI mainUI;
    public UIInput txtSltUser;
    public UIGrid listShowGrid;
    public UserItemAddFriend showItem;
    public UILabel friendNum;
    public GameObject btnEnter;
    public UIBaseTab tab;

    protected override void Awake()
    {
        base.Awake();
        // Runs the inherited OnEnable whenever the tab becomes active.
        tab.OnTabEnable = OnTabEnable;
    }

    private void OnTabEnable()
    {
        base.OnEnable();
    }

    public override void RecvUIEvent(string evename, System.Object data)
    {
        switch (evename)
        {
            case "RefreshList":
                // data must be a List<FriendSample>; it replaces the current list and the view
                // returns to page one.
                _cardlist = data as List<FriendSample>;
                curPage = 0;
                friendNum.text = _cardlist.Count.ToString();
                Refresh();
                break;
        }
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        base.RefreshMaxPage(_cardlist.Count);
        DestroyItem();

        if (_cardlist == null)
        {
            return;
        }

        SetLocked(true);
        showItem.gameObject.SetActive(true);
        // The page covers indices from curPage times the page size up to the next page, cut short
        // at the list end.
        int begin = curPage * Global.MAX_PAGE_SHOW;
        int num = begin + Global.MAX_PAGE_SHOW;
        for (int i = begin; i < num; i++)
        {
            if (i >= _cardlist.Count)
            {
                break;
            }
            FriendSample card = _cardlist[i];

            GameObject go = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            UserItemAddFriend item = go.GetComponent<UserItemAddFriend>();
            item.BeginMove(i);
            item.SetInfo(card);
            item.gameObject.SetActive(true);
            _cardshowlist.Add(item);
        }
        showItem.gameObject.SetActive(false);

        listShowGrid.repositionNow = true;
    }

    public void OnEnterClick(FriendSample friend)
    {
        if (locked)
        {
            return;
        }
        //人数满
        if (!InfoUIHelper.HasFriendCount())
        {
            return;
        }

        // In find mode, the entry is removed and the page redrawn only after AddFriend reports
        // back. In request mode, ReplyFriend accepts with an empty callback and the list is not
        // changed here.
        if (_findmode)
        {
            InfoUIHelper.AddFriend(friend.friendid, delegate()
            {
                _cardlist.Remove(friend);
                Refresh();
            });
        }
        else
        {
            Global.GetInstance().userRequestFriend.ReplyFriend(
                MonoMainScene.mono, friend.friendid, true, delegate(bool isok) { });
        }
    }

    public void OnRejectClick(FriendSample friend)
    {
        if (locked)
        {
            return;
        }
        // Rejecting a search result sends nothing; it only drops the entry and redraws.
        if (_findmode)
        {
            _cardlist.Remove(friend);
            Refresh();
        }
        else
        {
            Global.GetInstance().userRequestFriend.ReplyFriend(
                MonoMainScene.mono, friend.friendid, false, delegate(bool isok) { });
        }
    }

    public override void DestroyItem()
    {
        foreach (UserItemAddFriend i in _cardshowlist)
        {
            i.DelThis();
        }
        _cardshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        _findmode = false;
        _cardlist = Global.GetInstance().userRequestFriend.friendlist;
        if (_cardlist == null || _cardlist.Count == 0)
        {
            // If the load fails and the list is still null, the callback returns without calling
            // the base open, so the window stays closed.
            Global.GetInstance().userRequestFriend.LoadUserFriend(this, delegate(bool loadok)
            {
                if (loadok)
                {
                    _cardlist = Global.GetInstance().userRequestFriend.friendlist;
                }
                if (_cardlist == null)
                {
                    return;
                }
                curPage = 0;
                friendNum.text = _cardlist.Count.ToString();
                Refresh();
                base.OnTryOpen(objs, callback);
            });
        }
        else
        {
            curPage = 0;
            friendNum.text = _cardlist.Count.ToString();
            Refresh();
            base.OnTryOpen(objs, callback);
        }

        // Reassigned on every open, replacing the previous handler; an empty search box does
        // nothing.
        UIEventListener.Get(btnEnter).onClick = delegate(GameObject go)
        {
            if (txtSltUser.value == string.Empty)
            {
                return;
            }
            UIAlter.Open();
            NetManager.GetFindFriends(MonoMainScene.mono, txtSltUser.value, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    // A non-empty "friends" array switches to find mode, and a null deserialize
                    // result becomes an empty list. A non-array or empty result shows the
                    // not-found message.
                    MiniJsonData friends = new MiniJsonData(receive.body["friends"]);
                    if (friends.IsArray && friends.listData.Count > 0)
                    {
                        _findmode = true;
                        UIAlter.Close();
                        _cardlist = JsonListBase<FriendSample>.Deserializes(friends.listData);
                        if (_cardlist == null)
                        {
                            _cardlist = new List<FriendSample>();
                        }
                        curPage = 0;
                        friendNum.text = _cardlist.Count.ToString();
                        Refresh();
                    }
                    else
                    {
                        UIAlter.ShowInfo("该玩家不存在");
                    }             
                }
                else
                {
                    // A failed request shows the load-fail alert.
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        };
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
