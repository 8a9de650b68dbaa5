/*
 * Turns a battle response into data for replay: both teams' card lists, the rewards and a list of
 * report records. The report arrives as one string, which is split on ';' into records and each
 * record on '|' into fields. The last letter of field 0 selects the record kind, fields 1 and 2
 * hold side and position for the kinds built on BattelfieldBase, and the remaining fields depend
 * on the kind. An attack record is followed by as many defend records as it names, and
 * FieldDeserialize attaches those to it instead of listing them separately. Battlefield and
 * Raidfield fold experience, silver and prestige rewards into totals and keep other rewards as
 * BagItem entries.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// After the two shared fields come [3] the number of targets, [4] the skill id, [5] health and an
/// optional [6] buffer. For example, "a|1|3|2|1001|-5" gives a player-side attacker at position 3
/// with two target slots and skill 1001. Its health is clamped from -5 to 0, and AddBuffer stays at
/// the enum's zero value.
/// </summary>
public class Attackfield : BattelfieldBase
{
    public RoundAtkType atkType;
    public AtkStatus atkStatus;
    public int SkillID;
    public int AtkCount;
    public Defenfield[] Defenfields;
    public int Health = 0;
    public BufferType AddBuffer;

    public Attackfield(RoundAtkType atkType, string[] field)
        : base(field)
    {
        this.atkType = atkType;
        AtkCount = int.Parse(field[3]);
        // The slots start null and are filled in order by BattlefieldItem.AddDefen as the
        // following defend records are read.
        Defenfields = new Defenfield[AtkCount];
        SkillID = int.Parse(field[4]);
        Health = int.Parse(field[5]);
        if (field.Length > 6)
        {
            AddBuffer = (BufferType)int.Parse(field[6]);
        }
        if (Health < 0)
        {
            Health = 0;
        }
    }
}

/// <summary>
/// Reads the two fields shared by attack, buffer, clear, bench and defend records: side, where 1
/// means the player's side, and position. Field 0, the kind, is read by BattlefieldItem. A
/// non-numeric field makes int.Parse throw.
/// </summary>
public class BattelfieldBase
{
    public bool IsPlayer;
    public int Local;

    public BattelfieldBase(string[] field)
    {
        IsPlayer = int.Parse(field[1]) == 1 ? true : false;
        Local = int.Parse(field[2]);
    }
}

/// <summary>
/// Holds one parsed battle. Deserialize, PKDeserialize and ScoutDeserialize read the same team and
/// report data but read rewards differently. Each one replaces the card lists and the report, and
/// through FieldDeserialize also sets IsWin, TurnCount and StarCount.
/// </summary>
public class Battlefield : IJsonSerialize
{
    public RewardType[] Rewards;
    public RoleCardList PalyCards;
    public RoleCardList EnemyCards;
    public List<BattlefieldItem> Battlefields;
    public bool IsWin;
    public int TurnCount;
    public bool IsOver;
    public List<BagItem> FinishRewards;
    public int RewardSilver = 0;
    public int RewardExp = 0;
    public int RewardPrestige = 0;
    public int StarCount;

    public Battlefield()
    {
    }

    public Battlefield(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        PalyCards = new RoleCardList();
        PalyCards.BattleDeserialize(jsondata["att"] as List<object>);
        EnemyCards = new RoleCardList();
        EnemyCards.BattleDeserialize(jsondata["def"] as List<object>);
        List<object> finishReward = jsondata["finishReward"] as List<object>;
        // A non-empty "finishReward" list marks the battle as over. Otherwise, a "reward" key
        // supplies only the reward types and sets IsOver to false. With neither, IsOver and both
        // reward fields keep their previous values.
        if (finishReward != null && finishReward.Count > 0)
        {
            IsOver = true;
            // isAdd false replaces the totals, so when a type repeats in one list the last amount
            // wins: experience entries of 50 and then 30 give RewardExp 30.
            FinishRewards = FinishRewardDeserialize(finishReward, false);
        }
        else if (jsondata.hasKey("reward"))
        {
            Rewards = RewardDeserialize(jsondata["reward"] as List<object>);
            IsOver = false;
        }
        Battlefields = FieldDeserialize(new MiniJsonData(jsondata["fightInfo"]));
    }

    public void PKDeserialize(MiniJsonData jsondata)
    {
        PalyCards = new RoleCardList();
        PalyCards.BattleDeserialize(jsondata["att"] as List<object>);
        EnemyCards = new RoleCardList();
        EnemyCards.BattleDeserialize(jsondata["def"] as List<object>);
        Battlefields = FieldDeserialize(new MiniJsonData(jsondata["fightInfo"]));
        // Here "reward" is read as full items, and IsOver is never set.
        if (jsondata.hasKey("reward"))
        {
            List<object> rewards = jsondata["reward"] as List<object>;

            FinishRewards = FinishRewardDeserialize(rewards, false);
        }
    }

    public void ScoutDeserialize(MiniJsonData jsondata)
    {
        PalyCards = new RoleCardList();
        PalyCards.BattleDeserialize(jsondata["att"] as List<object>);
        EnemyCards = new RoleCardList();
        EnemyCards.BattleDeserialize(jsondata["def"] as List<object>);
        Battlefields = FieldDeserialize(new MiniJsonData(jsondata["fightInfo"]));
        // Scout rewards arrive as plain numbers rather than item lists, so FinishRewards and
        // RewardPrestige are left untouched.
        RewardSilver = (int)jsondata["silver"];
        RewardExp = (int)jsondata["exp"];
    }

    /// <summary>
    /// Maps each entry's "ic" code to a RewardType through RewardCode. Entries that are not
    /// dictionaries get RewardType.MaxCount so that positions still match the input. A null or
    /// empty list yields null, not an empty array.
    /// </summary>
    public RewardType[] RewardDeserialize(List<object> jsondata)
    {
        RewardType[] reward = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            reward = new RewardType[jsondata.Count];
            int i = 0;
            // The counter i is captured by the delegate, which ForEach calls in list order.
            jsondata.ForEach(
                delegate(object jsonData)
                {
                    Dictionary<string, object> dic = jsonData as Dictionary<string, object>;
                    if (dic != null)
                    {
                        reward[i] = RewardCode.GetRewardType((string)dic["ic"]);
                    }
                    else
                    {
                        reward[i] = RewardType.MaxCount;
                    }
                    i++;
                });
        }
        return reward;
    }

    /// <summary>
    /// Each dictionary entry becomes a BagItem. Experience, silver and prestige amounts from "in"
    /// go to RewardExp, RewardSilver and RewardPrestige instead of the list, so a list holding only
    /// those types returns an empty list. Non-dictionary entries are skipped, and null or empty
    /// input returns null. With isAdd true each amount is added to its total; otherwise it
    /// overwrites the total.
    /// </summary>
    public List<BagItem> FinishRewardDeserialize(List<object> jsondata, bool isAdd)
    {
        List<BagItem> rewards = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            rewards = new List<BagItem>();
            jsondata.ForEach(
                delegate(object jsonData)
                {
                    Dictionary<string, object> dic = jsonData as Dictionary<string, object>;
                    if (dic != null)
                    {
                        BagItem bag = new BagItem();
                        // The item is parsed first so that its Type picks the branch. The amount
                        // is then read again straight from the dictionary's "in" value.
                        bag.Deserialize(new MiniJsonData(dic));
                        if (bag.Type == RewardType.Exp)
                        {
                            int exp = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardExp += exp;
                            }
                            else
                            {
                                RewardExp = exp;
                            }
                        }
                        else if (bag.Type == RewardType.Silver)
                        {
                            int silver = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardSilver += silver;
                            }
                            else
                            {
                                RewardSilver = silver;
                            }
                        }
                        else if (bag.Type == RewardType.Prestige)
                        {
                            int prestige = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardPrestige += prestige;
                            }
                            else
                            {
                                RewardPrestige = prestige;
                            }
                        }
                        else
                        {
                            rewards.Add(bag);
                        }
                    }
                });
        }
        return rewards;
    }

    /// <summary>
    /// Reads the winner, the turn count and the star count, then walks the report. attCount counts
    /// the defend records still owed to the last attack, and while it is positive each record goes
    /// to that attack instead of becoming a new item.
    /// </summary>
    public List<BattlefieldItem> FieldDeserialize(MiniJsonData jsondata)
    {
        List<BattlefieldItem> battlefields = null;
        if (jsondata != null)
        {
            IsWin = (int)jsondata["winSide"] == 1 ? true : false;
            TurnCount = (int)jsondata["turn"];
            // For example, "s|1;a|1|2|1|5|80;d|0|4|0|0|30|0|0|0|1" gives two items, a round and an
            // attack, and the defend record fills the attack's slot 0.
            string[] fieldStrs = ((string)jsondata["report"]).Split(';');
            StarCount = (int)jsondata["starNum"];
            battlefields = new List<BattlefieldItem>();
            BattlefieldItem field = null;
            int attCount = 0;
            for (int i = 0; i < fieldStrs.Length; i++)
            {
                if (attCount > 0) 
                {
                    // The slot index counts up from zero: with AttackCount 2, attCount is 2 and
                    // then 1, giving slots 0 and 1.
                    field.AddDefen(fieldStrs[i], field.AttackCount - attCount);
                    attCount--;
                }
                else
                {
                    var fStr = fieldStrs[i].Split('|');
                    // Skips an empty record, such as the one after a trailing ';'.
                    if (fStr[0] == string.Empty)
                        continue;
                    field = new BattlefieldItem(fStr);
                    // Non-attack records, and attack records whose constructor failed, report
                    // AttackCount 0, so the next record starts a new item.
                    if (field.Type == FieldType.Attack)
                    {
                        attCount = field.AttackCount;
                    }
                    battlefields.Add(field);
                }
            }
        }
        return battlefields;
    }

}

/// <summary>
/// Wraps one report record. Only the sub-object that matches Type is set, and the others stay null.
/// </summary>
public class BattlefieldItem
{
    public FieldType Type;
    public int Round;
    public Attackfield atkfield;
    public Bufferfield bufferfield;
    public Clearfield clearfield;
    public Benchfield benchfield;
    public Fightfield fightfield;

    public BattlefieldItem(string[] field)
    {
        try
        {
            // Round records keep just their number. Defen and unrecognised kinds get no
            // sub-object, because defend records that follow an attack are attached to it through
            // AddDefen.
            Type = GetType(field[0]);
            switch (Type)
            {
                case FieldType.Round:
                    Round = int.Parse(field[1]);
                    break;
                case FieldType.Attack:
                    atkfield = new Attackfield(GetAtkType(field[0]), field);
                    break;
                case FieldType.Buffer:
                    bufferfield = new Bufferfield(field);
                    break;
                case FieldType.Clear:
                    clearfield = new Clearfield(field);
                    break;
                case FieldType.Bench:
                    benchfield = new Benchfield(field);
                    break;
                case FieldType.Fight:
                    fightfield = new Fightfield(field);
                    break;
            }
        }
        catch (Exception ex)
        {
            // A parse failure is logged and the item is still returned, with Type set and its
            // sub-object null.
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    /// <summary>
    /// Ignored when this item has no attack data or when index is past the last slot. A later
    /// record for the same index replaces the earlier one.
    /// </summary>
    public void AddDefen(string strData, int index)
    {
        if (atkfield != null && atkfield.Defenfields.Length > index)
        {
            string[] field = strData.Split('|');
            atkfield.Defenfields[index] = new Defenfield(field);
        }
    }

    public int AttackCount
    {
        get
        {
            if (atkfield != null)
            {
                return atkfield.AtkCount;
            }
            return 0;
        }
    }

    /// <summary>
    /// Kinds are told apart by the last character only, so the order of the checks does not change
    /// the result. Endings "a" and "o" are both attacks.
    /// </summary>
    private FieldType GetType(string str)
    {
        if (str.EndsWith("s"))
        {
            return FieldType.Round;
        }
        else if (str.EndsWith("a") || str.EndsWith("o"))
        {
            return FieldType.Attack;
        }
        else if (str.EndsWith("d"))
        {
            return FieldType.Defen;
        }
        else if (str.EndsWith("b"))
        {
            return FieldType.Buffer;
        }
        else if (str.EndsWith("c"))
        {
            return FieldType.Clear;
        }
        else if (str.EndsWith("r"))
        {
            return FieldType.Bench;
        }
        else if (str.EndsWith("m"))
        {
            return FieldType.Fight;
        }
        return FieldType.Null;
    }

    /// <summary>
    /// Only the exact string "a" is a normal attack. "o", or any longer token ending in "a", counts
    /// as a back attack.
    /// </summary>
    private RoundAtkType GetAtkType(string str)
    {
        if (str == "a")
            return RoundAtkType.Attack;
        else
            return RoundAtkType.BackAttack;
    }
}

/// <summary>
/// Field [3] is the bench index.
/// </summary>
public class Benchfield : BattelfieldBase
{
    public int BenchIndex;
    public Benchfield(string[] field)
        : base(field)
    {
        BenchIndex = int.Parse(field[3]);
    }
}

/// <summary>
/// After side and position come [3] the defence type, [4] the buffer and [5] Hurt.
/// </summary>
public class Bufferfield : BattelfieldBase
{
    public BufferType Buffer;
    public DefType defType;
    public int Hurt;
    public Bufferfield(string[] field)
        : base(field)
    {
        defType = (DefType)int.Parse(field[3]);
        Buffer = (BufferType)int.Parse(field[4]);
        Hurt = int.Parse(field[5]);
    }
}

/// <summary>
/// Field [3] is the buffer being removed.
/// </summary>
public class Clearfield : BattelfieldBase
{
    public BufferType DelBuffer;
    public Clearfield(string[] field)
        : base(field)
    {
        DelBuffer = (BufferType)int.Parse(field[3]);
    }
}

/// <summary>
/// After side and position come [3] the defence type, [4] the status, [5] Hurt, [6] the buffer
/// removed, [7] the buffer added, [8] the protector's position and [9] a crit flag where 1 means
/// crit.
/// </summary>
public class Defenfield : BattelfieldBase
{
    public DefType defType;
    public DefStatus defStatus;
    public int Hurt;
    public BufferType AddBuffer;
    public BufferType DelBuffer;
    public int ProtectLocal;
    public bool IsCrit;
    public int NowCombo;
    public int ComboHurt;
    /// <summary>
    /// uiCard, isFirst and isAttackOver are not set by the parser. They start as null, true and
    /// true.
    /// </summary>
    public UIBattleCard uiCard;
    public bool isFirst = true;
    public bool isAttackOver = true;

    public Defenfield(string[] field)
        : base(field)
    {
        defType = (DefType)int.Parse(field[3]);
        defStatus = (DefStatus)int.Parse(field[4]);
        Hurt = int.Parse(field[5]);
        DelBuffer = (BufferType)int.Parse(field[6]);
        AddBuffer = (BufferType)int.Parse(field[7]);
        int protect = int.Parse(field[8]);
        // A non-zero protector position swaps places: the original position moves to ProtectLocal
        // and Local takes the protector's. For Local 2 and field [8] equal to 5, ProtectLocal
        // becomes 2 and Local becomes 5.
        if (protect != 0)
        {
            ProtectLocal = Local;
            Local = int.Parse(field[8]);
        }
        if (int.Parse(field[9]) == 1)
        {
            IsCrit = true;
        }
        else
        {
            IsCrit = false;
        }
    }

    /// <summary>
    /// Keyed on the original position that the swap above stored.
    /// </summary>
    public bool HasProtect
    {
        get
        {
            return ProtectLocal == 0 ? false : true;
        }
    }
}

/// <summary>
/// One entry of a fight history with a left and a right side. Each side has an id, a model id, a
/// name and a custom-head flag, plus a RoleCard built from the model id and named after the player.
/// </summary>
public class FightRecordItem : IJsonSerialize
{
    public int ID;
    public int LId;
    public int LStaticId;
    public string LUserName;
    public bool LIcon;
    public int LServerID;
    public RoleCard LCard;
    public int RId;
    public int RStaticId;
    public string RUserName;
    public bool RIcon;
    public RoleCard RCard;
    public bool WinSide;
    public bool WinType;
    public DateTime AtkTime;

    public FightRecordItem()
    {
    }

    public FightRecordItem(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public virtual void Deserialize(MiniJsonData jsondata)
    {
        
        try
        {
            ID = (int)jsondata["id"];
            LId = (int)jsondata["leftId"];
            LStaticId = (int)jsondata["leftStaticId"];
            // True only when the icon text equals GameConfigData.CustomHead.
            LIcon = jsondata["leftIcon"].ToString() == GameConfigData.CustomHead;
            LUserName = jsondata["leftName"].ToString();
            RId = (int)jsondata["rightId"];
            RStaticId = (int)jsondata["rightStaticId"];
            RIcon = jsondata["rightIcon"].ToString() == GameConfigData.CustomHead;
            RUserName = jsondata["rightName"].ToString();
            WinSide = (int)jsondata["winSide"] == 1 ? true : false;
            // Tells whether the current user won. If the left side won, LId is compared with the
            // user's player id; otherwise RId is. A player on the right side of a left-side win
            // gets false.
            WinType = WinSide ? LId == Global.GetInstance().user.playerid : RId == Global.GetInstance().user.playerid;
            AtkTime = Global.GetWebDate(jsondata["fightTime"].ToString());
            LCard = new RoleCard(LStaticId);
            LCard.Name = LUserName;
            RCard = new RoleCard(RStaticId);
            RCard.Name = RUserName;
            // leftServerId is optional. When it is absent, LServerID keeps its previous value.
            if (jsondata.Contains("leftServerId"))
            {
                LServerID = (int)jsondata["leftServerId"];
            }
        }
        catch (Exception ex)
        {
            // The error is only logged, so fields read before the failing key keep their new
            // values.
            UnityEngine.Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }
}

/// <summary>
/// Unlike the other record kinds, this one is not built on BattelfieldBase: fields 1 to 3 are the
/// two fight ids and VS.
/// </summary>
public class Fightfield
{
    public int PlayFightID;
    public int EnemiFightID;
    public int VS;

    public Fightfield(string[] field)
    {
        PlayFightID = int.Parse(field[1]);
        EnemiFightID = int.Parse(field[2]);
        VS = int.Parse(field[3]);
    }
}

/// <summary>
/// Results of a repeated clear. "reward" holds one list per clear, and each is parsed with isAdd
/// true so that experience, silver and prestige add up across all clears.
/// </summary>
public class Raidfield : IJsonSerialize
{
    public int ClearCount;
    public List<BagItem>[] FinishRewards;
    public int RewardSilver = 0;
    public int RewardExp = 0;
    public int RewardPrestige = 0;
    public Raidfield()
    {

    }

    public Raidfield(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            ClearCount = (int)jsondata["clearCount"];
            List<object> rewards = jsondata["reward"] as List<object>;
            if (rewards != null && rewards.Count > 0)
            {
                // One slot per clear. A slot is null when that clear's entry is not a list or is
                // empty, because FinishRewardDeserialize returns null for those.
                FinishRewards = new List<BagItem>[rewards.Count];
                int i = 0;
                rewards.ForEach(
                    delegate(object jsonData)
                    {
                        List<object> list = jsonData as List<object>;
                        if (rewards != null && rewards.Count > 0)
                        {
                            // For three clears of 20 experience each, RewardExp grows by 60. The
                            // totals are not reset in Deserialize, so calling it twice on one
                            // object adds the amounts twice.
                            FinishRewards[i] = FinishRewardDeserialize(list, true);
                        }
                        else
                        {
                            FinishRewards[i] = null;
                        }
                        i++;
                    });
            }
        }
        catch (Exception ex)
        {
            Trace.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
        }
    }

    /// <summary>
    /// Same steps as Battlefield.FinishRewardDeserialize, but it updates this object's totals.
    /// </summary>
    public List<BagItem> FinishRewardDeserialize(List<object> jsondata, bool isAdd)
    {
        List<BagItem> rewards = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            rewards = new List<BagItem>();
            jsondata.ForEach(
                delegate(object jsonData)
                {
                    Dictionary<string, object> dic = jsonData as Dictionary<string, object>;
                    if (dic != null)
                    {
                        BagItem bag = new BagItem();
                        bag.Deserialize(new MiniJsonData(dic));
                        if (bag.Type == RewardType.Exp)
                        {
                            int exp = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardExp += exp;
                            }
                            else
                            {
                                RewardExp = exp;
                            }
                        }
                        else if (bag.Type == RewardType.Silver)
                        {
                            int silver = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardSilver += silver;
                            }
                            else
                            {
                                RewardSilver = silver;
                            }
                        }
                        else if (bag.Type == RewardType.Prestige)
                        {
                            int prestige = (int)dic["in"];
                            if (isAdd)
                            {
                                RewardPrestige += prestige;
                            }
                            else
                            {
                                RewardPrestige = prestige;
                            }
                        }
                        else
                        {
                            rewards.Add(bag);
                        }
                    }
                });
        }
        return rewards;
    }
}
