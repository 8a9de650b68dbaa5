/*
 * One row of the chat list, laid out differently for private and public channels. Load resets the
 * badges, then takes one of two paths. For private rows it fills the header (VIP, sender line,
 * timestamp) and puts the message below it. For public rows it prefixes the message with star,
 * system and VIP badges by reserving blank width in the label. Height and width feed the grid
 * layout through IGridItem, and clicks on non-system rows invoke the supplied callback.
 */
using UnityEngine;

public class UIChatItem : UIBase,IGridItem
{
    public UIVipImg uiVipImg;
    public UISprite starImg, sysImg;
    public UILabel labMessage;
    public GameObject uiPrivTitle;
    public UILabel labU, labPlay, labTime;
    public UIVipImg uiPVipImg;
    ChatType _type;
    public Chat chat;
    public int spaceWidth = 5;

    public int height()
    {
        // Private rows add 35 to the label height for the header line, so a 40-pixel message gives
        // a 75-pixel row.
        if (_type == ChatType.Private)
            return labMessage.height + 35;
        return labMessage.height;
    }

    public int width()
    {
        return labMessage.width;
    }

    public GameObject go()
    {
        return gameObject;
    }

    public void Load(Chat chat, ChatType type, OnBack onBack)
    {
        _type = type;
        starImg.gameObject.SetActive(false);
        sysImg.gameObject.SetActive(false);
        uiVipImg.SetShow(false);
        // BlankWidth is reset so the badge widths added below do not build up when UIChatList
        // reuses the same row for another message.
        labMessage.BlankWidth = 0;
        this.chat = chat;
        if (type == ChatType.Private)
        {
            uiPrivTitle.SetActive(true);
            if (chat.VipLv != 0)
            {
                uiPVipImg.Load(chat.VipLv);
            }
            else
            {
                uiPVipImg.SetShow(false);
            }
            if (chat.isMe)
            {
                labU.gameObject.SetActive(true);
            }
            else
            {
                labU.gameObject.SetActive(false);
            }
            labPlay.text = GetPMessage(chat);
            labTime.text = chat.SendTime.ToString("yyyy-MM-dd hh:mm:ss");
            labMessage.BlankWidth = 0;
            labMessage.text = chat.Message;
            labMessage.transform.localPosition = new Vector3(-279, -28);
        }
        else
        {
            labMessage.transform.localPosition = new Vector3(-279, 6);
            uiPrivTitle.SetActive(false);
            if (chat.IsStar)
            {
                starImg.gameObject.SetActive(true);
                // Each badge pushes the text right by its width plus spaceWidth. For example, a
                // 30-wide star and a 40-wide VIP background with spacing 5 reserve 80 pixels.
                labMessage.BlankWidth += starImg.width + spaceWidth;
            }
            else if (chat.IsSys)
            {
                sysImg.gameObject.SetActive(true);
                labMessage.BlankWidth += starImg.width + spaceWidth;
            }
            if (chat.VipLv != 0)
            {
                uiVipImg.Load(chat.VipLv);
                labMessage.BlankWidth += uiVipImg.uiVipBG.width + spaceWidth;
            }
            labMessage.textNoLine = GetMessage(chat);
        }
        // The collider is resized after the text changes, so the clickable area matches the new
        // label size.
        NGUITools.UpdateWidgetCollider(labMessage.gameObject);
        // Both handlers are cleared first so a reused row cannot keep an earlier message's
        // callback; system messages end up with no handler.
        UIEventListener.Get(uiPrivTitle).onClick = null;
        UIEventListener.Get(labMessage.gameObject).onClick = null;
        if (!chat.IsSys)
        {
            if (type == ChatType.Private)
            {
                UIEventListener.Get(uiPrivTitle).onClick = delegate(GameObject go)
                {
                    onBack();
                };
            }
            else
            {
                UIEventListener.Get(labMessage.gameObject).onClick = delegate(GameObject go)
                {
                    onBack();
                };
            }
        }
    }

    private string GetMessage(Chat chat)
    {
        if (chat.IsSys)
        {
            return chat.Message;
        }
        // The sender name is wrapped in 【】 and coloured by Sex, with one colour for true and
        // another for false, followed by the message in its own colour; system messages are
        // returned unformatted.
        return (chat.Sex ? "[54caff]【" + chat.Name + "】[-]：" : "[ffacf4]【" + chat.Name + "】[-]：")
                + "[fff799]" + chat.Message + "[-]";
    }

    private string GetPMessage(Chat chat)
    {
        // The same coloured name, followed by one phrase when isMe is true and a different one
        // otherwise.
        return (chat.Sex ? "[54caff]【" + chat.Name + "】[-]" : "[ffacf4]【" + chat.Name + "】[-]") + (chat.isMe ? "[fff799]说:[-]" : "[fff799]对你说:[-]");
    }

    public void DelThis()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Hides the row and clears its text without destroying it, so UIChatList can reuse it.
    /// </summary>
    public void UnActiveThis()
    {
        labMessage.text = string.Empty;
        gameObject.SetActive(false);
    }
}
