/*
 * Holds the client's copy of player state, built from server JSON, and answers UI questions about
 * it. User keeps the profile, currencies, stamina and unlocked features; the other classes hold
 * account, stage progress, daily activity, check-in, mail, friend, helper and tree data. Most
 * classes follow one pattern: a Load method sends a NetManager request, passes the response body
 * (or a part of it) to Deserialize on success, and reports the result through a bool callback.
 * Stamina is worked out on read: every access to sp runs DeterSP, which adds points for each 360
 * seconds of server time since stamServerTime. UserCopy takes the current User from Global when it
 * deserializes, then compares its own chapter, copy and level ids with configuration data to
 * decide what is open and how each entry is shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 玩家信息数据
/// </summary>
public class User : IPlayer
{
    //用户ID
    public int             playerid;
    /// <summary>
    /// Created from staticid in DeserializeBaseData only while still null. PlayerName reads its
    /// quality colour, so it must be set before PlayerName is used.
    /// </summary>
    public RoleCard        maincard; //代表号数据

    public string          name;     //名称

    ///<summary>精力（可战斗两次时消耗精力1，精力除以2向下取整就是可战斗的次数）</summary>
    public int             sp
    {
        // Reading sp first runs DeterSP, so any read can add regenerated points and move
        // stamServerTime forward. hasSP, IsMaxSp, spLimit, GetSpRate, ToSpString and CanDecSp all
        // go through here.
        get
        {
            DeterSP();
            return _sp;
        }
        // Writing does not run regeneration; it only saves the previous stored value in lastSp.
        // After the constructor sets 100, lastSp is 0.
        set
        {
            lastSp = _sp;
            _sp    = value;
        }
    }
    /// <summary>
    /// Raw stamina with no regeneration applied; DeterSP tests and returns this field directly.
    /// </summary>
    private int            _sp;

    public int             lastSp = 0;

    /// <summary>
    /// Server time from which the next regeneration step is counted. MinValue means unset, and
    /// DeterSP then starts it from the heartbeat's _serverTime.
    /// </summary>
    public DateTime        stamServerTime = DateTime.MinValue;

    /// <summary>
    /// 6 × 60 × 10,000,000 ticks is 360 seconds, the time DeterSP needs for one stamina point.
    /// </summary>
    public TimeSpan        stamRestoreTime = new TimeSpan(6 * 60 * 10000000L);

    ///<summary>精力上限</summary>
    private int             maxsp;

    ///<summary>当前剩余包裹数量</summary>
    public int             bagCount;

    /// <summary>
    /// Compared with bagCount by hasBagCount; both come from the base-data load.
    /// </summary>
    public int             maxBagCount;

    ///<summary>等级</summary>
    public int             lv;

    ///<summary>经验</summary>
    public int             exp;

    /// <summary>
    /// Starts at Int32.MaxValue, so GetExpRate stays near 0 until the server value arrives.
    /// </summary>
    public int             nextexp;

    ///<summary>银两</summary>
    public int             money;

    ///<summary>珍魂</summary>
    public int             gold;

    ///<summary>系统金币</summary>
    public int             vgold;

    ///<summary>第一个字代表h是头文件头像，C是自定义头像
    ///第二个字代表孔雀的位置
    ///第三个字代表猪八戒的位置
    ///</summary>
    public string          headimg;

    ///<summary>vipifno</summary>
    public int             viplv;

    ///<summary>最近的城镇id</summary>
    public int             lasttownid;

    /// <summary>
    /// True only when headimg is exactly "custom"; any other value, including the empty default,
    /// counts as not custom.
    /// </summary>
    public bool            IsCustomHeader
    {
        get
        {
            return headimg == "custom";
        }
    }

    public int                  PlayerID
    {
        get
        {
            return playerid;
        }
    }

    public RoleCard              GetCard()
    {
        return maincard;
    }

    public string                PlayerName
    {
        get
        {
            // Wraps name in a bracketed colour tag taken from maincard's quality and closes it
            // with "[-]"; maincard must be non-null.
            return "[" + maincard.GetQualityColor() + "]" + name + "[-]";
        }
    }

    ///<summary>签名/格言</summary>
    public string          signature;

    /// <summary>
    /// An empty signature is replaced by fixed placeholder text. signature starts as String.Empty
    /// and is refilled by DeserializeBaseData.
    /// </summary>
    public string          GetSignature()
    {
        if (signature.Length == 0)
        {
            return "这家伙很懒,什么都没留下";
        }
        return signature;
    }

    ///<summary>当前已经开启的功能的Enum记录</summary>
    public List<OpenFunType>       openFuns;
    
    ///<summary>玩家本次登录所开启的全部功能</summary>
	public List<OpenFunType>       newOpenFuns;
    
    public int             flowernum;    //鲜花

    public int             acceptflowernum; //接收鲜花数量

    public int             classid;

    public int             staticid;

    //排名
    public int             ranking;

    //竞技场排名
    public int             bettleranking;

    ///<summary>队伍战斗力</summary>
    public int             teampower;

    ///<summary>好友地点</summary>
    public int             friendLocation;

    ///<summary>神通心法等级</summary>
    public int             matrixMethodId;

    ///<summary>灵石心法等级</summary>
    public int             matrixMethodId2;

    ///<summary>灵玉心法等级</summary>
    public int             matrixMethodId3;

    ///<summary>声望</summary>
    public int             prestige;

    ///<summary>神通战魂</summary>
    public int             shenTongPoint;

    ///<summary>灵玉战魄</summary>
    public int             lingYuPoint;

    ///<summary>VIP积分</summary>
    public int             vipExp;

    ///<summary>是否为一元礼包</summary>
    public int             firstPay;

    ///<summary>公会ID</summary>
    public int             guildID;

    ///<summary>喇叭数量</summary>
    public int             speaker;

    ///<summary>邮件数量</summary>
    public int             emailCount;

    ///<summary>最大好友数</summary>
    public int             maxFriendCount;

    /// <summary>
    /// innEnergy and inEnergyMax are filled from the "energy" and "energyMax" keys at the end of
    /// the base-data load.
    /// </summary>
    public int             innEnergy;

    public int             inEnergyMax;

    /// <summary>
    /// Set from the load only when the "dan" key is present, otherwise it keeps its earlier value;
    /// CanDecDan compares against it.
    /// </summary>
    public int             dan;

    ///<summary>
    /// 玩家作息状态 workTime.time.Minute == 随机数
    /// </summary>
    public DateTime        workTime;

    /// <summary>
    /// Fills placeholder values that DeserializeBaseData later overwrites. bagCount, maxBagCount,
    /// guildID, vipExp and lasttownid stay 0. openFuns and maincard stay null, so IsOpenFun and
    /// PlayerName need that load first.
    /// </summary>
    public User()
    {
        name = "玩家甲&玩家乙";
        sp    = 100;
        maxsp = 120;
        lv = 1;
        viplv = 0;
        exp = 20;
        money = 2597758;
        gold = 10;
        vgold = 20;
        headimg = String.Empty;
        playerid = 0;

        nextexp = Int32.MaxValue;
        signature = String.Empty;

        flowernum = 0;
        acceptflowernum = 0;
        classid = 0;
        staticid = 0;
        ranking = 0;
        bettleranking = 0;
        teampower = 0;
        friendLocation = 0;
        matrixMethodId = 1;
        matrixMethodId2 = 1;
        matrixMethodId3 = 1;
        lingYuPoint = 0;
        shenTongPoint = 0;
        prestige = 0;
        firstPay = 0;
        speaker = 0;
        emailCount = 0;
        maxFriendCount = 99;
        innEnergy = 0;
        inEnergyMax = 0;
        dan = 0;
    }

    /// <summary>
    /// True while bagCount is below maxBagCount; with both still 0 before a load it is false.
    /// </summary>
    public bool         hasBagCount
    {
        get
        {
            return bagCount < maxBagCount;
        }
    }

    /// <summary>
    /// Reads sp, so regeneration is applied before comparing; a cost equal to sp passes.
    /// </summary>
    public bool         hasSP(int use)
    {
        return sp  >= use;
    }

    public bool         IsMaxSp()
    {
        return sp >= maxsp;
    }

    /// <summary>
    /// Points missing up to the cap. It is negative when sp is above maxsp: 125 with maxsp 120
    /// gives -5.
    /// </summary>
    public int         spLimit
    {
        get
        {
            return maxsp - sp;
        }
    }

    public string       jobname
    {
        get
        {
            // Casts classid straight to CardJobType, so the name comes from whatever job that
            // number maps to.
            return CardJobName.GetJobName((CardJobType)classid);
        }
    }

    /// <summary>
    /// Each key is read with a direct cast. Only maxFriendCount, workEtime and dan are guarded by
    /// hasKey, and they keep their earlier values when absent.
    /// </summary>
    public void     DeserializeBaseData(MiniJsonData jsondata)
    {

        Trace.Log("DeserializeBaseData");

        playerid      = (int)jsondata["playerId"];
        name          = jsondata["name"].ToString();
        headimg       = jsondata["icon"].ToString();
        lv            = (int)jsondata["level"];
        exp           = (int)jsondata["exp"];
        nextexp       = (int)jsondata["levelUpExp"];
        viplv         = (int)jsondata["vipLevel"];
        vipExp        = (int)jsondata["vipExp"];
        vgold         = (int)jsondata["sysGold"];
        gold          = (int)jsondata["userGold"];
        money         = (int)jsondata["silver"];
        // stam goes through the setter, so lastSp takes the previous stored stamina; maxsp is read
        // on the next line.
        sp            = (int)jsondata["stam"];
        maxsp         = (int)jsondata["levelMaxStam"];
        lasttownid    = (int)jsondata["townId"];
        signature     = jsondata["signature"].ToString();
        flowernum     = (int)jsondata["flowerNum"];
        acceptflowernum = (int)jsondata["acceptFlowerNum"];
        classid       = (int)jsondata["classId"];

        staticid      = (int)jsondata["staticId"];
        ranking       = (int)jsondata["starRanking"];
        bettleranking = (int)jsondata["bettleRanking"];
        teampower     = (int)jsondata["fightForce"];
        friendLocation = (int)jsondata["friendLocation"];
        matrixMethodId = (int)jsondata["matrixMethodId"];
        matrixMethodId2 = (int)jsondata["matrixMethodId2"];
        matrixMethodId3 = (int)jsondata["matrixMethodId3"];
        prestige         = (int) jsondata["prestige"];
        shenTongPoint         = (int) jsondata["mainSkillExp"];
        lingYuPoint         = (int) jsondata["heroSkillExp"];
        firstPay = (int)jsondata["firstPay"];
        guildID = (int)jsondata["guildId"];
        speaker = (int)jsondata["hornCount"];
        bagCount = (int)jsondata["bagCount"];
        maxBagCount = (int)jsondata["maxBagCount"];
        if (jsondata.hasKey("maxFriendCount"))
        {
            maxFriendCount = (int)jsondata["maxFriendCount"];
        }
        if (jsondata.hasKey("workEtime"))
        {
            string _time = jsondata["workEtime"].ToString();
            // An empty workEtime string resets workTime to DateTime.MinValue; a missing key leaves
            // the previous workTime in place.
            if (_time != string.Empty)
            {
                workTime = Global.GetWebDate(jsondata["workEtime"].ToString());
            }
            else
            {
                workTime = DateTime.MinValue;
            }
        }
        // openStr is cast straight to string. A fresh openFuns list is made before parsing, so a
        // full load replaces the unlocked features instead of appending to them.
        var fun = (string) jsondata["openStr"];
        
        openFuns = new List<OpenFunType>();
        UpdataOpenFuns(fun, false);

        // The main card is built from staticid only the first time; later loads keep the existing
        // RoleCard even if staticId differs.
        if (maincard == null)
        {
            maincard   = new RoleCard(staticid);
        }

        //加载用户配置
        UserConfigMgr.GetInstance().SetNetConfigKey((UserConfig_Key)(int)jsondata["setting"]);

        Trace.Log("DeserializeBaseDataOver");

        // Restarting the regeneration clock here means points are counted from this load, with
        // stam as the starting value.
        stamServerTime = GameHeartMgr.GetInstance()._serverTime;

        innEnergy = (int)jsondata["energy"];
        inEnergyMax = (int)jsondata["energyMax"];
        if (jsondata.hasKey("dan"))
        {
            dan = (int)jsondata["dan"];
        }
    }

    /// <summary>
    /// 更新用户开启的功能列表.
    /// </summary>
    /// <param name="openStr"></param>
    /// <param name="isUp">If set to <c>true</c> is up.</param>
    public void UpdataOpenFuns(string openStr, bool isUp)
    {
		// Adds each id in a comma-separated list to openFuns without clearing it. For "3,,7," the
		// empty pieces are skipped and 3 and 7 are parsed. With isUp, the ids added by this call
		// are also collected in a new newOpenFuns list. A null or empty string leaves both lists
		// untouched.
		if (!string.IsNullOrEmpty(openStr))
		{
			var openIds = openStr.Split(new char[]{','});
			
			if (isUp)
			{
				newOpenFuns = new List<OpenFunType>();
			}
			
			for (int i = 0; i < openIds.Length; i++)
			{
				var funId = openIds[i];
				if (funId != string.Empty)
				{
					// int.Parse throws on a piece that is not a number; ids parsed before it have
					// already been added.
					int intFunId = int.Parse(funId);

                    //不存在的功能
                    if(Global.GetInstance().openFunData.GetOpenFun(intFunId) == null)
                    {
                        continue;
                    }

                    OpenFunType type = (OpenFunType)intFunId;
					openFuns.Add(type);
					
					if(isUp)
					{
						newOpenFuns.Add(type);
					}
				}
			}
		}
    }

    /// <summary>
    /// 检查玩家是否已经开启了某功能.
    /// </summary>
    /// <param name="type">Type.</param>
    public bool IsOpenFun(OpenFunType type)
    {
        // Linear scan over openFuns, which must already exist; DeserializeBaseData creates it.
        foreach (var fun in openFuns)
        {
            if (fun == type) 
                return true;
        }

        return false;
    }

    /// <summary>
    /// Adds one stamina point per full 360-second step since stamServerTime. Example: the server
    /// clock is 810 s past stamServerTime, so with the added second the gap is 811 s and addInt is
    /// 2. stamServerTime then moves forward 720 s, leaving 90 s toward the next point, and 2 points
    /// are added up to the cap. The clock advances even when stamina is already full, so time spent
    /// at maxsp earns nothing.
    /// </summary>
    public int DeterSP()
    {
        if (stamServerTime == DateTime.MinValue)
        {
            stamServerTime = GameHeartMgr.GetInstance()._serverTime;
        }

        //向上取整，理论上不会超过最大
        var intervalTime = (GameHeartMgr.GetInstance().ServerTime.AddSeconds(1) - stamServerTime);

        if (intervalTime >= stamRestoreTime)
        {
            var addInt = (int)(intervalTime.TotalSeconds / stamRestoreTime.TotalSeconds);
            stamServerTime = stamServerTime.AddSeconds(stamRestoreTime.TotalSeconds * addInt);
            // addInt is added only while _sp is still below maxsp, and the result is capped at
            // maxsp.
            if (_sp < maxsp)
            {
                // Reading sp here re-enters DeterSP. stamServerTime has already moved, so the
                // inner call sees less than one step while ServerTime is unchanged, and returns
                // _sp.
                sp = Math.Min(sp + addInt, maxsp);
            }
        }

        return _sp;
    }

    public string           ToMoneyString()
    {
        return TextFormatHelper.FormatMoneyText(money);
    }

    /// <summary>
    /// Formats the combined gold plus vgold, the same total CanDecGold checks.
    /// </summary>
    public string           ToAllGoldString()
    {
        return TextFormatHelper.FormatMoneyText(GetAllGold());
    }

    public string           ToGoldString()
    {
        return TextFormatHelper.FormatMoneyText(gold);
    }

    public string           ToVGoldString()
    {
        return TextFormatHelper.FormatMoneyText(vgold);
    }

    public int           GetAllGold()
    {
        return gold+vgold;
    }

    /// <summary>
    /// The parameter gold hides the field, so this compares the requested amount with gold + vgold.
    /// With gold 10 and vgold 20, a cost of 25 passes.
    /// </summary>
    public bool         CanDecGold(int gold)
    {
        return gold <= GetAllGold();
    }

    public bool         CanDecMoney(int money)
    {
        return money <= this.money;
    }

    public bool         CanDecDan(int dan)
    {
        return dan <= this.dan;
    }

    /// <summary>
    /// Fraction of the level's experience, capped at 1. Before a load nextexp is Int32.MaxValue, so
    /// the result is about 0.
    /// </summary>
    public float         GetExpRate()
    {
        return Mathf.Min(1.0f, (float)(exp)/(float)(nextexp));
    }

    public string       ToExpString()
    {
        return exp + "/" + nextexp;
    }

    /// <summary>
    /// Slots 0 to 2 are always open. Slot 3 needs level 27 or more (lv &gt; 26), and slots 4 and up
    /// need level 34 or more. This matches GetTeamMaxNum's counts of 3, 4 and 5.
    /// </summary>
    public bool     GetTeamPosOpen(int pos)
    {
        //挂机也开了
        if (pos < 3)
        {
            return true;
        }
        if(pos == 3)
        {
            //26级开启
            return lv > 26;
        }
        //33级开启
        return lv > 33;
    }

    public int      GetTeamMaxNum()
    {
        if (lv > 33)
        {
            return 5;
        }
        if (lv > 26)
        {
            return 4;
        }
        return 3;
    }

    /// <summary>
    /// Not clamped, so sp above maxsp gives more than 1: 132 with maxsp 120 gives 1.1.
    /// </summary>
    public float         GetSpRate()
    {
        return (float)sp / (float)maxsp;
    }

    public string       ToSpString()
    {
        return sp + "/" + maxsp;
    }

    /// <summary>
    /// Reads sp, so regeneration runs first; this gives the same answer as hasSP.
    /// </summary>
    public bool         CanDecSp(int decsp)
    {
        return decsp <= sp;
    }
}

/// <summary>
/// 用户本地登录注册信息
/// </summary>
public class UserPrefs
{
    private string userName;
    private string password;

    public string UserName
    {
        get { return userName; }
        set { userName = value; }
    }
    public string Password
    {
        get { return password; }
        set { password = value; }
    }

    /// <summary>
    /// Stores both values as given; the properties only read and replace them.
    /// </summary>
    public UserPrefs(string UserName, string Password)
    {
        this.userName = UserName;
        this.password = Password;
    }
}

/// <summary>
/// 用户帐号信息
/// </summary>
public class UserAcc : IJsonSerialize
{
    public int userid;
    public string sessionId;
    public string nickname;
    public string username;
    public string password;
    public string imei;
    public string sex;
    public string email;
    public bool regstate;
    public bool hasBindAcc;

    public int lastLoginServerId;

    public List<string> randomNameList;
    public string hisServerInfo;
    public List<UserServerAcc> userServerAccs;    

    /// <summary>
    /// userid and lastLoginServerId start at -1 and the strings start empty. userServerAccs and
    /// hisServerInfo stay null until Deserialize finds a non-empty hisServerInfo.
    /// </summary>
    public UserAcc()
    {
        userid = -1;
        sessionId = string.Empty;
        nickname = string.Empty;
        username = string.Empty;
        password = string.Empty;
        imei = string.Empty;
        sex = string.Empty;
        email = string.Empty;
        regstate = false;
        hasBindAcc = false;
        lastLoginServerId = -1;
        randomNameList = new List<string>();
    }

    /// <summary>
    /// Takes names from the front of randomNameList and removes each one, so repeated calls return
    /// successive names. Returns an empty string once the list is empty.
    /// </summary>
    public string GetRandomName()
    {
        if (randomNameList.Count == 0)
        {
            return string.Empty;
        }
        var result = randomNameList[0];
        randomNameList.RemoveAt(0);
        return result;
    }

    /// <summary>
    /// Appends to the existing list instead of replacing it, converting each element with ToString.
    /// </summary>
    public void DeserializeName(List<object> jsondata)
    {
        for (int i = 0; i < jsondata.Count; i++)
        {
            randomNameList.Add(jsondata[i].ToString());
        }
    }

    /// <summary>
    /// regState, userId, userName and lastLoginServerId are read without checks. bindState and
    /// hisServerInfo are optional and keep their earlier values when missing.
    /// </summary>
    public void Deserialize(MiniJsonData jsondata)
    {
        regstate = (bool)jsondata["regState"];
        userid = (int)jsondata["userId"];
        username = jsondata["userName"].ToString();
        if (jsondata.Contains("bindState"))
        {
            // Only the value "2" marks the account as bound; any other value sets hasBindAcc to
            // false.
            hasBindAcc = jsondata["bindState"].ToString()=="2"?true:false;
        }
        lastLoginServerId = (int)jsondata["lastLoginServerId"];
        if (jsondata.hasKey("hisServerInfo"))
        {
            hisServerInfo = jsondata["hisServerInfo"].ToString();
            // An empty hisServerInfo leaves userServerAccs as it was.
            if (!String.IsNullOrEmpty(hisServerInfo))
            {
                userServerAccs = GetUserServerAcc(hisServerInfo);
            }
        }
    }

    /// <summary>
    /// Parses entries separated by ';', each as id:name:level. "1:abc:30;2:def:5;" yields two
    /// accounts and skips the empty piece after the last ';'. An entry with fewer than three parts,
    /// or a non-numeric id or level, throws. A name containing ':' keeps only the part before it.
    /// </summary>
    private List<UserServerAcc> GetUserServerAcc(string hisServerInfo)
    {
        string[] arr = hisServerInfo.Split(new char[]{';'});
        var result = new List<UserServerAcc>();
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] != string.Empty)
            {
                string[] arr1 = arr[i].Split(new char[]{':'});
                var server = new UserServerAcc(int.Parse(arr1[0]), arr1[1].ToString(), int.Parse(arr1[2]));
                result.Add(server);
            }
        }
        return result;
    }
}

/// <summary>
/// 用户帐号下该账号的所有区服务务器当前的服务器和等级数
/// </summary>
public class UserServerAcc
{
    public int ServerID;
    public string UserName;
    public int LV;

    /// <summary>
    /// Holds one parsed id:name:level entry.
    /// </summary>
    public UserServerAcc(int ServerID,string UserName,int LV)
    {
        this.ServerID = ServerID;
        this.UserName = UserName;
        this.LV = LV;
    }
}
	/// <summary>
	/// aptitude info
	/// </summary>
	public class UserAptitudeInfo:IJsonSerialize
	{

		/// <summary>
		/// Filled by Deserialize from maxSilverCount, silverCount and silver, in that order.
		/// </summary>
		public int MaxCount;
		public int LastCount;
		public int NeedMoney;

		public UserAptitudeInfo ()
		{
			
		}

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="mono">Mono.</param>
		/// <param name="onFinish">On finish.</param>
		public void LoadData (MonoBehaviour mono, OnFinish onFinish)
		{
			// On a complete response the body is parsed before onFinish(true) runs, so the
			// callback sees the new counts. On failure the fields keep their old values.
			NetManager.GetAptitudeInfo (mono, delegate(NetReceive receive) {
				if (receive.isComplate) {
					this.Deserialize (receive.body);
					onFinish (true);
				} else {
					onFinish (false);
				}
			});
		}


		public void Deserialize (MiniJsonData jsondata)
		{
			this.MaxCount = (int)jsondata ["maxSilverCount"];
			this.LastCount = (int)jsondata ["silverCount"];
			this.NeedMoney = (int)jsondata ["silver"];
		}
	}

/// <summary>
/// 玩家关卡数据
/// </summary>
public class UserCopy : IJsonSerialize
{
    /// <summary>
    /// Progress pointer: ids of the current chapter, copy and level. The open and state checks
    /// compare these with each entry's nowid and privid.
    /// </summary>
    public int    copychapterid;      //章节
    public int    copyid;             //副本
    public int    copylevelid;        //关卡

    public int    RaidsCount;
    public int    MaxRaidsCount;

    public int    ResetCount;
    /// <summary>
    /// Holds int.MaxValue until Deserialize reads resetGold.
    /// </summary>
    public int    ResetGold = int.MaxValue;

    /// <summary>
    /// Deserialize fills the selection from the progress pointer while _firstload is set.
    /// </summary>
    public CopyChapter  selectchapter;
    public CopyData     selectcopy;
    public ActiveCopyItem selectActiveCopy;
    public CopyLevelData selectlevel;
    //上一次通关的关卡
    public CopyLevelData lastCopyLevel;

    //玩家数据
    public User            _user;

    //副本是否就绪
    public bool            hasEffect;
    //是否首次拉取副本
    private bool           _firstload = true;

    public UserCopy()
    {
    }

    /// <summary>
    /// 清除一些临时的缓存
    /// </summary>
    public void     Clear()
    {
        // Resetting _firstload makes the next Deserialize pick the selection again from the
        // progress pointer.
        lastCopyLevel = null;
        hasEffect = false;
        _firstload = true;
        selectchapter =null;
    }

    /// <summary>
    /// 攻击关卡(攻击成功时候调用)
    /// </summary>
    public void     Clear(CopyLevelData AttackCopyLevel)
    {
        // The comparison is by reference. Only when the attacked level is the selected one are the
        // selection dropped and hasEffect set, so the next load moves the selection to the new
        // progress point.
        lastCopyLevel = AttackCopyLevel;

        //在打的关卡和下一关是同一个
        if (AttackCopyLevel == selectlevel)
        {
            hasEffect = true;
            _firstload = true;
            selectchapter  =null;
        }
    }

    public bool         isOnlyOpenOneCopy
    {
        get
        {
            // True while the current chapter id equals the first chapter's nowid from
            // copyInfoData.
            return copychapterid == Global.GetInstance().copyInfoData.GetFirstCopyChapter().nowid;
        }
    }

    public bool         IsNowChapter(CopyChapter data)
    {
        return data.nowid == copychapterid;
    }

    /// <summary>
    /// Both the parent chapter and the copy must match the progress pointer, so a copy with the
    /// same id in another chapter is not current.
    /// </summary>
    public bool         IsNowCopy(CopyData data)
    {
        if (!IsNowChapter(data.father))
            return false;
        return data.nowid == copyid;
    }

    /// <summary>
    /// Shows the current level's index over the copy length, such as 3/10, only for the current
    /// copy; every other copy reads "0/0".
    /// </summary>
    public string       MakeScheduleText(CopyData data)
    {
        if (!IsNowCopy(data))
            return "0/0";
        return data.GetCopyLevelIdx(copylevelid) + "/" +  data.length;

    }

    /// <summary>
    /// 章节是否打开
    /// </summary>
    public bool         ChapterIsOpen(CopyChapter data)
    {
        // Reads _user, which Deserialize sets. After the level check, a non-first chapter counts
        // as reached when copychapterid is at least its nowid: with copychapterid 3, nowid 2 is
        // open and nowid 4 is not.
        if (data == null)
            return false;
        if (_user.lv < data.openlevel)
            return false;

        if (data.isfirst)
        {
            return true;
        }

        if (copychapterid < data.nowid)
            return false;

        return true;
    }

    /// <summary> 判断副本是否开启 </summary>
    public bool         CopyIsOpen(CopyData data)
    {
        if (data == null)
            return false;

        if (!ChapterIsOpen(data.father))
            return false;

        if (_user.lv < data.openlevel)
            return false;

        // The copy stays closed until the main task id is greater than opentask; with no main task
        // this check is skipped.
        var maintask = Global.GetInstance().usertask.GetMainTask();

        if (maintask != null && maintask.TaskID <= data.opentask)
            return false;
        
        if (data.isfirst)
        {
            return true;
        }

        if (copyid < data.nowid)
            return false;

        return true;
    }

    /// <summary> 判断关卡是否开启（页面用） </summary>
    public bool         CopyLevelIsOpen(CopyLevelData data)
    {
        if (data == null)
            return false;
        // Each level needs its copy open, and each copy needs its chapter, so a closed chapter
        // closes everything below it.
        if (!CopyIsOpen(data.father))
            return false;
        if (_user.lv < data.openlevel)
            return false;

        if (data.isfirst)
            return true;

        if (copylevelid < data.nowid)
            return false;

        return true;
    }


    /* 判断显示 */

    public CopyLevelState   GetCopyState(CopyData data)
    {
        // Active copies return Active before any open check. A first copy is Clear once copyid has
        // passed it, Lock while the main-task gate holds, otherwise Now. Other copies are Hide
        // until reached, Now or Lock when current, and Clear once passed. Unlike CopyIsOpen, the
        // player's level is not checked here.
        if (data == null)
            return CopyLevelState.Hide;
        if (data.IsActiveCopy)
            return CopyLevelState.Active;
        if (!ChapterIsOpen(data.father))
            return CopyLevelState.Hide;

        if (data.isfirst)
        {
            if (copyid > data.nowid)
                return CopyLevelState.Clear;

            var maintask = Global.GetInstance().usertask.GetMainTask();
            if (maintask != null && maintask.TaskID <= data.opentask)
                return CopyLevelState.Lock;

            return CopyLevelState.Now;
        }

        if (copyid < data.privid)
            return CopyLevelState.Hide;

        if (copyid < data.nowid)
            return CopyLevelState.Hide;


        if (copyid == data.nowid)
        {
            var maintask = Global.GetInstance().usertask.GetMainTask();
            if (maintask != null && maintask.TaskID <= data.opentask)
                return CopyLevelState.Lock;

            return CopyLevelState.Now;
        }

        return CopyLevelState.Clear;
    }

    public CopyLevelState   GetCopyLevelState(CopyLevelData data)
    {
        if (data == null)
            return CopyLevelState.Hide;

        //活动副本前台不管关卡，全部用副本表示关卡信息，此处仅供参考
        if (data.father.IsActiveCopy)
            return CopyLevelState.Active;


        // Boss levels skip the copy-open check. They are Hide when the copy cannot show its boss,
        // Now with 0 stars, and Clear otherwise.
        if (data.isBoss)
            return !data.father.CanShowBoss ? CopyLevelState.Hide : (data.StarCount == 0 ? CopyLevelState.Now : CopyLevelState.Clear);

        if (!CopyIsOpen(data.father))
            return CopyLevelState.Hide;

        //首关状态
        if (data.isfirst)
        {
            if (_user.lv < data.openlevel)
                return CopyLevelState.Lock;
            
            if (copylevelid > data.nowid)
                return CopyLevelState.Clear;

            return CopyLevelState.Now;
        }

        // A non-first level between privid and nowid shows Lock, not Hide as copies do. The
        // current level is Lock only while the player's level is below openlevel.
        if (copylevelid < data.privid)
            return CopyLevelState.Hide;

        if (copylevelid < data.nowid)
            return CopyLevelState.Lock;

        if (copylevelid == data.nowid)
        {
            if (_user.lv < data.openlevel)
                return CopyLevelState.Lock;

            return CopyLevelState.Now;
        }

        return CopyLevelState.Clear;
    }

    //剩余次数
    public int          RaidsLimit
    {
        get
        {
            // Uses left from the maximum: 3 used of 5 gives 2.
            return MaxRaidsCount - RaidsCount;
        }
    }

    //次数来源
    public string       ToRaidsString()
    {
        return RaidsCount + "/" + MaxRaidsCount;
    }

    public delegate void loadcallback(bool loadok);

    public void LoadUserCopy(MonoBehaviour mono, loadcallback callback)
    {
        // Only body["process"] is parsed. When the state is not done, the callback gets false and
        // the current progress is left unchanged.
        NetManager.GetUserCopy(mono, delegate(NetReceive receive)
        {
            if (receive.state == E_NetState.done)
            {
                var jcopy = new MiniJsonData(receive.body["process"]);
                Deserialize(jcopy);
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        // _user comes from Global on every load. The open checks read _user.lv, so they need a
        // Deserialize first.
        _user = Global.GetInstance().user;

        copychapterid = (int)jsondata["currAreaId"];
        copyid = (int)jsondata["currPowerId"];
        copylevelid = (int)jsondata["currPowerPointId"];

        RaidsCount = (int)jsondata["clearCount"];
        MaxRaidsCount = (int)jsondata["maxClearCount"];
        ResetGold  = (int)jsondata["resetGold"];
        ResetCount = (int)jsondata["resetCount"];

        // Selection is resolved only while _firstload is set. _firstload clears once the chapter
        // is found, so a missing chapter is tried again on the next load.
        if (_firstload)
        {
            selectchapter = CopyMgr.GetInstance().FindCopyChapterByID(copychapterid);
            if(selectchapter!=null)
            {
                _firstload = false;
            }

            // When the current selection is an active copy, the copy and level are kept and only
            // selectchapter is refreshed.
            if(selectcopy!=null && selectcopy.IsActiveCopy)
            {
                return;
            }
            if (selectchapter != null)
            {
                selectcopy = selectchapter.FindCopyDataByID(copyid);
            }

            if (selectcopy != null)
            {
                selectlevel = selectcopy.FindCopyLevelDataByID(copylevelid);
            }
        }
    }
}

/// <summary>
/// 用户每日活动数据
/// </summary>
public class UserDayActive : IJsonSerialize
{
    public List<DayActiveItem> activeList;

    public UserDayActive()
    {
    }

    public void LoadData(MonoBehaviour mono, OnFinish onfinish)
    {
        NetManager.GetDayActiveInfo(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                Deserialize(receive.body);
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }
        });
    }

    public bool         CanGetActive()
    {
        // False before any load, while activeList is null; otherwise true if any item reports
        // CanGet.
        if (activeList == null)
            return false;
        foreach (var v in activeList)
        {
            if (v.CanGet)
                return true;
        }
        return false;
    }

    public void     Deserialize(MiniJsonData jsondata)
    {
        // Replaces activeList with items built from the body's list data.
        activeList = JsonListBase<DayActiveItem>.Deserializes(jsondata.listData);
    }
}

