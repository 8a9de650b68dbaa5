/*
 * Holds a player summary received from the server and exposes it through IPlayer. Deserialize
 * reads every field from JSON and then builds maincard, a RoleCard made from staticid at the
 * player's level, which PlayerName uses to color the name by card quality.
 */
using UnityEngine;
using System;

public class UserSample : IJsonSerialize, IPlayer
{
    public int playerid;
    public string playername;
    public string icon;
    public int lv;
    public int viplv;
    public int classid;
    public CardJobType jobType;
    public int staticid;
    public int acceptflowernum;             //被赠送花朵数
    public int starranking;                 //互动排行榜
    public int bettleranking;               //战斗排行榜
    public string signature;                //个人签名
    public int teampower;                   //阵容努可
    public int singlepower;                 //重点武将努可
    public int guildExp;                    //公会贡献度
    public int guildID;
    public DateTime lastLoginTime; 
    public bool online;
    public RoleCard maincard;

    public bool IsCustomHeader
    {
        // True only when icon is exactly "custom".
        get { return icon == "custom"; }
    }
    public int PlayerID
    {
        get { return playerid; }
    }
    public RoleCard GetCard()
    {
        return maincard ; 
    }
    public string PlayerName
    {
        get
        {
            // Needs maincard, which is created only by Deserialize; the name comes back inside an
            // NGUI color tag.
            return "[" +maincard.GetQualityColor()+ "]" +playername + "[-]"; 
        }
    }  
    public string jobname
    {
        get
        {
            return CardJobName.GetJobName(jobType); 
        }
    }
    void Refresh()
    {
        maincard = new RoleCard(staticid); 
        maincard.Level = this.lv ;
    }
  
    public string GetSignature()
    {
        // An empty signature is shown as a default placeholder line.
        if (signature.Length == 0)
        {
            return "这家伙很懒,什么都没留下"; 
        }
        return this.signature;
    }
   
    public bool IsMe
    {
        get { return playerid == Global.GetInstance().user.playerid; }
    }
    #region Overrides of JsonSerialize

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        // Required keys are cast directly with no catch here, so a missing or mistyped key throws
        // to the caller.
        this.playerid = (int)jsondata ["playerId"];
        this.playername = jsondata ["name"].ToString();
        this.icon = jsondata ["icon"].ToString();
        this.lv = (int)jsondata ["level"];
        this.viplv = (int)jsondata ["vipLevel"];
        this.classid = (int)jsondata ["classId"];
        // classid is cast straight to CardJobType, so server class ids must follow that enum's
        // numbering.
        this.jobType = (CardJobType)classid; 
        this.staticid = (int)jsondata ["staticId"];
        this.online = (bool)jsondata["onLine"]; 
        acceptflowernum = (int)jsondata["acceptFlowerNum"];
        starranking = (int)jsondata["starRanking"];
        bettleranking = (int)jsondata["bettleRanking"];
        signature = jsondata["signature"].ToString();
        teampower = (int)jsondata["fightForce"];
        singlepower = (int)jsondata["mainHeroForce"];
        guildExp = (int)jsondata["guildExp"];
        // Optional keys keep their previous values when absent.
        if (jsondata.hasKey("lastLoginTime"))
        {
            lastLoginTime = Global.GetWebDate(jsondata["lastLoginTime"].ToString());
        }
        if (jsondata.hasKey("guildId"))
        {
            guildID = (int)jsondata["guildId"];
        }
        // Runs last because the card needs staticid and lv already read.
        Refresh(); 
    }
    #endregion
}
