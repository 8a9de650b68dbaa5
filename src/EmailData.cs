/*
 * Holds one mail read from server JSON and exposes its sender through IPlayer. Deserialize fills
 * the fields inside a single try block and turns attached gold and flowers into extra attachment
 * items. It then branches on the mail type. System mail (type 1) gets a fixed icon and takes its
 * text from content2. Other mail gets the sender's icon and card and parses content2 as a JSON
 * list of chat replies. Any exception is logged, leaving whatever fields were already filled.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MiniJSONYT;

public class EmailData : IJsonSerialize, IPlayer
{
    public int ID;
    public int fromID;
    public int toID;
    public string fromName;
    public string fromIcon;
    public int fromStaticID;
    public string contant;
    public int giveGold = 0;
    public int giveFlower = 0;
    public string attachment;
    public int emailType = 0; //1代表系统邮件
    public int emailState = 0;
    public TimeSpan outTime;
    public List<BagItem> attachmentList;
    public List<EmailChatItem> emailChatItemList;
    public bool isLoad = false;
    /// <summary>
    /// Built only for non-system mail. It stays null for system mail, so GetCard returns null
    /// there.
    /// </summary>
    private RoleCard fromCard;

    public EmailData()
    {

    }

    public bool HasUnRead
    {
        get { return emailState == (int)EmailState.UNREAD; }
    }

    public bool HasReceive
    {
        get { return emailState == (int)EmailState.HAVE_TOOK; }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            attachmentList = new List<BagItem>();
            emailChatItemList = new List<EmailChatItem>();
            ID = (int)jsondata["id"];
            fromID = (int)jsondata["fromId"];
            toID = (int)jsondata["toId"];
            fromName = jsondata["fromName"].ToString();
            if (jsondata["contant"] != null)
                contant = jsondata["contant"].ToString();
            attachmentList = JsonListBase<BagItem>.Deserializes(jsondata["attachment"] as List<object>);
            giveGold = (int)jsondata["gold"];
            if (giveGold != 0)
            {
                // Gold and flowers are appended as synthetic attachments, so they appear alongside
                // the real items. A value of 0 adds nothing.
                attachmentList.Add(StaticItem.GetGlodItem(giveGold));
            }
            giveFlower = (int)jsondata["flower"];
            if (giveFlower != 0)
            {
                attachmentList.Add(StaticItem.GetFlowerItem(giveFlower));
            }
            emailType = (int)jsondata["type"];
            if (emailType == 1)
            {
                fromIcon = GameConfigData.SystemIco;
            }
            else
            {
                fromIcon = jsondata["fromIcon"].ToString();
                fromStaticID = (int)jsondata["fromStaticId"];
                fromCard = new RoleCard(fromStaticID);
            }
            emailState = (int)jsondata["state"];
            // outTime arrives in milliseconds and is multiplied by 10000 to get TimeSpan ticks, so
            // 60000 becomes one minute.
            outTime = new TimeSpan(long.Parse(jsondata["outTime"].ToString())*10000L);
            if (emailType == 1)
            {
                // For system mail, content2, when present, replaces the text read from contant.
                if (jsondata["content2"] != null)
                    contant = jsondata["content2"].ToString();
            }
            else
            {
                string chatdata = jsondata["content2"].ToString();
                // content2 holds a JSON string that is parsed a second time. The replies are then
                // reversed, so their order is the opposite of the server's.
                var jsonchat = Json.Deserialize(chatdata) as List<object>;
                emailChatItemList  = EmailData.DeserializesChat(jsonchat);
                emailChatItemList.Reverse();
            }
        }
        catch (Exception ex)
        {
            Trace.Log(ex.Message+"; Data:"+ex.Data+";Source: "+ex.Source+";Source:"+ex.StackTrace+";InnerException:"+ex.InnerException);
        }
    }
    public static List<EmailChatItem> DeserializesChat(List<object> jsondata)
    {
        var dataList = new List<EmailChatItem>();
        // A null or empty list gives an empty list, never null.
        if (jsondata != null && jsondata.Count > 0)
        {
            jsondata.ForEach(jsonData =>
            {
                EmailChatItem bi = new EmailChatItem();
                bi.Deserialize(new MiniJsonData(jsonData));
                if (bi.ReplyContent != string.Empty)
                    dataList.Add(bi);
            });
        }
        return dataList;
    }

    public void ClearAttachment()
    {
        // Sets the raw state value 3 directly rather than an EmailState member.
        emailState = 3;
    }

    public bool IsCustomHeader
    {
        get { return fromIcon == "custom"; }
    }

    public int PlayerID
    {
        get { return fromID; }
    }

    public string PlayerName 
    {
        get { return fromName; }
    }

    public RoleCard GetCard()
    {
        return fromCard;
    }
}
