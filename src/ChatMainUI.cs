/*
 * Hosts the chat window tabs and sends every channel to the shared UIChatList. A tab's index is
 * cast straight to ChatType, and TabList is indexed by ChatType, so tab order must follow the enum
 * values. Opening or switching calls uiChatList.TryOpen. Only when that list reports it has loaded
 * does this control record _dlgstate, enable the tab, finish its own open with the caller's
 * callback and show both.
 */
using UnityEngine;
public class ChatMainUI : UITabControl 
{
    public GameObject btnClose, btnState, tips, btnPrivState;
    UIBaseTab nowTab;
    public UIChatList uiChatList;
    ChatType _dlgstate;
    Chat _chatUser;
    public override void OnTabEnable(UIBaseTab tab)
    {
        // Tab 1 is refused while the user has no guild (guildID 0); nowTab and nowTabIdx stay
        // unchanged, so the previous channel stays shown.
        int tabid = GetTabIdx(tab);
        if (tabid == 1 && Global.GetInstance().user.guildID == 0)
        {
            UIAlter.ShowInfo("你还没有加入明星粉丝团");
            return;
        }
        nowTab = tab;
        nowTabIdx = tabid;
        // A tab switch passes no callback, so the base open is not repeated.
        RefreshDlg((ChatType)nowTabIdx, null);
    }

    ///   <summary>
    /// 当前选择频道
    ///   </summary>
    public ChatType dlgstate
    {
        get
        {
            return _dlgstate;
        }
        set
        {
            // The setter only stores the value; assigning the current value does nothing.
            if (_dlgstate == value)
                return;
            _dlgstate = value;
        }
    }


    /// <summary>
    /// 刷新消息
    /// </summary>
    public void Refresh()
    {
        RefreshDlg(_dlgstate,null);
    }

    /// <summary>
    /// 刷新聊天界面
    /// </summary>
    /// <param name="type"></param>
    private void RefreshDlg(ChatType type ,UIBase.opencallback callback)
    {
        switch (type)
        {
            // World differs from the other channels in that it clears no unread flag, does not
            // hide tips and does not pass _chatUser.
            case ChatType.World:
                uiChatList.TryOpen(ChatType.World, null, (ui) =>
                {
                    _dlgstate = type;

                    base.OnTabEnable(nowTab);
                    if (callback != null) 
                    {
                        base.OnTryOpen(null, callback);
                    }
                    uiChatList.SetShow(true);
                    SetShow(true);
                });
                break;
            case ChatType.Private:
                // Opening Private or Star clears that channel's unread flag and hides its
                // indicator button before loading.
                ChatDataMessage.hasPriChats = false;
                btnPrivState.SetActive(false);
                LoadList(type, callback);
                break;
            case ChatType.Star:
                ChatDataMessage.hasStarChats = false;
                btnState.SetActive(false);
                LoadList(type, callback);
                break;
        }
    }

    private void LoadList(ChatType type, UIBase.opencallback callback)
    {
        uiChatList.TryOpen(type, _chatUser, (ui) =>
        {
            _dlgstate = type;
            tips.SetActive(false);
            base.OnTabEnable(nowTab);
            if (callback != null)
            {
                base.OnTryOpen(null, callback);
            }
            uiChatList.SetShow(true);
            SetShow(true);
        });
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        uiChatList.DestroyItem();
        // The close handler is reassigned on every open; it saves star chat data before hiding the
        // window.
        UIEventListener.Get(btnClose).onClick = delegate(GameObject go)
        {
            ChatDataMessage.SaveStarChat();
            SetShow(false);
        };
        // A Chat argument opens the Private tab with that partner. Otherwise the channel follows
        // nowTabIdx, and nowTab falls back to the World tab when none has been chosen yet.
        if (objs != null && objs[0] != null)
        {
            _chatUser = objs[0] as Chat;
            nowTab = TabList[(int)ChatType.Private];
            _dlgstate = ChatType.Private;
        }
        else
        {
            if (nowTab == null)
            {
                nowTab = TabList[(int)ChatType.World];
            }
            _dlgstate = (ChatType)nowTabIdx;
        }
        RefreshDlg(_dlgstate, callback);
    }

    public bool isOpen
    {
        get
        {
            if (this.activeSelf)
                return true;
            else
                return false;
        }
    }
}
