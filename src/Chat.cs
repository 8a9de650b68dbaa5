/*
 * Holds one chat message together with the sender's profile. Deserialize fills it from a server
 * JSON object and Serialize writes the same keys back out. IsSys, IsStar and isMe are not sent as
 * such but worked out while reading: a player id of zero, a Star guild role, and a "hasMe" value
 * of "1". Through IPlayer the sender can be shown like any other player, and GetCard builds its
 * RoleCard on first use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
public class Chat : IJsonSerialize,IPlayer
{
    public int NowCount;
    public DateTime PlayDate;
    public bool IsSys;//是否是系统消息
    public DateTime Time;//时间
    public int VipLv;//Vip等级
    public bool IsStar;//是星主
    public int Lv;//等级
    public bool Sex;//是否男性
    public string Name;//名字
    public string Message;//消息内容
    public int GuildID;//军团ID 加入系统广播用
    public int PlayID;//玩家id
    public int StaticID;//模型id
    public string HeadImg;//头像
    private RoleCard _PlayerCard;
    public int ShowCount;//展示次数
    public int SpancTime;//冷却时间
    public DateTime SendTime;
    public bool isMe = false;
    /// <summary>
    /// Read from "guildRole" by Deserialize and written back unchanged by Serialize. The
    /// constructor leaves it at the enum's default value.
    /// </summary>
    private GuildJobType jobType;

    /// <summary>
    /// Keeps the raw "timeStr" text so that Serialize can echo it exactly instead of reformatting
    /// SendTime.
    /// </summary>
    private string timeStr; //发言时间  2013-4-8 17:25:35
    private string hasMe = null; //是否为自己发的信息 1/null

    public Chat()
    {
    }
    /// <summary>
    /// 初始化 聊天
    /// </summary>
    /// <param name="PlayID">玩家ID</param>
    /// <param name="StaticID">玩家模型ID</param>
    /// <param name="HeadImg">玩家头像</param>
    /// <param name="Name">玩家名字</param>
    /// <param name="Sex">玩家性别</param>
    /// <param name="Lv">玩家等级</param>
    /// <param name="GuildID">玩家军团id</param>
    /// <param name="VipLv">Vip等级</param>
    public Chat(int PlayID,int StaticID,string HeadImg,string Name, bool Sex,int Lv, int GuildID,int VipLv)
    {
        // Sets profile data only. Message, the time fields and the guild role keep their defaults.
        this.PlayID = PlayID;
        this.StaticID = StaticID;
        this.HeadImg = HeadImg;
        this.Name = Name;
        this.Sex = Sex;
        this.Lv = Lv;
        this.GuildID = GuildID;
        this.VipLv = VipLv;
    }
    public void Deserialize(MiniJsonData jsondata)
    {
        // An exception, for example from a cast or from DateTime.Parse, stops the remaining
        // assignments and is only logged. Fields read before the failure keep their new values and
        // later ones keep their old values.
        try
        {
            PlayID = (int)jsondata["playerId"];
            IsSys = false;
            // A player id of zero marks a system broadcast.
            if (PlayID == 0)
            {
                IsSys = true;
            }
            GuildID = (int)jsondata["guildId"];
            Name = jsondata["playerName"].ToString();
            VipLv = (int)jsondata["vipLevel"];
            Lv = (int)jsondata["level"];
            Sex = jsondata["sex"].ToString() == "1" ? true : false;
            Message = jsondata["contant"].ToString();
            jobType = (GuildJobType)((int)jsondata["guildRole"]);
            IsStar = jobType == GuildJobType.Star ? true : false;
            // showCount and intervalTime are optional. When a key is absent, the previous value
            // stays.
            if (jsondata.hasKey("showCount"))
            {
                ShowCount = (int)jsondata["showCount"];
            }
            if (jsondata.hasKey("intervalTime"))
            {
                SpancTime = (int)jsondata["intervalTime"];
            }
            StaticID = (int)jsondata["staticId"];
            if (jsondata["icon"] != null)
            {
                HeadImg = jsondata["icon"].ToString();
            }
            if (jsondata.hasKey("timeStr") && jsondata["timeStr"] != null)
            {
                timeStr = jsondata["timeStr"].ToString();

                // Parsed with the current culture's rules. A text it cannot read throws and ends
                // up in the catch below.
                SendTime = DateTime.Parse(timeStr);
            }

            // Reset first so that an object reused for another message does not keep the earlier
            // flag.
            isMe = false;

            if (jsondata.hasKey("hasMe") && jsondata["hasMe"].ToString() == "1")
            {
                //自己发的就为true
                isMe = true;
            }
                
        }
        catch (Exception ex)
        {
            UnityEngine.Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);   
        }
    }
    public IDictionary Serialize()
    {
        //{playerId":10000001,"playerName":"玩家玩家",vipLevel":5,"level":5,"sex":"1","contant":"聊天内容","guildId":22324,"guildRole":4}
        Dictionary<string, object> dic = new Dictionary<string, object>();
        // showCount and intervalTime are not written, so reading this output back into a new
        // object leaves them at zero.
        dic["playerId"] = this.PlayID;
        dic["playerName"] = this.Name;
        dic["vipLevel"] = this.VipLv;
        dic["level"] = this.Lv;
        // Deserialize reads only "1" as male, so "2" round-trips as false.
        dic["sex"] = this.Sex ? "1" : "2";
        dic["contant"] = this.Message;
        dic["guildId"] = this.GuildID;
        dic["guildRole"] = (int)jobType;
        dic["icon"] = HeadImg;
        dic["staticId"] = StaticID;
        // Without a received text, SendTime is formatted with DateTime's default format. If
        // SendTime was never set, this is default(DateTime).
        if (string.IsNullOrEmpty(timeStr))
        {
            dic["timeStr"] = SendTime.ToString();
        }
        else
        {
            dic["timeStr"] = timeStr;
        }
        // Written as an empty string rather than null. Deserialize treats only "1" as true, so the
        // flag round-trips either way.
        dic["hasMe"] = isMe == true ? "1" : string.Empty;
        return dic;
    }
    #region IPlayer 成员
    /// <summary>
    /// 是否是自定义头像用来自定义头像
    /// </summary>
    public bool IsCustomHeader
    {
        get { return HeadImg == "custom"; }
    }
    /// <summary>
    /// 玩家ID
    /// </summary>
    public int PlayerID
    {
        get { return PlayID; }
    }
    /// <summary>
    ///玩家名字 
    /// </summary>
    public string PlayerName
    {
        get { return Name; }
    }
    /// <summary>
    /// 玩家卡牌
    /// </summary>
    public RoleCard GetCard()
    {
        // Created once from StaticID and then reused. Changing StaticID later does not rebuild the
        // card.
        if (_PlayerCard == null)
        {
            _PlayerCard = new RoleCard(this.StaticID);
        }
        return _PlayerCard;
    }
    #endregion
}
