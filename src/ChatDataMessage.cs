/*
 * Holds the client's chat caches as static lists and keeps them current by polling and sending
 * through NetManager. GetChatMsg and SendChat split each reply into world, guild, system and
 * private messages, trim and append them to the matching list, and hand the new messages for the
 * current channel to an OnPollChat callback. Guild and private history is restored from
 * GameDataManager on the first UpCache call and written back by SaveStarChat, using saved data
 * only when it was stored under the current player's ID. PopSysNote feeds queued system notes to
 * the UI one at a time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MiniJSONYT;

public class ChatDataMessage
{
    /// <summary>
    /// All chat caches are static and shared by every caller; new messages are appended at the end
    /// and trimming removes from the front.
    /// </summary>
    public static List<Chat> worldChatList = new List<Chat>();
    public static List<Chat> starChatList = new List<Chat>();
    public static List<Chat> sysChatList = new List<Chat>();

    /// <summary>
    /// 私聊消息
    /// </summary>
    public static List<Chat> privateChatList = new List<Chat>();

    /// <summary>
    /// 聊天用户
    /// </summary>
    public static List<Chat> charUsers = new List<Chat>();

    /// <summary>
    /// Taken from hornGold in each poll reply.
    /// </summary>
    public static int speakerGold = 0;

    /// <summary>
    /// hasStarChats and hasPriChats are set when a poll brings new guild or private messages;
    /// nothing in this class clears them.
    /// </summary>
    public static bool hasStarChats = false;

    public static bool hasPriChats = false;

    /// <summary>
    /// Time of the last chat reply, polled or sent; GetChatMsg skips the request until LoadTimeChat
    /// seconds have passed since then, unless the world list is empty.
    /// </summary>
    private static DateTime chatUpDate;

    /// <summary>
    /// hasLoadDate and hasPLoadDate record whether the saved guild and private history has been
    /// loaded, so UpCache reads it only once.
    /// </summary>
    private static bool hasLoadDate = false;

    private static bool hasPLoadDate = false;

    private static OTimer gTime;

    public static void StopPoll()
    {
        if (gTime != null)
        {
            gTime.DelThis();
            gTime = null;
        }
    }

    public static void GetChatMsg(ChatType channel, bool starPoll, OnFinish onBack, OnPollChat onPollChat)
    {
        // When the request is skipped the caller still gets onBack(true), and the poll callback is
        // not called.
        if (isLoad(worldChatList, chatUpDate))
        {
            NetManager.GetChatMsg(MonoMainScene.mono, (receive) =>
            {
                chatUpDate = DateTime.Now;
                if (receive.isComplate)
                {
                    speakerGold = (int)receive.body["hornGold"];
                    List<Chat> newWorldChat = JsonListBase<Chat>.Deserializes(receive.body["worldMsg"] as List<object>);
                    List<Chat> newStarChat = ChatDeserializes(receive.body["guildMsg"] as List<object>);
                    List<Chat> newSysChat = JsonListBase<Chat>.Deserializes(receive.body["sysMsg"] as List<object>);
                    List<Chat> newPlayChat = JsonListBase<Chat>.Deserializes(receive.body["playerMsg"] as List<object>);
                    if (newWorldChat.Count > 0)
                    {
                        WorldUpCache(worldChatList, newWorldChat);
                    }
                    // The first reply calls UpCache even with no new messages, which triggers the
                    // loading of saved history.
                    if (newStarChat.Count > 0 || !hasLoadDate)
                    {
                        UpCache(newStarChat, true);
                    }
                    if (newPlayChat.Count > 0 || !hasPLoadDate)
                    {
                        UpCache(newPlayChat, false);
                    }
                    if(newStarChat.Count>0)
                    {
                        hasStarChats = true;
                    }
                    if(newPlayChat.Count>0)
                    {
                        hasPriChats = true;
                    }
                    // Saving happens only when new guild or private messages arrived.
                    if(newStarChat.Count > 0 || newPlayChat.Count > 0)
                    {
                        if(hasLoadDate)
                        {
                            ChatDataMessage.SaveStarChat();
                        }
                    }
                    if (newSysChat.Count > 0)
                    {
                        WorldUpCache(sysChatList, newSysChat);
                    }
                    // The system note UI is prompted whenever notes are queued, not only when new
                    // ones came in.
                    if (sysChatList.Count > 0)
                    {
                        InfoUIHelper.ShowSysNote();
                    }
                    // With starPoll the timer takes over delivery and this batch is not passed to
                    // onPollChat; otherwise channel value 0 gets the world messages, Star the
                    // guild messages and any other channel the private ones.
                    if (starPoll)
                    {
                        StartGTime(channel, onPollChat);
                    }
                    else if (onPollChat != null)
                    {
                        if ((int)channel == 0)
                        {
                            onPollChat(newWorldChat, false);
                        }
                        else if (channel == ChatType.Star)
                        {
                            onPollChat(newStarChat, false);
                        }
                        else
                        {
                            onPollChat(newPlayChat, false);
                        }
                    }
                    if (onBack != null)
                    {
                        onBack(true);
                    }
                }
                else if (onBack != null)
                {
                    onBack(false);
                }
            });
        }
        else if (onBack != null)
        {
            onBack(true);
        }
    }

    /// <summary>
    /// Sends a message, passing the recipient's PlayerID when user is given and 0 otherwise. The
    /// reply carries the same four message lists as a poll and is merged the same way, except that
    /// UpCache runs only for non-empty lists.
    /// </summary>
    public static void SendChat(ChatType channel, string message, Chat user, OnPollChat onPollChat)
    {
        NetManager.SendChat(MonoMainScene.mono, message, channel, user != null ? user.PlayerID : 0, (receive) =>
        {
            chatUpDate = DateTime.Now;
            if (receive.isComplate)
            {
                List<Chat> newWorldChat = JsonListBase<Chat>.Deserializes(receive.body["worldMsg"] as List<object>);
                List<Chat> newStarChat = ChatDeserializes(receive.body["guildMsg"] as List<object>);
                List<Chat> newSysChat = JsonListBase<Chat>.Deserializes(receive.body["sysMsg"] as List<object>);
                List<Chat> newPlayChat = JsonListBase<Chat>.Deserializes(receive.body["playerMsg"] as List<object>);
                if (newWorldChat.Count > 0)
                {
                    WorldUpCache(worldChatList, newWorldChat);
                }
                if (newSysChat.Count > 0)
                {
                    WorldUpCache(sysChatList, newSysChat);
                }
                if (sysChatList.Count > 0)
                {
                    InfoUIHelper.ShowSysNote();
                }
                if (newStarChat.Count > 0)
                {
                    UpCache(newStarChat, true);
                }
                if (newPlayChat.Count > 0)
                {
                    UpCache(newPlayChat, false);
                }
                if ((int)channel == 0)
                {
                    onPollChat(newWorldChat, false);
                }
                else if (channel == ChatType.Star)
                {
                    onPollChat(newStarChat, false);
                }
                else
                {
                    onPollChat(newPlayChat, false);
                }
            }
        });
    }

    /// <summary>
    /// Replaces any running poll timer; each tick calls GetChatMsg with starPoll false, so the
    /// ticks do not start new timers.
    /// </summary>
    private static void StartGTime(ChatType channel, OnPollChat onPollChat)
    {
        if (gTime != null)
        {
            gTime.DelThis();
        }
        gTime = OTimer.AddTimer(MonoMainScene.mono, Global.GetInstance().gameConfigData.LoadTimeChat * 1000, 0, (arg) =>
         {
             GetChatMsg(channel, false, null, onPollChat);
         }, true);
    }

    public static void WorldUpCache(List<Chat> worldChatList, List<Chat> chats)
    {
        int maxCacheChatCount = Global.GetInstance().gameConfigData.MaxChatCacheCount;
        // removeCount trims a full list so the new batch fits the maximum: with a maximum of 50,
        // 50 cached and 5 new, 50 - (50 - 5) = 5 are removed and 50 remain. A list below the
        // maximum is not trimmed, and when removeCount is not below the list length nothing is
        // removed before appending.
        int removeCount = worldChatList.Count >= maxCacheChatCount ? (worldChatList.Count - (maxCacheChatCount - chats.Count)) : 0;
        if (removeCount > 0)
        {
            if (worldChatList.Count > removeCount)
            {
                worldChatList.RemoveRange(0, removeCount);
            }
        }
        worldChatList.AddRange(chats);
    }

    public static void WorldUpCache(List<Chat> worldChatList, Chat chat)
    {
        int maxCacheChatCount = Global.GetInstance().gameConfigData.MaxChatCacheCount;
        // Drops the oldest entry once the list has reached the maximum; when the list holds no
        // more than one entry it is cleared instead.
        int removeCount = worldChatList.Count >= maxCacheChatCount ? 1 : 0;
        if (removeCount > 0)
        {
            if (removeCount < worldChatList.Count)
            {
                worldChatList.RemoveRange(0, removeCount);
            }
            else
            {
                worldChatList.Clear();
            }
            
        }
        worldChatList.Add(chat);
    }

    /// <summary>
    /// Loads saved guild and private history on the first call before merging, so new messages land
    /// after it. Private messages also update charUsers, the saved ones included.
    /// </summary>
    public static void UpCache(List<Chat> chats, bool isStar)
    {
        if (!hasLoadDate)
        {
            hasLoadDate = true;
            LoadStarChat();
        }
        if (!hasPLoadDate)
        {
            hasPLoadDate = true;
            LoadPrivateChat();
            UpChatUsers(privateChatList);
        }
        List<Chat> chatCache;
        if (isStar)
        {
            chatCache = starChatList;
        }
        else
        {
            chatCache = privateChatList;
        }
        int maxCacheChatCount = MaxChatCount();
        // Same trim as WorldUpCache, except that the list is cleared when removeCount reaches its
        // length.
        int removeCount = chatCache.Count >= maxCacheChatCount ? (chatCache.Count - (maxCacheChatCount - chats.Count)) : 0;
        if (removeCount > 0)
        {
            if (removeCount < chatCache.Count)
            {
                chatCache.RemoveRange(0, removeCount);
            }
            else
            {
                chatCache.Clear();
            }
        }
        chatCache.AddRange(chats);
        if (!isStar)
        {
            UpChatUsers(chats);
        }
    }

    /// <summary>
    /// Keeps one entry per player with the most recent last: a match removes the old entry and
    /// appends the new chat, while an unmatched chat is appended unless it comes from the current
    /// player.
    /// </summary>
    public static void UpChatUsers(List<Chat> chats)
    {
        bool isNew;
        Chat c;
        foreach (Chat chat in chats)
        {
            isNew = false;
            for (int i = 0; i < charUsers.Count; i++)
            {
                c = charUsers[i];
                if (c.PlayerID == chat.PlayID)
                {
                    isNew = true;
                    charUsers.Remove(c);
                    charUsers.Add(chat);
                    break;
                }
            }
            if (!isNew && chat.PlayID != Global.GetInstance().user.playerid)
                charUsers.Add(chat);
        }
    }

    /// <summary>
    /// Copies the sender fields of chat into a new Chat with the given message, the current local
    /// time and isMe set.
    /// </summary>
    public static Chat ChangeChat(Chat chat, string message)
    {
        return new Chat(chat.PlayID, chat.StaticID, chat.HeadImg, chat.Name, chat.Sex, chat.Lv, chat.GuildID, chat.VipLv)
        {
            Message = message,
            SendTime = DateTime.Now,
            isMe = true
        };
    }

    public static int MaxChatCount()
    {
        return Global.GetInstance().gameConfigData.MaxChatCacheCount;
    }

    private static bool isLoad(System.Collections.IList list, DateTime lastData)
    {
        return list.Count == 0 || CanLoad(lastData);
    }

    /// <summary>
    /// True once LoadTimeChat seconds have passed since lastdate; with a value of 10, a reply at
    /// time t allows a new request only after t plus 10 seconds.
    /// </summary>
    public static bool CanLoad(DateTime lastdate)
    {
        lastdate = lastdate.AddSeconds(Global.GetInstance().gameConfigData.LoadTimeChat);
        return DateTime.Now > lastdate;
    }

    /// <summary>
    /// Serializes the guild and private lists and stores them with the current player's ID; when
    /// only one list has entries, the other field is saved as null.
    /// </summary>
    public static void SaveStarChat()
    {
        string s = null;
        string k = null;
        if (starChatList.Count > 0)
        {
            List<object> cs = new List<object>();
            foreach (Chat chat in starChatList)
            {
                cs.Add(chat.Serialize());
            }
            s = Json.Serialize(cs);
        }
        if (privateChatList.Count > 0)
        {
            List<object> cs = new List<object>();
            foreach (Chat chat in privateChatList)
            {
                cs.Add(chat.Serialize());
            }
            k = Json.Serialize(cs);
        }
        if (s != null || k != null)
        {
            GameDataManager.GetInstance().gameData.chatJsonData = s;
            GameDataManager.GetInstance().gameData.privtaChatJsonData = k;
            GameDataManager.GetInstance().gameData.PlayID = Global.GetInstance().user.playerid;
            GameDataManager.GetInstance().Save();
        }
    }

    /// <summary>
    /// Only restores history saved under the current player's ID; parse failures are ignored and
    /// leave the list unchanged.
    /// </summary>
    public static void LoadStarChat()
    {
        try
        {
            if (HasUserCache())
            {
                string json = GameDataManager.GetInstance().gameData.chatJsonData;
                if (!string.IsNullOrEmpty(json))
                {
                    List<Chat> cs = ChatDeserializes(Json.Deserialize(json) as List<object>);
                    starChatList = cs;
                }
            }
        }
        catch
        {
            
        }
    }

    public static void LoadPrivateChat()
    {
        try
        {
            if (HasUserCache())
            {
                string json = GameDataManager.GetInstance().gameData.privtaChatJsonData;
                if (!string.IsNullOrEmpty(json))
                {
                    List<Chat> cs = JsonListBase<Chat>.Deserializes(Json.Deserialize(json) as List<object>);
                    privateChatList = cs;
                }
            }
        }
        catch
        {

        }
    }

    private static bool HasUserCache()
    {
        return GameDataManager.GetInstance().gameData.PlayID == Global.GetInstance().user.playerid;
    }

    /// <summary>
    /// Keeps messages with GuildID 0 or the player's own guild; null or empty input gives an empty
    /// list.
    /// </summary>
    public static List<Chat> ChatDeserializes(List<object> jsondata)
    {
        List<Chat> dataList = new List<Chat>();
        if (jsondata != null && jsondata.Count > 0)
        {
            jsondata.ForEach((jsonData) =>
            {
                Chat item = new Chat();
                item.Deserialize(new MiniJsonData(jsonData));
                if (item.GuildID == 0 || item.GuildID == Global.GetInstance().user.guildID)
                    dataList.Add(item);
            });
        }
        return dataList;
    }

    /// <summary>
    /// Returns the next system note to show, or an empty string when none is due. A note with
    /// ShowCount above 0 shows once every SpancTime seconds, leaves the queue on the showing where
    /// NowCount reaches ShowCount, and from its second showing on is also copied into world chat,
    /// so ShowCount 3 means three showings and two copies. A note with ShowCount 0 or less is
    /// removed and returned once.
    /// </summary>
    public static string PopSysNote()
    {
        if (sysChatList.Count == 0)
            return string.Empty;
        Chat chat = sysChatList[0];
        if (chat.ShowCount > 0)
        {
            if (chat.PlayDate.AddSeconds(chat.SpancTime) < DateTime.Now)
            {
                chat.PlayDate = DateTime.Now;
                chat.NowCount ++;
                if (chat.NowCount == chat.ShowCount)
                {
                    sysChatList.RemoveAt(0);
                }
                if (chat.NowCount > 1)
                {
                    WorldUpCache(worldChatList, chat);
                }
            }
            else
            {
                return string.Empty;
            }
        }
        else
        {
            sysChatList.RemoveAt(0);
        }
        // System notes get a coloured system prefix in front of the message text.
        string msg = (chat.IsSys ? "[ffcc00]系统：[-]" : string.Empty) + chat.Message;
        return msg;
    }

    public delegate void OnPollChat(List<Chat> chatList, bool isRefersh);
}
