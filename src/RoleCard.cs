/*
 * Models one role card: identity and progress fields from the server, a config row looked up by
 * StaticID, and the combat stats derived from them. Each constructor or Deserialize variant sets
 * the raw fields and then runs a refresh chain. BaseRefersh loads CardData and the border type.
 * AptitudeRefresh recomputes DetailEffects from config, level, aptitude and wake bonus. Refresh
 * copies HP and Attack out and rebuilds the Effects list. Most read-only properties delegate to
 * CardData, so they throw until it is loaded. The evolution and wake checks share hasMaterials,
 * which counts held materials through the global managers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleCard : ICard, IJsonSerialize
{

    /// <summary>
    /// Config row for StaticID; BaseRefersh reloads it whenever it is null or its ID differs from
    /// StaticID.
    /// </summary>
    public RoleCardItem CardData;
    public int ID;                                    //卡牌唯一ID
    public int Exp;                                   //卡牌经验
    public int Quality;                               //卡牌品阶
    public int Aptitude;                              //卡牌资质
    /// <summary>
    /// There are three independent battle slots. A value above zero means the card is on the field
    /// in that slot, and the fightLocation properties convert it to a zero-based position.
    /// </summary>
    public int Location;                              //出战状态
    public int Location2;                             //出战状态
    public int Location3;                             //出战状态
    public int StaticID;                              //静态表配置ID
    public int State;                                 //闲置状态
    public int MaxAptitude;                           //卡牌资质上限
    public bool Protected = false;                    //评论保护状态
    public int Force;                                 //战斗力
    public int WakeLV = 0;                            //我这个卡牌的唤醒等级
    public bool isBabelBind = false;					//是否已绑定巴别塔队伍
    public bool Renting = false;                      //是否出租状态
    public int Attack = 0;                            //攻击力
    public int HP;                                    //生命力
    public int NowHP;                                 //当前生命

    public string Name = string.Empty;                //卡牌名字
    public int Level = 1;                             //卡牌等级
    /// <summary>
    /// Indexed by CardEffectEnum; AptitudeRefresh writes into this array in place rather than
    /// replacing it.
    /// </summary>
    public int[] DetailEffects = new int[(int)CardEffectEnum.Max];//卡牌详细属性
    /// <summary>
    /// Holds the summed gem effects per CardEffectEnum index and is rebuilt by EquipRefresh. The
    /// copy constructor and BabelDeserialize share this array with another card instead of copying
    /// it.
    /// </summary>
    public int[] EquipEffects = new int[(int)CardEffectEnum.Max];//卡牌佩戴的装备属性
    public List<EffectProperty> Effects = new List<EffectProperty>();//属性集合
    public List<Skill> Skills = new List<Skill>();     //卡牌技能
    /// <summary>
    /// Sized to the maximum equip position count; EquipDeserialize replaces it with the result of
    /// the helper lookup.
    /// </summary>
    public EquipCard[] Equips = new EquipCard[EquipCardHelper.MAX_EQUIP_POS];      //牌上所带的装备

    
    /// <summary>
    /// 默认品阶--暂时弃用。（所有卡牌的默认品阶为白色）
    /// </summary>
    private CardBorderType BGType = CardBorderType.Gray; 
    /// <summary>
    /// When true, GetBGType returns the border derived from Quality instead of the config default;
    /// BaseRefersh sets it once Quality is non-zero.
    /// </summary>
    private bool BGTypeChange = false;                   //品阶是否有改变
    /// <summary>
    /// Cache for GetCopySource, filled on the first call that finds at least one copy level.
    /// </summary>
    private List<CopyLevelData> list = new List<CopyLevelData>();     //装备掉落副本数据

    /// <summary>
    /// Protected arrives as an int, where zero means not protected and any other value means
    /// protected. NetRefresh then loads config and recomputes stats from the given aptitude.
    /// </summary>
    public RoleCard(int ID, int Level, int Exp, int Quality, int Aptitude, int MaxAptitude, int Location, int StaticID, int State, int Protected)
    {
        this.ID = ID;
        this.Level = Level;
        this.Exp = Exp;
        this.Quality = Quality;
        this.Aptitude = Aptitude;
        this.MaxAptitude = MaxAptitude;
        this.Location = Location;
        this.StaticID = StaticID;
        this.State = State;
        this.Protected = Protected == 0 ? false : true;
        NetRefresh();
    }

    /// <summary>
    /// The Quality passed here is overwritten, because LocalRefresh resets it and ends by setting
    /// the config MinQuality.
    /// </summary>
    public RoleCard(int Level, int Quality, int StaticID)
    {
        this.Level = Level;
        this.Quality = Quality;
        this.StaticID = StaticID;
        LocalRefresh(0);
    }
    /// <summary>
    /// Builds a card from config at the given level with zero added aptitude.
    /// </summary>
    public RoleCard(int Level, int StaticID)
    {
        this.Level = Level;
        this.StaticID = StaticID;
        LocalRefresh(0);
    }
    /// <summary>
    /// Keeps the source card's wake level while replacing the aptitude values.
    /// </summary>
    public RoleCard(RoleCard card, int NewAptitude, int MaxAptitude)
        : this(card, NewAptitude, MaxAptitude, card.WakeLV)
    {
       
    }

    /// <summary>
    /// Keeps the source card's aptitude values and changes only the wake level.
    /// </summary>
    public RoleCard(RoleCard card, int WakeLV) :
        this(card, card.Aptitude, card.MaxAptitude, WakeLV)
    {

    }

    /// <summary>
    /// Copies most fields from the source, but Location2, Location3, Force and Renting keep their
    /// defaults. EquipEffects and Skills are shared with the source by reference. DetailEffects
    /// starts as a fresh array that AptitudeRefresh fills.
    /// </summary>
    public RoleCard(RoleCard card, int NewAptitude, int MaxAptitude, int WakeLv)
    {
        ID = card.ID;
        Level = card.Level;
        Exp = card.Exp;
        Quality = card.Quality;
        Aptitude = NewAptitude;
        this.MaxAptitude = MaxAptitude;
        Location = card.Location;
        StaticID = card.StaticID;
        State = card.State;
        Protected = card.Protected;
        CardData = card.CardData;
        Name = card.Name;
        BGType = card.BGType;
        BGTypeChange = card.BGTypeChange;
        EquipEffects = card.EquipEffects;
        Skills = card.Skills;
        WakeLV = WakeLv;
        // Runs after WakeLV is assigned, so the stats include the bonus for the given wake level;
        // the wake config cache starts empty on this new object.
        AptitudeRefresh(NewAptitude);
    }

    #region 属性扩张
    /// <summary>
    /// True:可以分解
    /// False:不能分解
    /// </summary>
    public bool CanBreakUp
    {
        get
        {
            // True if either breakdown yield, shards or star stones, is non-zero.
            return CardData.BreakUpCount != 0 || CardData.BreakUpCount2 != 0;
        }
    }
    /// <summary>
    /// 神将分解——碎片
    /// </summary>
    public int BreakUpCount
    {
        get { return CardData.BreakUpCount; }
    }
    /// <summary>
    /// 神将分解——星石
    /// </summary>
    public int BreakUpCount2
    {
        get { return CardData.BreakUpCount2; }
    }

    /// <summary>
    /// 性别
    /// </summary>
    public int Sex
    {
        get { return CardData.Sex; }
    }
    /// <summary>
    /// 卡牌类型
    /// </summary>
    public RoleCardType Type
    {
        get { return CardData.CardType; }
    }

    /// <summary>
    /// 出售价格
    /// </summary>
    public int SalePrice
    {
        get
        {
            // A positive configured price wins. Otherwise the price grows with level and quality:
            // level 10 and quality 2 give 1200 + 1200 + 1000 = 3400.
            return CardData.SalePrice > 0 ?
                CardData.SalePrice : (1200 + Level * 120 + (Quality * 500));
        }
    }

    public int Def
    {
        get
        {
            return DetailEffects[(int)CardEffectEnum.PhysicalDefense];
        }
    }
    public int SkillDef
    {
        get
        {
            return DetailEffects[(int)CardEffectEnum.MagicDefense];
        }
    }
    #endregion
    #region 反序列化
    public RoleCard()
    {

    }
    /// <summary>
    /// Stats are computed for level 1 here; setting Level afterwards does not recompute them unless
    /// a refresh is called.
    /// </summary>
    public RoleCard(int staticid)
    {
        this.Level = 1;
        this.StaticID = staticid;
        LocalRefresh(0);
    }


    
    /// <summary>
    /// Uses the given config row directly, and BaseRefersh skips its lookup because the row's ID
    /// matches StaticID.
    /// </summary>
    public RoleCard(RoleCardItem carditem) {
        Level = 1;
        StaticID = carditem.ID;
        this.CardData = carditem;
        LocalRefresh(0);
    }

    /// <summary>
    /// Rebuilds a card from stored parts. The equip effects and skill list are kept by reference,
    /// and addAptitude becomes the aptitude after LocalRefresh.
    /// </summary>
    public RoleCard(int staticid, int lv, int addAptitude, 
        int[] equipeffects, List<Skill> skills, int wakelv)
    {
        StaticID = staticid;
        Level = lv;
        WakeLV = wakelv;
        EquipEffects = equipeffects;
        Skills = skills;
        LocalRefresh(addAptitude);
    }
    /// <summary>
    /// deserialize the data of RoleCard from server.
    /// </summary>
    /// <param name="jsondata">Jsondata.</param>
    public virtual void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            // Name is cleared so that BaseRefersh refills it from config instead of keeping a name
            // from an earlier read.
            Name = string.Empty;
            // The keys hid, lv, exp, ql, ap, lc, lc2, lc3, sid and state are required. A failure
            // throws and is logged, leaves the earlier fields updated and skips NetRefresh.
            ID = (int)jsondata["hid"];
            Level = (int)jsondata["lv"];
            Exp = (int)jsondata["exp"];
            Quality = (int)jsondata["ql"];
            Aptitude = (int)jsondata["ap"];
            if (jsondata.hasKey("map")) 
                MaxAptitude = (int)jsondata["map"];

            Location = (int)jsondata["lc"];
            Location2 = (int)jsondata["lc2"];
            Location3 = (int)jsondata["lc3"];
            StaticID = (int)jsondata["sid"];
            if (jsondata.hasKey("ff"))
                Force = (int)jsondata["ff"];

            State = (int)jsondata["state"];
            if (jsondata.hasKey("rent"))
            {
                Renting = (int)jsondata["rent"] == 1;
            }
            if (jsondata.hasKey("star"))
            {
                WakeLV = (int)jsondata["star"];
                // Clearing the cached wake config makes wakeConfig look up the entry again for the
                // new wake level.
                _wakeConfig = null;
            }
            MiniJsonData skills = new MiniJsonData(jsondata["sks"]);
            SkillDeserialize(skills);
            // Runs after the fields and skills are set, so the stats use the new level, aptitude
            // and wake level.
            NetRefresh();
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    public void BattleDeserialize(MiniJsonData jsondata)
    {
        try
        {
            HP = (int)jsondata["hp"];
            NowHP = (int)jsondata["curHp"];
            Location = (int)jsondata["location"];
            StaticID = (int)jsondata["staticId"];
            
            // An absent or empty name keeps the current Name. BattleRefresh fills Name from config
            // only if it is still empty.
            if (jsondata.hasKey("name") && ((string)jsondata["name"]) != string.Empty)
            {
                Name = (string)jsondata["name"];
            }

            // Battle data only reloads config and quality; DetailEffects and Effects are not
            // recomputed, so HP and NowHP keep the server values.
            BattleRefresh();
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    public void BabelDeserialize(MiniJsonData jsondata) 
    {
        try
        {
			if(jsondata.hasKey("ph"))
				HP = (int)jsondata["ph"];
			if(jsondata.hasKey("curHp"))
				NowHP = (int)jsondata["curHp"];
            // Clamps current HP to the maximum, so curHp 120 with ph 100 becomes 100.
            if (NowHP > HP)		NowHP = HP;
			if(jsondata.hasKey("location"))
				Location = (int)jsondata["location"];
			// staticId and fightForce are required here; every other key is optional and leaves
			// its field unchanged when absent.
			StaticID = (int)jsondata["staticId"];
            Force = (int)jsondata["fightForce"];
			if(jsondata.hasKey("name"))
				Name = (string)jsondata["name"];
			if(jsondata.hasKey("level"))
				Level = (int)jsondata["level"];
			if(jsondata.hasKey("heroId"))
				this.ID = (int)jsondata["heroId"];
            if(jsondata.hasKey("state"))
                this.State = (int)jsondata["state"];
            if (jsondata.hasKey("rent"))
            {
                Renting = (int)jsondata["rent"] == 1;
            }

            // Looks up the owned card with the same ID and borrows its computed stats and equip
            // effects by reference, because this payload has no per-effect values.
            RoleCard roleCard = Global.GetInstance().rolecards.FindCard(ID);
            if(roleCard != null)
            {
                this.DetailEffects = roleCard.DetailEffects;
                this.Attack = roleCard.Attack;
                this.EquipEffects = roleCard.EquipEffects;                
            }
            // Only BaseRefersh runs, so Refresh does not overwrite the HP and NowHP read from the
            // payload.
            BaseRefersh();
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }


    public virtual void TeamDeserialize(MiniJsonData jsondata)
    {
        try
        {
            // Team data uses long key names and also carries equipment. The required keys are id,
            // level, quality, aptitude, staticId and name.
            ID = (int)jsondata["id"];
            Level = (int)jsondata["level"];
            Quality = (int)jsondata["quality"];
            Aptitude = (int)jsondata["aptitude"];
            if (jsondata.hasKey("maxAptitude"))
                MaxAptitude = (int)jsondata["maxAptitude"];

            StaticID = (int)jsondata["staticId"];
            Name = (string)jsondata["name"];
            if(jsondata.hasKey("fightForce"))
                Force = (int)jsondata["fightForce"];

            if (jsondata.hasKey("star"))
            {
                WakeLV = (int)jsondata["star"];
                _wakeConfig = null;
            }
            MiniJsonData skills = new MiniJsonData(jsondata["skills"]);
            SkillDeserialize(skills);

            // Skills and equipment are parsed before NetRefresh runs. EquipDeserialize already
            // calls Refresh through EquipRefresh, and NetRefresh then recomputes the stats.
            MiniJsonData equipDatas = new MiniJsonData(jsondata["equipList"]);
            EquipDeserialize(equipDatas);
            
            NetRefresh();
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    private void SkillDeserialize(MiniJsonData skills)
    {
        // Each entry is a string "a:b:c" that becomes Skill(a, b == "1", c), so "12:1:3" gives
        // Skill(12, true, 3). Skills of type General are dropped, and a non-array value leaves
        // Skills unchanged.
        if (skills.IsArray)
        {
            List<Skill> skillList = new List<Skill>();
            skills.listData.ForEach(obj =>
            {
                var skillInfo = ((string)obj).Split(':');
                var skillItem = new Skill(int.Parse(skillInfo[0]), skillInfo[1] == "1", int.Parse(skillInfo[2]));
                if (skillItem.Type != SkillType.General)
                {
                    skillList.Add(skillItem);
                }
            });
            Skills = skillList;
        }
    }

    private void EquipDeserialize(MiniJsonData equipDatas)
    {
        // The list is passed to FindEquipByCard even when no array is present, so Equips is always
        // replaced. EquipEffects is rebuilt only for an array.
        List<EquipCard> equips = new List<EquipCard>();
        if (equipDatas.IsArray)
        {
            equipDatas.listData.ForEach(obj =>
            {
                MiniJsonData data = new MiniJsonData(obj);
                if (obj != null)
                {
                    equips.Add(new EquipCard(data));
                }
            });
            EquipRefresh(equips);
        }

        Equips = EquipCardHelper.FindEquipByCard(equips, this.ID);
    }
    #endregion
    #region ICard
    public string GetName()
    {
        return ToColorName();
    }

    public string GetIcon()
    {
        return CardData.Icon;
    }

    /// <summary>
    /// Builds the mask resource name from the power level, so PowerLevel 3 gives "控件_3阶玻璃罩".
    /// </summary>
    public string GetIconMask()
    {
        return "控件_" + PowerLevel + "阶玻璃罩";
    }

    /// <summary>
    /// Both border accessors map to the same quality-based border type.
    /// </summary>
    public CardBorderType GetBorderType()
    {
        return GetBGType;
    }

    public CardBorderType GetBGBorder()
    {
        return GetBGType;
    }

    public RewardType GetItemType()
    {
        return RewardType.Card;
    }
    #endregion
    /// <summary>
    /// 卡牌的品阶
    /// </summary>
    public CardBorderType GetBGType
    {
        get
        {
            // Prefers the quality-derived border once BaseRefersh has set one; otherwise it falls
            // back to the config default.
            if (BGTypeChange)
            {
                return BGType;
            }
            else
            {
                return CardData.BGType;
            }
        }
    }
    /// <summary>
    /// 每次刷新本地数据
    /// </summary>
    public void LocalRefresh(int addAptitude)
    {
        // Quality is zeroed first so that BaseRefersh fills it with the config minimum and sets
        // the border from it. It is then set to MinQuality again.
        Quality = 0;
        BaseRefersh();
        Quality = CardData.MinQuality;
        // Config values replace any stored aptitude cap, and the added aptitude becomes the whole
        // aptitude.
        MaxAptitude = CardData.MaxAptitude;
        Aptitude = addAptitude;

        AptitudeRefresh(Aptitude);
    }

    /// <summary>
    /// 刷新基础数据
    /// </summary>
    public void BaseRefersh()
    {
        try
        {
            // Reloads config only when it is missing or mismatched, so changing StaticID is enough
            // to switch rows.
            if (CardData == null || CardData.ID != StaticID)
            {
                RoleCardData roleCardData = Global.GetInstance().roleCardData;
                CardData = roleCardData.GetRoleCard(StaticID);
            }
            // A server or payload name wins; only an empty name takes the config name.
            if (Name == string.Empty) Name = CardData.Name;

            // Quality falls back to the config minimum only when none has been set.
            if (Quality == 0) Quality = CardData.MinQuality; 
            // If both Quality and MinQuality are zero, BGTypeChange stays unchanged and the
            // previous border choice holds.
            if (this.Quality != 0)
            {
                BGType = CardStyle.GetBorderType(Quality);
                this.BGTypeChange = true;
            }
        }
        catch (Exception)
        {

        }
    }
    /// <summary>
    /// 服务器刷新数据 
    /// </summary>
    public void NetRefresh()
    {
        BaseRefersh();
        AptitudeRefresh(Aptitude);
    }
    /// <summary>
    /// 战斗刷新数据
    /// </summary>
    public void BattleRefresh()
    {
        // Does nothing when the global config is not loaded. Unlike BaseRefersh, it always reloads
        // CardData and resets Quality to the minimum.
        RoleCardData roleCardData = Global.GetInstance().roleCardData;
        if (roleCardData != null)
        {
            CardData = roleCardData.GetRoleCard(StaticID);
            if (string.IsNullOrEmpty(Name)) Name = CardData.Name;
            Quality = CardData.MinQuality;
        }
    }
    /// <summary>
    /// 刷新装备带来的附加属性
    /// </summary>
    /// <param name="cardEquips"></param>
    public void EquipRefresh(List<EquipCard> cardEquips)
    {
        // Starts from zero on each call, so the result is the sum over the given equips only; two
        // gems adding 50 and 30 to one effect give 80.
        EquipEffects = new int[(int)CardEffectEnum.Max];
        cardEquips.ForEach(cardEquip =>
        {
            cardEquip.GemEffectList.ForEach(equipProperty =>
            {
                EquipEffects[(int)equipProperty.Type] += equipProperty.Value;
            });
        });
        // Refresh does not fold EquipEffects into DetailEffects; it only republishes HP, Attack
        // and Effects from the current stats.
        Refresh();
    }

    #region 战斗力计算公式
    public void AptitudeRefresh(int Aptitude) 
    {
        this.Aptitude = Aptitude;
        //显示出来我这个卡牌唤醒提升属性是多少
        if (DetailEffects != null && CardData.Effects != null && CardData.LevelEffects != null)
        {
            int[] wakeValues = null;
            // The wake bonus applies only above wake level 0, and wakeValues is then indexed per
            // effect, so it must cover every effect index.
            if (this.WakeLV > 0)
            {
                WakeConfigItem wakeConfig = Global.GetInstance().wakeConfigData.GetWakeConfig(this);
                wakeValues = wakeConfig.AddAttrs;
            }

            for (int i = 0; i < DetailEffects.Length; ++i)
            {
                // Each stat comes from GameFormulas using the base value, the per-level value,
                // level, aptitude, the main-card flag and that index's wake bonus, or 0 without
                // wake.
                DetailEffects[i] = GameFormulas.GetEffectValue(CardData.Effects[i],
                    CardData.LevelEffects[i], Level, Aptitude, isMainCard, wakeValues == null ? 0 : wakeValues[i]);
            }
        }

        Refresh();
    }

    public void Refresh()
    {
        HP = DetailEffects[(int)CardEffectEnum.HP];
        Attack = DetailEffects[(int)CardEffectEnum.Attack];
        // Current HP is reset to full on every refresh.
        NowHP = HP;

        Effects.Clear();
        for (int i = 0; i < (int)CardEffectEnum.Max; ++i)
        {
            // An Attack of zero is left out of Effects, while every other effect is listed even
            // when it is zero.
            if (i == (int)CardEffectEnum.Attack && DetailEffects[i] == 0)
            {
                continue;
            }
            Effects.Add(new EffectProperty((CardEffectEnum)i, DetailEffects[i]));
        }
    }
    #endregion
    
    #region 我是否在工作
    /// <summary>
    /// State 0 means idle; any other value means the card is busy.
    /// </summary>
    public bool isidle
    {
        get{ return State == 0; }
    }

    /// <summary>
    /// 是否出战
    /// </summary>
    public bool isfight
    {
        get
        {
            // Only the first slot counts here; isRealFight also checks the other two.
            return Location > 0;
        }
    }
    /// <summary>
    /// 是否出战，双挂
    /// </summary>
    public bool isRealFight {
        get { return Location > 0 || Location2 > 0 || Location3 > 0; }
    }

    /// <summary>
    /// 是否在某个战位置。flag:1,2,3
    /// 调用：要判断主角/武将是否在战斗位置上，调这个方法
    /// </summary>
    /// <param name="flag"></param>
    /// <returns></returns>
    public bool IsFight(int flag)
    {
        // Flags other than 1, 2 or 3 return false.
        switch (flag)
        {
            case 1: return Location > 0;
            case 2: return Location2 > 0;
            case 3: return Location3 > 0;
            default: return false;
        }
    }

    #endregion

    #region 卡牌类型-物理、魔法、主角
    /// <summary>
    /// 我的职业
    /// </summary>
    public CardJobType JobType
    {
        get
        {
            return CardData.JobType;
        }
    }
    /// <summary>
    /// 我是主角卡
    /// </summary>
    public bool isMainCard
    {
        get
        {
            return CardData.isMainCard;
        }
    }
    #endregion

    #region 场上位置-仅服务器队伍数据
    /// <summary>
    /// 场上位置
    /// </summary>
    public int fightLocation
    {
        get
        {
            // Converts the 1-based slot to a 0-based position, so an unplaced card gives -1.
            return Location - 1;
        }
    }
    /// <summary>
    /// 场上位置
    /// </summary>
    public int fightLocation2
    {
        get
        {
            return Location2 - 1;
        }
    }
    /// <summary>
    /// 场上位置
    /// </summary>
    public int fightLocation3
    {
        get
        {
            return Location3 - 1;
        }
    }
    #endregion

    #region 是否有进化的卡牌
    /// <summary>
    /// 是否满足进化条件：进化后的卡牌的StaticID不等于自己的StaticID
    /// </summary>
    public bool canEvolution
    {
        get
        {
            // A card whose CrossStaticID equals its own StaticID cannot evolve.
            return CardData.CrossStaticID != this.StaticID;
        }
    }
    /// <summary>
    /// 进化需要消耗的银币
    /// </summary>
    public int evolutionMoney
    {
        get
        {
            return CardData.CrossSilver;
        }
    }

    private bool _hasECard;
    public bool hasECard
    {
        get 
        { 
            return _hasECard; 
        }
        set 
        { 
            _hasECard = value; 
        }
    }

    private bool _canDoEvolutionCache;
    /// <summary>
    /// 是否满足进化条件：StaticID在材料表中有CanCross=1
    /// </summary>
    /// <returns></returns>
    public bool canDoEvolution()
    {
        // Checks the evolution target, then level, then materials, and stops at the first failure.
        // The result is also stored in hasECard.
        if (!canEvolution)
        {
            _canDoEvolutionCache = false;
        }
        else if (!canEvolutionLevel)
        {
            _canDoEvolutionCache = false;
        }
        else if (!checkMaterials)
        {
            _canDoEvolutionCache = false;
        }
        else
        {
            _canDoEvolutionCache = true;
        }
        this.hasECard = _canDoEvolutionCache;
        return _canDoEvolutionCache;
    }

    /// <summary>
    /// 卡牌进化的类型
    /// </summary>
    public E_CardType cardType { get { return CardData.GroupID < 10001 ? E_CardType.NormalCard : (CardData.GroupID < 20001 ? E_CardType.ExpCard : E_CardType.MoneyCard); } }
    #endregion

    #region 判断材料卡牌数量是否足够
    /// <summary>
    /// 判断材料卡牌是否足够用来进化
    /// </summary>
    public bool checkMaterials
    {
        get
        {
            return hasMaterials(CardData.CrossMaterials);
        }
    }
    #endregion

    #region 是否有唤醒卡牌
    /// <summary>
    /// 是否满足唤醒的条件：基础数据CanWake=1, 
    /// 并且（WakeLV>0 或者 Quality晋升足够强化次数),
    /// 并且WakeLV未达到上限
    /// </summary>
    public bool canWake
    {
        get
        {
            // Needs a wake config and a positive maximum wake level. A card already woken may
            // continue whatever its quality; otherwise its quality must reach the config
            // requirement. With MaxWakeLV 5, a card at WakeLV 5 gives false.
            if (this.wakeConfig != null && this.CardData.MaxWakeLV > 0)
            {
                if (WakeLV > 0 || Quality >= wakeConfig.NeedQuality)
                {
                    if (WakeLV < CardData.MaxWakeLV)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    private bool _hasWake;
    public bool hasWake
    {
        get
        {
            return _hasWake;
        }
        set
        {
            _hasWake = value;
        }
    }

    private WakeConfigItem _wakeConfig;
    /// <summary>
    /// 获取唤醒配置
    /// </summary>
    public WakeConfigItem wakeConfig
    {
        get
        {
            // The lookup is cached; Deserialize and TeamDeserialize clear the cache when a new
            // wake level arrives.
            if (_wakeConfig == null)
            {
                _wakeConfig = Global.GetInstance().wakeConfigData.GetWakeConfigNext(this);
            }
            return _wakeConfig;
        }
    }
    
    /// <summary>
    /// 是否可以唤醒：检查跟卡牌自身相关的内容
    /// </summary>
    /// <returns></returns>
    public bool checkWake()
    {
        // hasWake is reset first so that a failed check also clears it. Aptitude and quality are
        // checked before the material scan, and wakeConfig must not be null here.
        this._hasWake = false;
        if (wakeConfig.NeedApt > Aptitude)
            return false;
        if (wakeConfig.NeedQuality > Quality)
            return false;

        _hasWake = hasMaterials(wakeConfig.UseMaterials);
        return _hasWake;
    }
    /// <summary>
    /// 判断卡牌材料是否足够
    /// </summary>
    /// <returns></returns>
    private bool hasMaterials(List<UseMaterial> UseMaterials)
    {
        //存储已经加过的卡牌材料
        Dictionary<int, List<int>> ResourceForCost = new Dictionary<int, List<int>>();
        
        //找材料是否存在
        foreach (var itemMaterial in UseMaterials)
        {
            // Returns false at the first material that falls short; any other material type is
            // ignored and counts as met.
            switch (itemMaterial.Type)
            {
                case RewardType.EquipChip:
                case RewardType.Material:
                {
                        // Equip chips and plain materials need a held stack at least as large as
                        // the required count.
                        CardMaterial m = MaterialManager.GetMByType(itemMaterial.ID, itemMaterial.Type);   //为了装备碎片
                    if(m == null || m.Count < itemMaterial.Count)
                        return false;
                    break;
                }
                case RewardType.Equip:
                {
                    // An equip requirement is met by any owned equip with that static ID; the
                    // required count is not compared.
                    List<EquipCard> equip = Global.GetInstance().equipcards.FindEquipByStaticID(itemMaterial.ID);
                    if (equip.Count == 0)
                        return false;
                    break;
                }

                case RewardType.Card:
                {
                    // Card requirements are counted per static ID, as [times required, idle cards
                    // found]. The first entry looks up idle cards for that ID, passing this card's
                    // ID, and records [1, available]; later entries raise the first number. With
                    // two entries for one ID and one idle card, the second needs 2 > 1 and fails.
                    if (ResourceForCost.ContainsKey(itemMaterial.ID))
                    {
                        int m = ResourceForCost[itemMaterial.ID][0] + 1;
                        int n = ResourceForCost[itemMaterial.ID][1];
                        if (n >= m)
                        {
                            ResourceForCost[itemMaterial.ID][0] = m;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    { 
                        List<RoleCard> costList = Global.GetInstance().rolecards.FindIdleCardByStaticIDEx(ID, itemMaterial.ID);
                        if (costList.Count == 0)
                            return false;
                        ResourceForCost[itemMaterial.ID] = new List<int>();
                        ResourceForCost[itemMaterial.ID].Add(1);
                        ResourceForCost[itemMaterial.ID].Add(costList.Count);
                    }
                    break;
                }
            }
        }

        return true;
    }
    #endregion


    //-------------------------卡牌更新结束，以下是卡牌不更新------------------------------

    #region 我能被吞噬吗
    /// <summary>
    /// 我是等级是否满级
    /// </summary>
    public bool isMaxLevel
    {
        // The level cap is the lower of the config maximum and the player's level, so config 80
        // with player level 35 gives 35.
        get { return Level >= MaxLevel; }
    }
    /// <summary>
    /// 我的最大支持等级 -- Min(主角等级,可以强化的等级)
    /// </summary>
    public int MaxLevel
    {
        get
        {
            return Mathf.Min(CardData.MaxLevel, Global.GetInstance().user.lv);
        }
    }
    /// <summary>
    /// 我是否可以分解
    /// </summary>
    public bool CanSplit
    {
        get
        {
            return !string.IsNullOrEmpty(CardData.SplitItem);
        }
    }
    /// <summary>
    /// 我能分解得到的东西
    /// </summary>
    public List<UseMaterial> SplitItems
    {
        get{ return CardData.SplitItems; }
    }
    /// <summary>
    /// 等级是否足够进化
    /// </summary>
    public bool canEvolutionLevel
    {
        get
        {
            return Level >= CardData.CorssLevel;
        }
    }
    /// <summary>
    /// 获取当前吞噬卡牌获得的经验值
    /// </summary>
    public int SwallowEXP
    {
        get
        {
            // A positive config value wins; otherwise the level table gives the experience for the
            // current level.
            return CardData.SwallowEXP > 0 ? 
                CardData.SwallowEXP : Global.GetInstance().levelExpData.GetSwallowExp(Level);
        }
    }
    /// <summary>
    /// 吞噬所需要消耗的银币
    /// </summary>
    public int SwallowNeedMoney
    {
        // A fixed cost that does not depend on level.
        get { return 100; }
    }
    #endregion

    #region UI打印内容
    /// <summary>
    /// 我资质范围
    /// </summary>
    /// <returns></returns>
    public string ToAptitudeRangeString()
    {
        return CardData.MinAptitude + "/" + CardData.MaxAptitude;
    }

    /// <summary>
    /// 我的资质
    /// </summary>
    /// <returns></returns>
    public string ToAptitudeString()
    {
        // Main cards show "max" instead of a ratio; GetMaxAptitude falls back to the config cap
        // when no cap is stored.
        return isMainCard ? "max" : Aptitude + "/" + GetMaxAptitude();
    }

    /// <summary>
    /// 我的战前满血比例
    /// </summary>
    /// <returns></returns>
    public float GetHpRate()
    {
        // Ratio of current to maximum HP; with HP 0, float division gives NaN or infinity.
        return NowHP / (float)HP;
    }

    /// <summary>
    /// 我的名字 + 等级 + 品阶
    /// </summary>
    /// <returns></returns>
    public string ToNameQLV()
    {
        // Main cards show the player's name instead of the card name.
        if (isMainCard)
            return Global.GetInstance().user.name;
            
        return Name;
    }

    /// <summary>
    /// 我的名字 + 强化 + 等级 + 品阶
    /// </summary>
    /// <returns></returns>
    public string ToNameString()
    {
        if (isMainCard)
            return Global.GetInstance().user.name;

        return Name;
    }

    /// <summary>
    /// 我的等级
    /// </summary>
    /// <returns></returns>
    public string ToLevelString()
    {
        //卡牌等级
        return Level + "/" + CardData.MaxLevel;
    }

    /// <summary>
    /// 我的颜色名字
    /// </summary>
    /// <returns></returns>
    public string ToColorName()
    {
        // Combines the quality colour with ToNameQLV, so a main card shows the player name in its
        // colour.
        return "[" + GetQualityColor() + "]" + ToNameQLV() + "[-]";
    }

    /// <summary>
    /// 带有品阶颜色的名字
    /// </summary>
    /// <returns></returns>
    public string ToColorNameEx()
    {
        // Always uses the card's own Name, even for a main card.
        var s = "[" + GetQualityColor() + "]" + Name + "[-]";
        return s;
    }

    /// <summary>
    /// 获取品阶颜色
    /// </summary>
    /// <returns></returns>
    public string GetQualityColor()
    {
        return CardStyle.GetCardColorString(GetBGType);
    }

    /// <summary>
    /// 我的品阶
    /// </summary>
    /// <returns></returns>
    public string ToMaxQualityString()
    {
        return CardStyle.GetQualityString(CardData.MaxQuality);
    }

    /// <summary>
    /// 我的信息
    /// </summary>
    /// <returns></returns>
    public string ToInfoString()
    {
        return CardData.Description;
    }

    /// <summary>
    /// 我的兵法阶层
    /// </summary>
    public int PowerLevel
    {
        get
        {
            return CardStyle.GetPowerLevel(Quality);
        }
    }

    /// <summary>
    /// 我的最大可能的兵法阶层
    /// </summary>
    public int MaxPowerLevel
    {
        get
        {
            return CardStyle.GetMaxPowerLevel(CardData.MaxQuality);
        }
    }

    /// <summary>
    /// 我的卡牌背景
    /// </summary>
    public string PowerLevelIcon
    {
        get
        {
            return CardStyle.GetPowerLevelIcon(GetBGType);
        }
    }

    /// <summary>
    /// 我的最大可能的卡牌背景
    /// </summary>
    public string MaxPowerLevelIcon
    {
        get
        {
            return CardStyle.GetPowerLevelIcon(CardStyle.GetBorderType(CardData.MaxQuality));
        }
    }

    /// <summary>
    /// 获取我的卡牌来源
    /// </summary>
    public string ToFromString()
    {
        return CardData.Way;
    }

    /// <summary>
    /// 我是不是可以吞噬被吞噬==吞噬开关
    /// </summary>
    public bool CanSwallow
    {
        get { return CardData.SwallowLv > 0; }
    }

    /// <summary>
    /// 获得吞噬等级
    /// </summary>
    public int SwallowLv
    {
        get { return CardData.SwallowLv; }
    }

    /// <summary>
    /// 获取根据属性类型获得相应的属性值
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetPropertyByType(CardEffectEnum type)
    {
        // Linear search over the refreshed list; effects that are not listed, such as a zero
        // Attack, give 0.
        foreach (EffectProperty property in Effects)
        {
            if (property.Type == type)
            {
                return property.Value;
            }
        }
        return 0;
    }

    /// <summary>
    /// 判断当前卡牌品阶及等级是否满出租条件
    /// </summary>
    public bool CanRent
    {
        get
        {
            // Renting needs quality above 1 and level above 24, so the minimum is level 25 at
            // quality 2.
            return Quality > 1 && Level > 24;
        }
    }

    /// <summary>
    /// 判断卡牌是否为死亡状态
    /// </summary>
    public bool IsDead
    {
        get { return NowHP <= 0; }
    }

	/// <summary>
	/// 攻击名字，物攻 | 法攻
	/// </summary>
	public string AtkName
	{
		get
		{
			// Only the JX and WZ job types use physical attack; all others count as magic.
			if (this.JobType == CardJobType.JX || this.JobType == CardJobType.WZ)
				return "物攻";
			else
				return "法攻"; 
		}
	}
    #endregion

    #region 经验、等级相关
    /// <summary>
    /// 获取经验的字符串
    /// </summary>
    /// <returns></returns>
    public string ToExpString()
    {
        return Exp.ToString() + "/" + Global.GetInstance().levelExpData.GetExp(Level, isMainCard);
    }
    /// <summary>
    /// 当前等级经验的进度
    /// </summary>
    /// <returns></returns>
    public float GetExpRate()
    {
        return (float)Exp / (float)Global.GetInstance().levelExpData.GetExp(Level, isMainCard);
    }
    /// <summary>
    /// 消耗多少经验将卡牌强化到满级
    /// </summary>
    /// <returns>The last max level exp.</returns>
    public int GetLastMaxLevelExp()
    {
        // Adds the table total between Level and MaxLevel - 1 to the experience still missing in
        // the current level.
        int iTotal = 0;
        iTotal += Global.GetInstance().levelExpData.GetTotalExp(Level, (MaxLevel - 1), isMainCard);
        iTotal += Global.GetInstance().levelExpData.GetExp(Level, isMainCard) - Exp;
        return iTotal;
    }
    /// <summary>
    /// 获取卡牌的来源信息数据，能够体现出是第几章，第几节
    /// </summary>
    /// <returns></returns>
    public List<CopyLevelData> GetCopySource()
    {
        // Filled once from CardData.CopyLevels, skipping IDs with no copy entry. If every lookup
        // fails, the list stays empty and the lookup runs again on the next call.
        if (this.list.Count == 0 && this.CardData.CopyLevels.Count > 0)
        {
            if (this.CardData.CopyLevels.Count > 0)
            {
                var ite = this.CardData.CopyLevels.GetEnumerator();
                while (ite.MoveNext())
                {
                    int itemID = ite.Current;
                    CopyLevelData data = Global.GetInstance().copyInfoData.FindCopyLevelByID(itemID);
                    if (data != null)
                    {
                        this.list.Add(data);
                    }
                }
            }
        }
        return this.list;
    }
    #endregion

    #region 卡牌系的保留
    /// <summary>
    /// 获得輪迴等級和輪迴轉生中神将升級需要用到的卡牌Type,主角等換不出來這種數據
    /// type=100000-200000輪迴等級升級
    /// type=200000-300000輪迴轉生
    /// </summary>
    public int TypeID
    {
        get { return CardData.GroupID; }
    }
    #endregion


    /// <summary>
    /// 获取卡牌资质上限  如果此卡牌可以进化，则取被进化卡牌资质上限
    /// </summary>
    /// <returns>The max aptitude.</returns>
    public int GetMaxAptitude()
    {
        // A stored cap of 0 means unset and falls back to the config cap.
        if(MaxAptitude == 0)  return CardData.MaxAptitude;
        return MaxAptitude;
    }

    /// <summary>
    /// 获取卡牌羁绊数据列表
    /// </summary>
    public List<FetterItem> Fetters
    {
        get
        {
            // Looks up config by StaticID on every read instead of using CardData.
            RoleCardData roleCardData = Global.GetInstance().roleCardData;
            return roleCardData.GetRoleCard(this.StaticID).GetFetterInfo();
        }
    }
    
    /// <summary>
    /// 获取当前卡牌唤醒翅膀颜色
    /// </summary>
    /// <returns></returns>
    public Color GetWingColor()
    {
        return CardStyle.GetWingColor(WakeLV);
    }
}
