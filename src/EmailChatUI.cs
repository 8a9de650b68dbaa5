/*
 * Shows one reply of an email conversation as a single label and can destroy its own object.
 */
using System;
using UnityEngine;

public class EmailChatUI : UIBase
{
    public UILabel chatInfo;

    public void DelThis()
    {
        UnityEngine.Object.Destroy(base.gameObject);
        return;
    }

    public void SetInfo(EmailChatItem emailChat)
    {
        // The bracketed hex codes are label colour tags, and [-] ends each one. The time is grey,
        // the name green, and the content goes on the next line.
        this.chatInfo.text = "[b5b5b5]" + emailChat.ReplyTime + "[-]   [00ff00]" + emailChat.ReplyName + "[-]\n" + emailChat.ReplyContent;
        return;
    }
}
