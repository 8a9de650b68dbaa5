/*
 * Builds a guild-battle lineup from a server string of up to ten slot entries.
 * GuildBattleTeam.Deserialize parses each entry into a GuildBattleCard, and records the 1-based
 * slot in FightPos. Each card comes from the current user, from a guild fan looked up by id, or
 * from one of the user's role cards. GuildBattleCard wraps these three sources in one IPlayer
 * shape. SerializeString writes a slot back as p: plus the player id, or c: plus the card id.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 联盟战斗卡牌，主要用于排序
/// </summary>
public class GuildBattleCard : IPlayer
{
    public string Name;
    public int Power;
    public int Level;
    public int playerID;
    public string Icon;
    public RoleCard Card;
    public int FightPos;

    /// <summary>
    /// 与主角亲密度
    /// </summary>
    public int Intimacy;

    public GuildBattleCard(RoleCard card)
    {
        Card = card;
        Power = card.Force;
        Name = card.Name;
        Level = card.Level;
        // Cards built from a RoleCard get playerID 0. This makes IsPlayer false, and
        // SerializeString then uses the card id.
        Icon = string.Empty;
        playerID = 0;
    }

    public GuildBattleCard(GuildMember member)
    {
        Card = member.GetCard();
        Power = member.singlepower;
        Name = member.playername;
        Level = member.lv;
        Icon = member.icon;
        playerID = member.PlayerID;

        // Intimacy is set only when the member is in the user's friend list; otherwise it stays 0.
        FriendSample friend = Global.GetInstance().userfriend.GetFriend(playerID);
        if (friend != null)
        {
            Intimacy = friend.intimacy;
        }
    }

    public GuildBattleCard(User user)
    {
        Card = user.GetCard();
        Power = user.maincard.Force;
        Name = user.name;
        Level = user.lv;
        Icon = user.headimg;
        playerID = user.PlayerID;
    }

    public int CardID
    {
        get
        {
            return Card.ID;
        }
    }

    public bool IsPlayer
    {
        get
        {
            return playerID > 0;
        }
    }

    public bool IsFight
    {
        get
        {
            // FightPos stays 0 until Deserialize places the card in a slot, so only placed cards
            // count as fighting.
            return FightPos > 0;
        }
    }

    public string SerializeString()
    {
        return IsPlayer ? "p:" + this.PlayerID : "c:" + CardID;
    }

    #region 接口实现
    public bool IsCustomHeader
    {
        get
        {
            return Icon == "custom";
        }
    }

    public int PlayerID
    {
        get
        {
            return playerID;
        }
    }

    public RoleCard GetCard()
    {
        return Card;
    }

    public string PlayerName
    {
        get
        {
            return "[" + Card.GetQualityColor() + "]" + Name + "[-]";
        }
    }
    #endregion
}

/// <summary>
/// 联盟战玩家出场队伍
/// </summary>
public class GuildBattleTeam : IJsonSerialize
{
    public int MatrixMethodId;
    public List<GuildSkill> SkillList;
    /// <summary>
    /// Fixed at ten slots. Slots that are missing or cannot be resolved hold null.
    /// </summary>
    public GuildBattleCard[] FightList = new GuildBattleCard[10];

    public void Deserialize(MiniJsonData jsondata)
    {
        string heroIdStr = jsondata["heroIds"].ToString();
        // Entries are separated by semicolons, and each one is type:id. For example, p:1001;c:25
        // fills slot 0 from player 1001 and slot 1 from card 25, leaving slots 2 to 9 null.
        string[] strs = heroIdStr.Split(';');
        for (int index = 0; index < 10; index++)
        {
            if (index >= strs.Length)
            {
                FightList[index] = null;
                continue;
            }

            string[] ids = strs[index].Split(':');
            string type = ids[0];
            // Each entry must contain a colon followed by a numeric id; otherwise the indexing or
            // int.Parse throws.
            int staticId = int.Parse(ids[1]);
            GuildBattleCard hero = null;
            switch (type)
            {
                case "p":
                    // The current user's id is built from the user object. Any other player id is
                    // looked up as a guild fan, and the slot stays null if none is found.
                    if (staticId == Global.GetInstance().user.playerid)
                    {
                        hero = new GuildBattleCard(Global.GetInstance().user);
                    }
                    else
                    {
                        GuildMember member = GuildDataManager.GetFansByID(staticId);
                        if (member != null)
                        {
                            hero = new GuildBattleCard(member);
                        }
                    }
                    break;
                case "c":
                    RoleCard card = Global.GetInstance().rolecards.FindCard(staticId);
                    if (card != null)
                    {
                        hero = new GuildBattleCard(card);
                    }
                    break;
                case "e":
                    // e entries are accepted but produce no card, so that slot stays null.
                    break;
            }
            if (hero != null)
            {
                // Slot index 0 becomes FightPos 1, which keeps IsFight true for every placed card.
                hero.FightPos = index + 1;
            }
            FightList[index] = hero;
        }
        MatrixMethodId = (int)jsondata["matrixMethodId"];
        //  明星技能
        this.SkillList = GuildSkillList.Deserializes(new MiniJsonData(jsondata["skillList"]).listData);
    }
}
