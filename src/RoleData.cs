/*
 * Holds card, wake, version, NPC and map configuration rows and turns their packed config strings
 * into typed values. RoleCardItem.Init parses ';', ':' and ',' separated strings into effect
 * arrays, skills, copy levels and break-up counts, while material strings are parsed on first
 * access; WakeConfigItem reuses the same static parsers. RoleCardList rebuilds its inherited
 * dataList from JSON through one of three RoleCard deserializers and filters it for idle cards.
 * VersionUrl.Deserialize reads the server's version reply, builds server addresses and then calls
 * DeterVersion, which sets the update flags from the local version and the stored VersionPref.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

#region 卡牌数据

#region 卡牌配置

[Serializable]
public class RoleCardItem
{
    public int ID;
    public int ClassID;
    public string Name;
    public int MinQuality;
    public int MaxQuality;
    public int MinLevel;
    public int MaxLevel;
    public int MinAptitude;
    public int MaxAptitude;
    public string Description;
    public int Type;
    public string InitEffect;
    public string LevelEffect;
    public string Icon;
    public string Image;
    public int UVType;
    public string Background;
    public int Fighting;
    public string SkillID;
    public int SwallowEXP;          //吞噬经验
    public int SalePrice;
    public string Reward;           // 猜卡
    public int CorssLevel;          //等级限制
    public int CrossStaticID;       //配方ID
    public string CrossCount;       //武将数量 
    public string CrossMaterial;    //合成材料 
    public int CrossSilver;         //消耗银币
    public int Sex;                 //性别 0::男 1:女
    public string Way;              // 来源途径
    public string CopyLevel;        //关卡等级配置
    public string BreakUp;          //分解得到的道具
    public int SwallowLv;
    public int GroupID;         //组ID
    public string SplitItem;        //分解物品的

    public int AtlasLv;         // 武将库中的微息
    public int MaxWakeLV;           //武将最大觉醒等级
    public int RareType;            //随机库标示暂时添加

    private List<UseMaterial> _SplitItems;        //武将放生获得道具

    [NonSerialized]
    [XmlIgnore]
    public List<int> CopyLevels;

    /// <summary>
    /// Filled once by the CrossMaterials getter, so a later change to CrossMaterial is not picked
    /// up.
    /// </summary>
    private List<UseMaterial> _CrossMaterials = null;   //转换后的材料

    [XmlIgnore]
    public List<UseMaterial> SplitItems
    {
        // Parses SplitItem on first access and returns the same list afterwards, even when it is
        // empty. SplitItem must be non-null by then, because GetMaterials splits the whole string
        // outside its per-entry try.
        get
        {
            if (_SplitItems == null)
            {
                _SplitItems = GetMaterials(this.SplitItem);
            }

            return _SplitItems;
        }
    }
    [XmlIgnore]
    public List<UseMaterial> CrossMaterials
    {
        get
        {
            if (_CrossMaterials == null)
            {
                _CrossMaterials = GetMaterials(this.CrossMaterial);
            }

            return _CrossMaterials;
        }
    }

    /// <summary>
    /// Twelve-slot stat array from InitEffect in the GetEffects layout; LevelEffects uses the same
    /// layout from LevelEffect.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public int[] Effects;
    [NonSerialized]
    [XmlIgnore]
    public int[] LevelEffects;

    [NonSerialized]
    [XmlIgnore]
    public List<Skill> Skills;

    [NonSerialized]
    [XmlIgnore]
    public List<FetterItem> Fetters;

    [NonSerialized]
    [XmlIgnore]
    public RoleCardType CardType;

    /// <summary>
    /// Stays Gray until Init derives it from MinQuality.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public CardBorderType BGType = CardBorderType.Gray;
    [NonSerialized]
    [XmlIgnore]
    public CardJobType JobType = CardJobType.JX;

    /// <summary>
    /// Count from the first BreakUp entry; BreakUpCount2 holds the second. Both stay 0 when BreakUp
    /// is empty.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public int BreakUpCount = 0;

    [NonSerialized]
    [XmlIgnore]
    public int BreakUpCount2 = 0;

    /// <summary>
    /// Derives the non-serialized fields in a fixed order inside one try. The first parse failure
    /// logs the exception and returns, leaving that field and every later one at its previous
    /// value; a bad SkillID, for example, leaves Skills, CardType and the break-up counts unset
    /// while CopyLevels, Effects, BGType and JobType are already filled.
    /// </summary>
    public void Init()
    {

        try
        {
            CopyLevels = GetCopyLevels(CopyLevel);
            Effects = GetEffects(InitEffect);
            LevelEffects = GetEffects(LevelEffect);
            BGType = CardStyle.GetBorderType(MinQuality);
            JobType = (CardJobType)ClassID;
            Skills = GetSkills(SkillID);
            CardType = (RoleCardType)Type;
            if(string.IsNullOrEmpty(BreakUp)== false)
            {
                // Only the first two ';' entries are read, and the second only when there are
                // exactly two, so with three entries BreakUpCount2 stays 0. The same BagItem is
                // reused, which is why each Count is read right after its StrDeserialize.
                string[] tmp = BreakUp.Split(new char[] { ';' });

                BagItem bagItem = new BagItem();
                bagItem.StrDeserialize(tmp[0]);
                BreakUpCount = bagItem.Count;
                if(tmp.Length == 2)
                {
                    bagItem.StrDeserialize(tmp[1]);

                    BreakUpCount2 = bagItem.Count;
                }
            }
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
            return;
        }
    }
    /// <summary>
    /// Parses ';'-separated 'key:value' pairs into a fixed 12-slot array, one slot per known key in
    /// the order of the cases below. Unknown keys, including the empty key an empty string
    /// produces, are ignored, and a repeated key keeps its last value. Example: "att:120;hit:5"
    /// gives slot 1 = 120, slot 4 = 5 and zeros elsewhere. A known key without a value throws.
    /// </summary>
    public static int[] GetEffects(string InitEffect)
    {
        string[] tmpString = InitEffect.Split(new char[] { ';' });
        int[] effects = new int[12];
        for (int i = 0; i < tmpString.Length; i++)
        {
            string[] tmp = tmpString[i].Split(new char[] { ':' });
            switch (tmp[0])
            {
                case "ph":          //  初始血量
                    effects[0] = int.Parse( tmp[1]);
                    break;
                case "att":
                    effects[1] = int.Parse(tmp[1]);
                    break;
                case "pdef":
                    effects[2] = int.Parse(tmp[1]);
                    break;
                case "mdef":
                    effects[3] = int.Parse(tmp[1]);
                    break;
                case "hit":
                    effects[4] =int.Parse( tmp[1]);
                    break;
                case "evasion":
                    effects[5] = int.Parse(tmp[1]);
                    break;
                case "crit":
                    effects[6] = int.Parse(tmp[1]);
                    break;
                case "critatt":
                    effects[7] = int.Parse(tmp[1]) ;
                    break;
                case "seal":
                    effects[8] = int.Parse(tmp[1]);
                    break;
                // The last three keys are parsed as float and truncated toward zero, so
                // "acdmg:1.9" stores 1.
                case "acdmg":
                    effects[9] = (int)((float.Parse(tmp[1]))) ;
                    break;
                case "ddmg":
                    effects[10] = (int)float.Parse(tmp[1]);
                    break;
                case "curea":
                   effects[11] =  (int)float.Parse(tmp[1]);
                    break;

            }
        }
        return effects;
    }

    //获取副本等级限制
    private List<int> GetCopyLevels(string CopyLevel)
    {
        // Empty pieces are skipped, so "3,,5" gives [3, 5] and an empty string gives an empty
        // list; any other non-number throws.
        string[] tmpString = CopyLevel.Split(new char[] { ',' });
        List<int> levels = new List<int>();
        for (int i = 0; i < tmpString.Length; i++)
        {
            if (tmpString[i].Length > 0)
            levels.Add (int.Parse(tmpString[i]));
        }
        return levels;
    }

    //获取技能
    private List<Skill> GetSkills(string Skills)
    {
        // Each ';' entry must have at least three ':' fields: the first is the skill id and the
        // third is passed as the Skill's last argument, while the second is not read. Example:
        // "7:x:2" gives Skill(7, false, 2). An empty SkillID fails to parse, which ends Init at
        // this step.
        string[] tmpString = Skills.Split(new char[] { ';' });
        List<Skill> skills = new List<Skill>();
        for (int i = 0; i < tmpString.Length; i++)
        {
            string[] tmp = tmpString[i].Split(new char[] { ':' });
            //第二个参数是否是被动技能，这里直接写死了，都是主动技能
            Skill skill = new Skill(int.Parse(tmp[0]), false, int.Parse(tmp[2]));
            skills.Add(skill);
        }
        return skills;
    }

    //获取合成材料
    public static List<UseMaterial> GetMaterials(string CrossMaterial)
    {
        // Builds UseMaterial objects from ';'-separated 'kind:id:count' entries, where kind is
        // material, card or equip. Each entry is parsed in its own try, so a malformed entry or an
        // unknown kind is dropped and the rest are still returned. Example:
        // "material:101:3;card:5:1;foo:1:1" yields a material with id 101 and count 3 and a card
        // with id 5 and count 1.
        string[] tmpString = CrossMaterial.Split(new char[] { ';' });
        List<UseMaterial> materials = new List<UseMaterial>();
        for (int i = 0; i < tmpString.Length; i++)
        {
            try
            {
                string[] tmp = tmpString[i].Split(new char[] { ':' });
                // Split returns at least one element, so this holds for every entry; an empty
                // entry just falls through the switch.
                if (tmp.Length > 0)
                {
                    UseMaterial material = null;
                    switch (tmp[0])
                    {
                        case "material":        //材料
                            int Mid = int.Parse(tmp[1]);
                            int Mcount = int.Parse(tmp[2]);
                            // Each kind wraps its id in the matching CardMaterial, RoleCard or
                            // EquipCard so the UseMaterial can carry it.
                            CardMaterial cm = new CardMaterial(0, Mid, 0);
                            material = new UseMaterial(Mid, RewardType.Material, Mcount, cm);
                            break;
                        case "card":
                            int Rid = int.Parse(tmp[1]);
                            int Rcount = int.Parse(tmp[2]);
                            RoleCard rc = new RoleCard(Rid);
                            material = new UseMaterial(Rid, RewardType.Card, Rcount, rc);
                            break;
                        case "equip":
                            int Eid = int.Parse(tmp[1]);
                            int Ecount = int.Parse(tmp[2]);
                            EquipCard ec = new EquipCard(Eid);
                            material = new UseMaterial(Eid, RewardType.Equip, Ecount, ec);
                            break;
                    }
                    if (material != null)
                    {
                        materials.Add(material);
                    }
                }

            }
            catch
            {

            }
        }
        return materials;

    }

    /// <summary>
    /// 是否是主卡，临时使用的逻辑 
    /// </summary>
    [XmlIgnore]
    public bool isMainCard
    {
        // Reads the raw Type field, so it works before Init; true only for 1.
        get
        {
            return this.Type == 1;
        }
    }

    /// <summary>
    /// 获取羁绊信息
    /// </summary>
    /// <returns></returns>
    public List<FetterItem> GetFetterInfo()
    {
        // Looked up again on every call by GroupID and also kept in Fetters, which stays null
        // until this is called.
        Fetters = Global.GetInstance().fetterData.GetFetterData(this.GroupID);
        return Fetters;
    }
}
#endregion

#region 玩家卡牌列表
/// <summary>
/// Each deserializer resets dataList to null first, so null or empty input leaves it null rather
/// than empty. Entries whose JSON object has no keys are skipped; the rest are parsed by the
/// RoleCard method of the same name.
/// </summary>
public class RoleCardList : JsonListBase<RoleCard>
{
    /// <summary>
    /// 通天塔
    /// </summary>
    public void BabelDeserialize(List<object> jsondata)
    {
        this.dataList = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            this.dataList = new List<RoleCard>();

            jsondata.ForEach(jsonData =>
            {
                RoleCard data = new RoleCard();
                MiniJsonData itemData = new MiniJsonData(jsonData);
                if (itemData.Count > 0)
                {
                    // This call is the only difference between the three deserializers.
                    data.BabelDeserialize(itemData);

                    dataList.Add(data);

                }
            });
        }
    }

    /// <summary>
    /// 战斗 语音 进图关卡ui
    /// </summary>
    public void BattleDeserialize(List<object> jsondata)
    {
        this.dataList = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            this.dataList = new List<RoleCard>();

            jsondata.ForEach(jsonData =>
            {
                RoleCard data = new RoleCard();
                MiniJsonData itemData = new MiniJsonData(jsonData);
                if (itemData.Count > 0)
                {
                    data.BattleDeserialize(itemData);

                    dataList.Add(data);

                }
            });
        }
    }

    /// <summary>
    /// 组队界面
    /// </summary>
    public void TeamDeserialize(List<object> jsondata)
    {
        this.dataList = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            this.dataList = new List<RoleCard>();

            jsondata.ForEach(jsonData =>
            {
                RoleCard data = new RoleCard();
                MiniJsonData itemData = new MiniJsonData(jsonData);
                if (itemData.Count > 0)
                {
                    data.TeamDeserialize(itemData);

                    dataList.Add(data);

                }
            });
        }
    }

    /// <summary>
    ///  获取空闲的卡牌
    /// </summary>
    public List<RoleCard> idlecards
    {
        get
        {
            List<RoleCard> cards = new List<RoleCard>();
            // dataList is null after deserializing an empty list, which yields no cards.
            if (this.dataList == null)
                return cards;
            foreach (RoleCard card in this.dataList)
            {
                // A card must be idle and not in a fight; a new list is built on every access, in
                // dataList order.
                if (card.isidle == true && card.isfight == false )
                {
                    cards.Add(card);
                }
            }
            return cards;
        }
    }

    /// <summary>
    /// 获取组队中 可以替换的卡牌
    /// </summary>
    public List<RoleCard> idleTeamCards
    {
        get
        {
            List<RoleCard> cards = new List<RoleCard>();
            // Cards returned by the rolecards fight list; any dataList card sharing a GroupID with
            // one of them is left out.
            List<RoleCard> tmpCards = Global.GetInstance().rolecards.GetFightCardList(false, 1);
            if (this.dataList == null)
                return cards;
            foreach (RoleCard card in this.dataList)
            {
                // Exp and money cards are excluded on top of the idle and fight checks.
                if (card.isidle == true && card.isfight == false && card.cardType != E_CardType.ExpCard && card.cardType != E_CardType.MoneyCard)
                {
                    cards.Add(card);
                }
                // Runs for every card, including ones not added; Remove on a card that is not in
                // the list does nothing. Example: if a team card has GroupID 4, an idle card with
                // GroupID 4 is dropped.
                foreach (RoleCard team in tmpCards)
                {
                    //重复的羁绊
                    if (team.CardData.GroupID == card.CardData.GroupID)
                    {
                        cards.Remove(card);
                    }
                }
            }
            return cards;
        }
    }
}
#endregion

#region 组队武将的选择状态
/// <summary>
/// 组队界面 武将选择列表用
/// </summary>
public class RoleCardSelect
{
    public RoleCard card;
    public bool selected;
    public bool locked;
    /// <summary>
    /// Both flags start false.
    /// </summary>
    public RoleCardSelect(RoleCard card)
    {
        this.card = card;
        this.selected = false;
        this.locked = false;
    }
}
#endregion

#endregion

#region 觉醒相关
/// <summary>
/// 觉醒配置
/// </summary>
[Serializable]
public class WakeConfigItem
{
    /// <summary>
    /// 序列ID
    /// </summary>
    public int ID;

    /// <summary>
    /// 卡牌类型 1：主角卡 2：觉醒将领（唐僧师徒）3：SSR 4：SR卡
    /// </summary>
    public int Type;

    /// <summary>
    /// 卡牌职业
    /// </summary>
    public int ClassID;

    /// <summary>
    /// 当前觉醒等级
    /// </summary>
    public int WakeLV;

    /// <summary>
    /// 需要的品阶
    /// </summary>
    public int NeedQuality;

    /// <summary>
    /// 需要的资质
    /// </summary>
    public int NeedApt;

    /// <summary>
    /// 需要消耗的银币
    /// </summary>
    public int UseSilver;

    /// <summary>
    /// 需要消耗的道具 材料1:id:需求量
    /// </summary>
    public string UseMaterial;

    /// <summary>
    /// 觉醒获得资质
    /// </summary>
    public int AddApt;

    /// <summary>
    /// 增加资质上限
    /// </summary>
    public int AddMaxApt;

    /// <summary>
    /// 当前卡牌属性增加 血量为基础伤害白值 获得属性上限 速度
    /// </summary>
    public string AddAttr;

    /// <summary>
    /// Stays General until Init casts Type into it.
    /// </summary>
    [NonSerialized]
    [XmlIgnore]
    public WakeCardType WakeType = WakeCardType.General;

    private List<UseMaterial> _UseMaterials = null;   //转换后的材料
    [XmlIgnore]
    public List<UseMaterial> UseMaterials
    {
        get
        {
            // Parsed from UseMaterial with the card parser on first access and cached, so later
            // edits to UseMaterial are ignored.
            if (_UseMaterials == null)
            {
                _UseMaterials = RoleCardItem.GetMaterials(this.UseMaterial);
            }
            return _UseMaterials;
        }
    }

    private int[] _AddAttrs;
    [XmlIgnore]
    public int[] AddAttrs
    {
        get
        {
            // AddAttr is read with the same 12-slot key layout as a card's InitEffect and parsed
            // only once.
            if (_AddAttrs == null)
                _AddAttrs = RoleCardItem.GetEffects(this.AddAttr);
            return _AddAttrs;
        }
    }

    public void Init()
    {
        // Type maps straight onto WakeCardType by cast; no range check is made.
        this.WakeType = (WakeCardType)this.Type;
    }
}
#endregion

#region 客户端版本
/// <summary>
/// 客户端版本
/// </summary>
public class VersionUrl : IJsonSerialize
{
    //游戏版本参数


    public bool IsUpInstall;//需要更新程序
    public bool IsUpdata;//需要更新资源
    public bool IsUpXml;//需要更新数据库
    public bool IsNew;//当前版本号比服务器高
    public string Version; //版本号
    public string AssetVersion; //资源版本
    public string Size;//更新资源大小
    public int TotleSize;//资源总大小
    public string Game_asset_address;//资源服务器IP
    public string User_center_address;//用户中心服务器IP
    public string User_pay_address;//支付地址
    public string Game_file_address;//文件服务器IP
    public string ClientAppUrl;//程序下载地址
    public string ClientAppUpUrl;//程序更新服务器地址

    /// <summary>
    /// Set by DeterVersion when the local app version is ahead of the server's; Deserialize then
    /// leaves Global.ServerVersion alone.
    /// </summary>
    bool isBag;


    //   1.更新版本号和资源版本号 与服务器相等  不做任何操作
    //   2.更新资源版本号相等  判断版本号 如果服务器版本号高 更新程序
    //   3.资源版本号 更新版本号都不相同，-->显示更新资源

	public VersionUrl()
	{
    }

    /// <summary>
    /// Compares the server's Version with the local Global.Version by their first two dot-separated
    /// numbers, so both need at least one dot. AssetVersionBig and AssetVersionSmall hold the local
    /// app version at first, not an asset version. The branches cover local lower, local higher and
    /// equal; only the equal case compares the server's AssetVersion with the stored VersionPref to
    /// decide whether assets need downloading.
    /// </summary>
    public void DeterVersion()
    {
        string[] strVersion;
        int VersionBig, VersionSmall, AssetVersionBig, AssetVersionSmall;

        strVersion = Version.Split('.');
        VersionBig = (int.Parse(strVersion[0]));
        VersionSmall = (int.Parse(strVersion[1]));

        strVersion = Global.Version.Split('.');
        AssetVersionBig = (int.Parse(strVersion[0]));
        AssetVersionSmall = (int.Parse(strVersion[1]));

        UnityEngine.Debug.LogWarning(AssetVersionBig + " " + VersionBig + " " + AssetVersionSmall + " " + VersionSmall);
        // IsUpInstall, IsUpdata and IsUpXml are reset in Deserialize instead, so calling
        // DeterVersion alone keeps their old values.
        IsNew = false;
        isBag = false;
        {
            // Example: local 1.2 against server 1.3 takes this branch; stored preferences are
            // wiped and the first-login value is written as "false" before the install flag is
            // set.
            if (AssetVersionBig < VersionBig || (AssetVersionBig == VersionBig && AssetVersionSmall < VersionSmall))  //版本号低 显示更新程序
            {
                PlayerPrefsHelper.ClearAll();
                PlayerPrefsHelper.FirstLogin = "false";
                IsUpInstall = true;
            }
            else if (AssetVersionBig > VersionBig || AssetVersionSmall > VersionSmall)//兼容机制
            {
                isBag = true;
                IsNew = true;
            }
            else if (AssetVersionBig == VersionBig && AssetVersionSmall == VersionSmall)//大版本一样
            {
                VersionPref curPref = PlayerPrefsHelper.GameVersion;
                // With no stored pref, or one still at Global.AssetVersion, that version with a
                // size of 0 becomes the baseline; otherwise the stored pref is kept and IsUpXml is
                // set.
                if (curPref == null || curPref.AssetVersion == Global.AssetVersion)//初次更新 或者大版本一样
                {
                    curPref = new VersionPref(Global.AssetVersion, 0);
                }
                else  //更新好后的状况
                {
                    IsUpXml = true;
                }

                // The version variables are reused from here for the server AssetVersion and the
                // baseline's asset version.
                strVersion = AssetVersion.Split('.');
                VersionBig = (int.Parse(strVersion[0]));
                VersionSmall = (int.Parse(strVersion[1]));

                strVersion = curPref.AssetVersion.Split('.');
                AssetVersionBig = (int.Parse(strVersion[0]));
                AssetVersionSmall = (int.Parse(strVersion[1]));
                if (AssetVersionBig < VersionBig || (AssetVersionBig == VersionBig && AssetVersionSmall < VersionSmall)) //手机版本低于服务器
                {
                    IsUpdata = true;
                    // Only the difference from the stored total is reported, divided by 1024 and
                    // formatted to two decimals. Example: TotleSize 5120 and a stored 1024 give
                    // 4096 / 1024 = "4.00"; a fresh baseline has 0, so the full size is shown.
                    float fSize = (TotleSize - curPref.TotleSize) / 1024f;
                    Size = fSize.ToString("0.00");
                }
                else if (AssetVersionBig != VersionBig && AssetVersionSmall != VersionSmall)//第一次更新
                {
                    IsUpdata = true;
                    float fSize = TotleSize / 1024f;
                    Size = fSize.ToString("0.00");
                }
            }
        }
    }

    /// <summary>
    /// Saves the server AssetVersion and TotleSize as the stored VersionPref, which DeterVersion
    /// reads next time as its baseline, so the next size shown is measured from this total.
    /// </summary>
    public void UpAssetVersion()
    {
        VersionPref curPref = new VersionPref(AssetVersion, TotleSize);
        PlayerPrefsHelper.GameVersion = curPref;
    }
    #region IJsonSerialize 成员

    /// <summary>
    /// Reads the server reply, builds the asset, user-center, payment and file server addresses
    /// from their host and port fields, and then runs DeterVersion. The order matters: DeterVersion
    /// needs the Version and AssetVersion set here, and the port check afterwards needs the isBag
    /// value it sets.
    /// </summary>
    public void Deserialize(MiniJsonData jsondata)
    {
        IsUpInstall = false;
        IsUpdata = false;
        IsUpXml= false;
        Version = jsondata["clientVersion"].ToString();
        AssetVersion = jsondata["clientAssetVersion"].ToString();
        TotleSize = int.Parse(jsondata["clientUpdateAssetSize"].ToString());
        Game_asset_address = "http://" + jsondata["clientAssetIp"].ToString();
        User_center_address =  "http://" + jsondata["userServerIp"].ToString() + ":" + jsondata["userServerPort"].ToString();
        string Platform = "/user_center/platform!orderStateUpdateLj";
        // The payment path uses the Qh variant for WebPlatform.QH and the Lj variant otherwise.
        if(Global.webPlatform == WebPlatform.QH)
        Platform = "/user_center/platform!orderStateUpdateQh";
        User_pay_address = "http://" + jsondata["userServerIp"].ToString() + ":" + jsondata["userServerPort"].ToString() + Platform;
        Game_file_address = "http://" + jsondata["fileServerIp"].ToString() + ":" + jsondata["fileServerPort"].ToString();
        ClientAppUrl = jsondata["clientAppUrl"].ToString();
        ClientAppUpUrl = jsondata["clientAppUpdateUrl"].ToString();

        string Port = jsondata["clientAssetPort"].ToString();
        Global.SetUrlVersion(Game_asset_address);
        DeterVersion();
        // The asset port string replaces Global.ServerVersion only when it is not "0" and the
        // local app is not ahead of the server.
        if (Port != "0"&&!this.isBag)
        {
            Global.ServerVersion = Port;
        }
        UnityEngine.Debug.LogWarning(this.isBag + " " + Port + " " + Global.ServerVersion);
    }

    #endregion
}
#endregion

#region NPC 数据
/// <summary>
/// NPC configuration row; IsDynamic is a plain int that IsDynamicNpc reads as a flag.
/// </summary>
[Serializable]
public class NPCItem
{
    public int ID;                  //id
    public string Name;             //名字
    public string AvatarID;         //模型ID
    public int Type;                //类型
    public int MapID;               //地图id
    public int IsDynamic;           //服务器是否发送
    public UnityEngine.Vector2 Pos;     //位置
    public string Talk;             //冒泡随机内容ID串（逗号分隔）
    /// <summary>
    /// 是否需要从服务器获取
    /// </summary>
    public bool IsDynamicNpc
    {
        get
        {
            // Only the value 1 counts as dynamic.
            return IsDynamic == 1;
        }
    }

}
#endregion

#region 章节
// 副本数据
[Serializable]
public class TaskMapItem
{
    public int ID;                  //地图ID
    public string Name;             //地图名字
    public int PrivID;              //上一级地图ID
    public int NextID;              //下一个地图ID
    public int OpenLevel;           //开启等级

    public int OpenTask;            //开放副本任务
    public int NeedPlayEffect;      //需要播放动画
    public int WorldID;               //章节ID
    public UnityEngine.Vector2 Pos;     //指引的位置
    public string Icon;             //章节任务列表的图标
    public string BG;                //章节界面背景图片

    public int CopyID;              //副本ID
    /// <summary>
    /// 该地图下的所有NPC
    /// </summary>
    public List<NPCItem> npcList
    {
        // Looked up through worldInfoData by this map's ID on every access; nothing is cached.
        get
        {
            return Global.GetInstance().worldInfoData.GetNpcsByMapID(this.ID);
        }
    }


    public CopyData copyInfo
    {
        get
        {
            // A CopyID of 0 or less means no copy, so null is returned without a lookup.
            if (CopyID > 0)
            {
                return Global.GetInstance().copyInfoData.FindCopyByID(CopyID);
            }
            return null;
        }
    }


    /// <summary>
    ///  是否需要播放地图解锁动画
    /// </summary>
    public bool NeedPlayOpenEffect 
    {
        get 
        {
            return this.NeedPlayEffect == 1;
        }
    }
}

/// <summary>
/// World row whose task maps are looked up by its ID on first access to mapList.
/// </summary>
[Serializable]
public class WorldMapItem
{
    public int ID;                  
    public string Name;         
    public int PrivID;              
    public int NextID;              
    public int OpenLevel;           
    public string BG;              
    private List<TaskMapItem> _mapList;         //章节下的 任务地图

    public List<TaskMapItem> mapList
    {
        get
        {
            if (_mapList == null)
            {
                // The new empty list is replaced at once by the lookup result; if that result is
                // null, the next access looks it up again.
                _mapList = new List<TaskMapItem>();
                _mapList = Global.GetInstance().worldInfoData.GetMapsByWorldID(this.ID);
            }
            return this._mapList;
        }
    }

    public TaskMapItem GetOpenTaskMap(int lv)
    {
        // Returns the first map in mapList order whose OpenLevel equals lv exactly, or null; a map
        // that opened at a lower level does not match.
        foreach (TaskMapItem map in mapList)
        {
            if (map.OpenLevel == lv)
                return map;

        }
        return null;
    }
}
#endregion