/// <summary>
/// 用户每日签到
/// </summary>
public class UserDayReward :IJsonSerialize
{
    // 当天是否可签到
    public bool              CanReward;

    public List<DayRewardItem> rewardList;
    public UserDayReward()
    {
  		
    }

    /// <summary>
    /// 获得奖励的天数
    /// </summary>
    public int              rewardCount
    {
        get
        {
            // Counts items in the Rewarded state. rewardList is only set by Deserialize, so this
            // needs a completed load.
            int result = 0;
            foreach (DayRewardItem item in rewardList)
            {
                if (item.State == DayRewardState.Rewarded)
                    result++;
            }
            return result;
        }
    }

    public void LoadData(MonoBehaviour mono, OnFinish onfinish)
    {
        NetManager.GetDayRewardInfo(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                Deserialize(receive.body);
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }
        });
    }

    public void     Deserialize(MiniJsonData jsondata)
    {
		CanReward = (bool)jsondata ["state"];
        // The items come from the dailyCheckRewards array, wrapped in its own MiniJsonData.
        rewardList = JsonListBase<DayRewardItem>.Deserializes(new MiniJsonData(jsondata["dailyCheckRewards"]).listData);
    }
}

/// <summary>
/// 用户邮件数据
/// </summary>
public class UserEmail : JsonListBase<EmailData>
{
    /// <summary>
    /// After a load this refers to the inherited dataList object itself, since it is assigned, not
    /// copied.
    /// </summary>
    public List<EmailData> emailList;

