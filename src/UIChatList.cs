/*
 * Scrollable chat log for one channel, plus the input box used to send to it. TryOpen resets state
 * and loads messages through ChatDataMessage.GetChatMsg, also passing OnPollChat as a second
 * callback. Rows are UIChatItem clones kept in showChatItem and reused instead of destroyed. Their
 * count is bounded by ChatDataMessage.MaxChatCount when messages are appended. SendMessage checks
 * the private partner, repeated text and the World cooldown before sending, then adds the returned
 * messages.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIChatList : UIBase
{
    public UIInput txtMessage;//发送内容
    //发送、切换、商店-按钮
    public UIChatEnter btnEnter;
    //聊天列表
    public UIScrollView listScroll;
    public UIChatItem chatItem;
    public GameObject grid_card;
    public UIChatTips uiChatTips;
    public UIChatNameList uiChatNameList;

    /// <summary>
    /// LoadChat does nothing until both flags are true. TryOpen sets isAniLoad immediately, so the
    /// fill normally happens in the GetChatMsg callback, which sets isNetLoad.
    /// </summary>
    bool isNetLoad = false, isAniLoad = false;
    //当前的频道
    ChatType type;
    //字体
    public Font dynamicFont;
    UIOneTween oneTween;
    //记录当前频道里所有文本数据
    List<UIChatItem> showChatItem = new List<UIChatItem>();
    bool isfirst = true;
    public int anBGBtm;
    public int anBGBtmP = 40;

    public void TryOpen(ChatType type, Chat chatUser, UIBase.opencallback callback)
    {
        this.type = type;
        isfirst = true;
        isAniLoad = false;
        isNetLoad = false;
        if (showChatItem.Count > 0)
        {
            // Existing rows are hidden, not destroyed, so the fill reuses them starting from the
            // first slot.
            DestroyItem();
            isAniLoad = true;
            LoadChat(callback);
        }
        else
        {
            isAniLoad = true;
        }
        // The enter button is always loaded as Star, which hides the speaker sprite, and it sends
        // through SendMessage.
        btnEnter.Load(ChatType.Star, SendMessage);
        listScroll.panel.clipOffset = Vector2.zero;

        // Private shows the partner selector, uses anBGBtmP as the panel's bottom anchor and
        // allows 120 characters; other channels use anBGBtm and 60.
        if (type == ChatType.Private)
        {
            uiChatNameList.SetShow(true);
            uiChatNameList.SetUser(chatUser);
            listScroll.panel.bottomAnchor.absolute = anBGBtmP;
            txtMessage.characterLimit = 120;
        }
        else
        {
            uiChatNameList.SetShow(false);
            listScroll.panel.bottomAnchor.absolute = anBGBtm;
            txtMessage.characterLimit = 60;
        }
        //加载聊天数据
        ChatDataMessage.GetChatMsg(type, true, (isfinish) =>
        {
            // A failed load shows the load-fail alert and never calls LoadChat, so the caller's
            // open callback is not reached.
            if (isfinish)
            {
                isNetLoad = true;
                LoadChat(callback);
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }

        }, OnPollChat);
    }
    /// <summary>
    /// The tween is created on the first show and reused for later shows and hides.
    /// </summary>
    public override void Show(bool isShow, OnBack onBack)
    {
        if (oneTween != null)
        {
            oneTween.Show(isShow, true, onBack);
        }
        else
        {
            oneTween = UIOneTween.Show(listScroll.gameObject, isShow, onBack);
        }
    }

    /// <summary>
    /// 加载数据
    /// </summary>
    private void LoadChat(UIBase.opencallback callback)
    {
        try
        {
            // Both flags are cleared and the ring index i is reset, so OnPollChat refills rows
            // from the first slot.
            if (isNetLoad && isAniLoad)
            {
                isAniLoad = false;
                isNetLoad = false;
                i = 0;
                if (callback != null)
                {
                    // OnTryOpen runs here, after the data has arrived, so the caller's open
                    // callback fires only when rows are about to be filled.
                    OnTryOpen(null, callback);
                }
                // Every channel other than World and Star shows privateChatList.
                if (type == ChatType.World)
                {
                    OnPollChat(ChatDataMessage.worldChatList, true);
                }
                else if (type == ChatType.Star)
                {
                    OnPollChat(ChatDataMessage.starChatList, true);
                }
                else if (type == ChatType.Private)
                {
                    OnPollChat(ChatDataMessage.privateChatList, true);
                }
                else
                {
                    OnPollChat(ChatDataMessage.privateChatList, true);
                }
                Show(true, null);
            }
        }
        catch (Exception e)
        {
            // Exceptions during the fill are logged and not rethrown, so the list may stay partly
            // filled or hidden.
            Trace.Log(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// A 1-based ring position over the rows that wraps to 1 after MaxChatCount. It is kept between
    /// calls, so later messages continue after the last filled slot.
    /// </summary>
    int i = 0;

    private void OnPollChat(List<Chat> chatList, bool isRefersh)
    {
        if (chatList.Count > 0)
        {
            //载入数据
            foreach (Chat chat in chatList)
            {
                //循环
                i++;
                if (i > ChatDataMessage.MaxChatCount())
                {
                    i = 1;
                }
                UIChatItem uiChatItem;
                // Refresh mode reuses row i-1 when it exists. Append mode reuses a row only once
                // MaxChatCount rows exist: it takes the first hidden row, or row 0, and moves it
                // to the end so it becomes the newest. Otherwise a new clone is made. For example,
                // with MaxChatCount 50, 50 visible rows and one appended message, row 0 is
                // recycled to the bottom.
                if ((showChatItem.Count >= i && isRefersh) || (showChatItem.Count >= ChatDataMessage.MaxChatCount() && !isRefersh))
                {
                    if (showChatItem.Count < i)
                    {
                        break;
                    }
                    uiChatItem = isRefersh ? showChatItem[i - 1] : showChatItem[Math.Max(0, showChatItem.FindIndex(item => !item.gameObject.activeSelf))];
                    uiChatItem.gameObject.SetActive(true);
                    if (showChatItem.Count >= ChatDataMessage.MaxChatCount() && !isRefersh)
                    {
                        showChatItem.Remove(uiChatItem);
                        showChatItem.Add(uiChatItem);
                    }
                }
                else
                {
                    GameObject obj = PrefabHelper.InstantiatePrefab(chatItem.gameObject, grid_card);
                    obj.gameObject.SetActive(true);
                    uiChatItem = obj.GetComponent<UIChatItem>();
                    showChatItem.Add(uiChatItem);
                }
                // Row names follow the ring slot, not the order of the messages.
                uiChatItem.gameObject.name = i.ToString();
                uiChatItem.Load(chat, type, () =>
                {
                    // Clicking another player's non-system message opens the player tip, whose
                    // send button starts a private chat with that player and closes the tip.
                    if (Global.GetInstance().user.playerid != uiChatItem.chat.PlayID && !uiChatItem.chat.IsSys)
                    {
                        uiChatTips.Load(uiChatItem.chat, true, () =>
                        {
                            InfoUIHelper.SendPrivChat(uiChatItem.chat);
                            uiChatTips.Close();
                        });
                    }
                });
            }
            // The template is hidden again; the cloned rows were activated explicitly.
            chatItem.gameObject.SetActive(false);
            if (isfirst)
            {
                SetRefersh(isRefersh);
                isfirst = false;
            }
            else
            {
                SetRefersh(isRefersh);
            }
            return;
        }
        chatItem.gameObject.SetActive(false);
    }

    private void SetRefersh(bool isRefersh)
    {
        // Rows are stacked vertically with spacing 15; the last argument is false only on the
        // first fill after TryOpen.
        ViewHelper.GridRePosition(showChatItem, UIGrid.Arrangement.Vertical, 15, listScroll, isfirst?false:true);
        if (isRefersh)
        {
            // A full refresh resets the scroll view's position, while appended messages keep the
            // current scroll.
            listScroll.gameObject.transform.localPosition = new Vector3();
        }
        listScroll.SetResetHeight();

        // The grid collider is recomputed from a 500 timer instead of at once, after the layout
        // above.
        GTimer.AddTimer(MonoMainScene.mono, 500, (obj) =>
        {
            NGUITools.UpdateWidgetCollider(grid_card);
        });
    }

    //信息发送键
    public void SendMessage()
    {
        // Empty input is ignored without any message.
        if (txtMessage.value != string.Empty)
        {
            if (type == ChatType.Private && uiChatNameList.nowUser == null)
            {
                UIAlter.ShowInfo(uiChatNameList.nullTips);
                return;
            }
            // Only the last accepted text is compared, so alternating between two messages passes
            // this check.
            if (oldMessage == txtMessage.value)
            {
                UIAlter.ShowInfo("不可以发送重复留言");
                return;
            }
            if (type == ChatType.World)//世界频道检查时间cd
            {
                // World allows one send per 10 seconds, counted from the last accepted attempt, so
                // a send 5 seconds after the previous one is refused.
                if (endTime.AddSeconds(10) > System.DateTime.Now)
                {
                    UIAlter.ShowInfo("您说话太快了");
                    return;
                }
                endTime = System.DateTime.Now;
            }
            // The text is recorded before the reply arrives, so it is blocked as a repeat whether
            // or not the send succeeds.
            oldMessage = txtMessage.value;
            UIAlter.Open();
            ChatDataMessage.SendChat(type, txtMessage.value, uiChatNameList.nowUser, (chatList, isRefersh) =>
            {
                // For private chat the sent message is built locally, cached through UpCache and
                // appended, so the row appears even when the reply carries no list.
                if (type == ChatType.Private)
                {//保存私聊
                    if (chatList == null)
                    {
                        chatList = new List<Chat>();
                    }
                    Chat chat = ChatDataMessage.ChangeChat(uiChatNameList.nowUser, txtMessage.value);
                    ChatDataMessage.UpCache(new List<Chat>() { chat }, false);
                    chatList.Add(chat);
                }
                // txtMessage.value is still the sent text when the private branch above reads it;
                // it is cleared only here. An empty result shows the load-fail alert and keeps the
                // input.
                if (chatList != null && chatList.Count > 0)
                {
                    UIAlter.Close();
                    txtMessage.value = string.Empty;
                    OnPollChat(chatList, isRefersh);
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);
                }
            });
        }
    }

    public void DestroyItem()
    {
        // Rows are only hidden here; showChatItem keeps them for reuse and is not emptied.
        foreach (UIChatItem item in showChatItem)
        {
            item.UnActiveThis();
        }
    }

    /// <summary>
    /// It starts at DateTime.MinValue, so the first World send always passes the cooldown.
    /// </summary>
    DateTime endTime;
    string oldMessage;

    protected override void OnDisable()
    {
        base.OnDisable();
    }
}