    public UserEmail()
    {
        emailList = new List<EmailData>();
    }

    private void    ClearList()
    {
        // Nulls each slot, then empties the list in place.
        if (emailList != null)
        {
            for (int i = 0; i < emailList.Count; i++)
                emailList[i] = null;
        }
        emailList.Clear();
    }

    public void     Sort()
    {
        if (emailList != null)
        {
            emailList.Sort(SortCard);
        }
    }

    /// <summary>
    /// Orders by emailState ascending, then by ID descending. Two mails in state 0 with IDs 5 and 9
    /// sort as 9 then 5, and both come before any mail in state 1.
    /// </summary>
    private static int SortCard(EmailData rc1, EmailData rc2)
    {
		
        if (rc1.emailState > rc2.emailState)
        {
            return 1;
        }
        else if (rc1.emailState < rc2.emailState)
        {
            return -1;
        }
        if (rc1.ID < rc2.ID)
        {
            return 1;
        }
        else if (rc1.ID > rc2.ID)
        {
            return -1;
        }

        return 0;
    }


    public void     LoadUserEmail(MonoBehaviour mono, OnFinish callback)
    {      
        NetManager.GetAllEmail(mono, delegate(NetReceive receive)
        {
            if (receive.state == E_NetState.done && receive.body != null)
            {
                // Old entries are cleared before parsing, and emailList is then pointed at the
                // newly filled dataList.
                ClearList();
                Deserialize(receive.body.listData);
                emailList = this.dataList;
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

    public static void LoadEmailDetail(MonoBehaviour mono, EmailData email, OnFinish callback)
    {
        // Marks the mail loaded and fills its details on the passed EmailData, so no list lookup
        // is needed. On failure the mail is left as it was.
        NetManager.GetOneEmail(mono, email.ID, delegate(NetReceive receive)
        {
            if (receive.state == E_NetState.done && receive.body != null)
            {
                email.isLoad = true;
                email.Deserialize(receive.body);
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }
}

/// <summary>
/// 用户好友数据
/// </summary>
public class UserFriend : JsonListBase<FriendSample>
{
    /// <summary>
    /// Upper bound on selectedList, kept by AddSelected.
    /// </summary>
    const int MAX_SELECTED_COUNT = 8;

    /// <summary>
    /// Time of the last load or removal; the list is dropped once this is more than 60 seconds old.
    /// </summary>
    private System.DateTime _lastupdatetime;
    private List<FriendSample> _friendlist;

    ///<summary>
    /// 获取用户好友，自动判断是否要刷新数据
    /// </summary>
    public List<FriendSample> friendlist
    {
        get
        {
            // Can return null. An expired or force-refreshed list is dropped before being
            // returned, and callers must run LoadUserFriend to get data back.
            CheckAndClearList();
            return _friendlist;
        }
    }

    public bool forceRefresh = false;
    public List<int> selectedList = new List<int>();

    /// <summary>
    /// 是否已达到队伍好友的最大容量
    /// </summary>
    public bool IsMaxFriendCount
    {
        get
        {
            // A missing list counts as full.
            if (_friendlist == null)
            {
                return true;
            }
            return Global.GetInstance().user.maxFriendCount <= _friendlist.Count;
        }
    }

    public UserFriend()
    {
    }

    /// <summary>
    /// 检查刷新数据
    /// </summary>
    private void    CheckAndClearList()
    {
        if (_friendlist == null)
            return;
        // 10,000,000 ticks is one second, so the limit is 60 seconds of local DateTime.Now.
        // forceRefresh causes the same drop, and ClearList resets it.
        if (forceRefresh || System.DateTime.Now.Ticks - _lastupdatetime.Ticks > 10000000 * 60)
        {
            ClearList();
        }
    }

    public FriendSample GetFriend(int friendID)
    {
        if (_friendlist != null)
        {
            foreach (var v in _friendlist)
            {
                if (v.friendid == friendID)
                    return v;
            }
        }
        return null;
    }

    private void    ClearList()
    {
        if (_friendlist != null)
        {
            for (int i = 0; i < _friendlist.Count; i++)
                _friendlist[i] = null;
        }
        _friendlist = null;
        forceRefresh = false;
    }

    /// <summary>
    /// Removes only the first entry with that id. It refreshes the timestamp so the shortened list
    /// does not expire at once, and tells FriendListUI to redraw.
    /// </summary>
    private void DelOneFriend(int friendid)
    {
        if (_friendlist != null)
        {
            for (int i = 0; i < _friendlist.Count; i++)
            {
                if (_friendlist[i].friendid == friendid)
                {
                    _friendlist.RemoveAt(i);
                    _lastupdatetime = DateTime.Now;
                    UIBaseMgr.GetInstance().SendUIEvent("FriendListUI", "RefreshList", _friendlist);
                    break;
                }
            }
        }
    }


    public delegate void delcallback(bool delok);
    public void DelFriend(MonoBehaviour mono, int friendid, delcallback callback)
    {
        // The alert opened here is closed in the response handler before the callback runs.
        UIAlter.Open();
        NetManager.DelFriend(mono, friendid, delegate(NetReceive receive)
        {
            // UIAlter.Close runs on both success and failure.
            if (receive.state == E_NetState.done)
            {
                UIAlter.Close();
                // The server's state flag decides success; the local list changes only when it is
                // true.
                bool delok = (bool)receive.body["state"];
                if (delok)
                    DelOneFriend(friendid);
                callback(delok);
            }
            else
            {
                UIAlter.Close();
                callback(false);
            }
        });
    }

    /// <summary>
    /// 增加选中列表
    /// </summary>
    /// <param name="friendid"></param>
    public void AddSelected(int friendid)
    {
        // Keeps at most eight ids in order of selection. An id already present moves to the end. A
        // new id is appended, first dropping the oldest at index 0 when eight are held; with eight
        // selected, adding a ninth removes the first.
        int selectedIndex = selectedList.IndexOf(friendid);
        if (selectedIndex != -1)
        {
            selectedList.RemoveAt(selectedIndex);
        }
        else
        {
            if (selectedList.Count >= MAX_SELECTED_COUNT)
            {
                selectedList.RemoveAt(0);
            }
        }
        selectedList.Add(friendid);
    }


    public delegate void loadcallback(bool loadok);
    public void LoadUserFriend(MonoBehaviour mono, loadcallback callback)
    {
        // The list is replaced by an empty one before the request, so the old data is gone while
        // the request is pending.
        ClearList();
        _friendlist = new List<FriendSample>();
        NetManager.GetUserFriend(mono, delegate(NetReceive receive)
         {
             try
             {
                 if (receive.state == E_NetState.done)
                 {
                     // A done response with no body still reports true, leaving the empty list and
                     // the old timestamp in place.
                     if (receive.body != null)
                     {
                         Deserialize(receive.body["friends"] as List<object>);
                         _friendlist = dataList;
                         _lastupdatetime = System.DateTime.Now;
                     }
                     callback(true);
                 }
                 else
                 {
                     callback(false);
                 }
             }
             catch (Exception ex)
             {
                 Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source +
                                ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
             }
         });
    }
}

/// <summary>
/// 用户小伙伴数据
/// </summary>
public class UserHelpers : JsonListBase<HelperUser>
{
    public HelperUser selectHelperUser;
    /// <summary>
    /// The helperList getter drops any list with fewer than 10 entries, so a load that returns 9
    /// helpers reads back as null.
    /// </summary>
    public List<HelperUser> _helperList = new List<HelperUser>();

    /// <summary>
    /// 好友列表
    /// </summary>
    public List<HelperUser> helperList
    {
        get
        {
            CheckAndClearList();
            return _helperList;
        }
    }

    public UserHelpers()
    {
    }

    private void    CheckAndClearList()
    {
        if (_helperList == null)
            return;
        // Fewer than 10 entries, including an empty list, triggers ClearList. That sets
        // _helperList to null, and the getter then returns null.
        if (_helperList.Count < 10)
        {
            ClearList();
        }
    }

    private void    ClearList()
    {
        if (_helperList != null)
        {
            for (int i = 0; i < _helperList.Count; i++)
                _helperList[i] = null;
        }
        _helperList = null;
    }

    /// <summary>
    /// 删除当前选中的小伙伴
    /// </summary>
    public void CheckAndDelHelperUser()
    {
        // Removes the selected helper from the list and forgets the selection; nothing happens
        // when none is selected.
        if(selectHelperUser != null)
        {
            DelHelperUser(selectHelperUser);
            selectHelperUser = null;
        }   	

    }

    public void DelHelperUser(HelperUser user)
    {
        // Works on the field directly and so skips the size check; _helperList must be non-null
        // here.
        _helperList.Remove(user);
    }


    public delegate void loadcallback(bool loadok);
    public void LoadHelpList(MonoBehaviour mono, loadcallback callback)
    {
        NetManager.GetHelper(mono, delegate(NetReceive receive)
        {
            if (receive.state == E_NetState.done)
            {
                if (receive.body != null)
                {
                    Deserialize(receive.body.listData);
                }
                // _helperList is taken from dataList even when the body is null, so it then holds
                // whatever dataList held before.
                _helperList = dataList;
                callback(true);
            }
            else
            {
                callback(false);
            }
        });
    }

}

/// <summary>
/// 种树数据
/// </summary>
public class UserPray : IJsonSerialize
{
    public List<PrayItem> PrayList = new List<PrayItem>();

    public bool IsNull
    {
        // True when the list is empty, before a load or after Clear.
        get { return PrayList.Count == 0; }
    }

    public delegate void LoadFinish(bool loadok);

    public UserPray()
    {
    }

    public void Clear()
    {
        PrayList.Clear();
    }

    public void LoadPrayInfo(MonoBehaviour mono, LoadFinish loadfinish)
    {
        NetManager.GetPrayInfo(mono, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                Deserialize(receive.body);
                loadfinish(true);
            }
            else
            {
                loadfinish(false);
            }
        });
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        // The list is cleared first. If an item throws, the entries parsed before it remain, the
        // error is only logged, and LoadPrayInfo still reports true.
        try
        {
            PrayList.Clear();
            foreach (object obj in jsondata.listData)
            {
                MiniJsonData data = new MiniJsonData(obj);
                PrayItem item = new PrayItem();
                item.Deserialize(data);
                PrayList.Add(item);
            }
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source +
                           ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }
}
