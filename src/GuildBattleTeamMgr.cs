/*
 * Holds the player's guild-battle formation and the guild war team list in static state, and
 * builds ordered candidate lists for filling a formation. InitData loads the guild member list
 * first, then fetches the saved formation into TeamInfo. The candidate lists and lookups all read
 * TeamInfo.FightList. UpdateBattleFormation serialises a new slot array, sends it, and copies it
 * into TeamInfo only after the server accepts it. Team-item sorting passes its key through a
 * static field, so SortCardList and SortCard share state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuildBattleTeamMgr
{
    public const int MAX_CARD_COUNT = 4;
    public const int MAX_MEMBER_COUNT = 8;
    public const int MAX_FIGHTHELP_COUNT = 8;

    public const int Max_Battle_Card = 10;

    /// <summary>
    /// Single shared formation. FightList and the candidate lists reflect whatever InitData or
    /// UpdateBattleFormation last stored here.
    /// </summary>
    public static GuildBattleTeam TeamInfo = new GuildBattleTeam();

    public static int GuildTeamPower = 0;

    public static List<GuildWarTeamItem> teamList = new List<GuildWarTeamItem>();

    /// <summary>
    /// The requests are nested: the formation is fetched only after the member list loads, and
    /// finish receives false if either step fails. A failed formation fetch leaves TeamInfo with
    /// its previous contents.
    /// </summary>
    public static void InitData(OnFinish finish)
    {
        GuildDataManager.GetGuildMemberList(MonoMainScene.mono, false, delegate(bool isfinish)
        {
            if (isfinish)
            {
                NetManager.GetGuildBattleFormation(MonoMainScene.mono, delegate(NetReceive receive)
                        {
                            if (receive.isComplate)
                            {
                                TeamInfo.Deserialize(receive.body);
                            }
                            finish.Invoke(receive.isComplate);
                        });
            }else
            {
                finish.Invoke(false);
            }

        });

    }

    /// <summary>
    /// Each slot is serialised in order and joined with semicolons, with empty slots written as
    /// e:0. For slots [A, null, B] the result is "a;e:0;b", where a and b are the SerializeString
    /// output of A and B.
    /// </summary>
    public static void UpdateBattleFormation(GuildBattleCard[] fightlist, int matrix, OnFinish finish)
    {
        int count = 0;
        string fight = string.Empty;
        for (int i = 0; i < fightlist.Length; i++)
        {
            if (fight != string.Empty)
            {
                fight += ";";
            }
            if (fightlist[i] == null)
            {
                fight += "e:0";
                continue;
            }
            fight += fightlist[i].SerializeString();
            count++;
        }
        // A formation with no filled slot is refused locally with an alert, and no request is
        // sent.
        if (count == 0)
        {
            UIAlter.ShowInfo("至少需要上阵一个角色");
            finish.Invoke(false);
            return;
        }
        NetManager.UpdateGuildBattleFormation(MonoMainScene.mono, fight, matrix, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // The caller's array is stored by reference, so later edits to it also change the
                // saved formation.
                TeamInfo.FightList = fightlist;
                TeamInfo.MatrixMethodId = matrix;
            }
            finish.Invoke(receive.isComplate);
        });
    }

    public static GuildBattleCard[] FightList
    {
        get
        {
            return TeamInfo.FightList;
        }
    }

    /// <summary>
    /// Candidates come from the user's own cards, skipping the main card and any card type other
    /// than normal. A card already in the formation is returned as the formation's own object, so
    /// both lists share one instance.
    /// </summary>
    public static List<GuildBattleCard> UserCardList
    {
        get
        {
            List<GuildBattleCard> gbclist = new List<GuildBattleCard>();
            foreach (RoleCard rc in Global.GetInstance().rolecards.dataList)
            {
                if (rc.isMainCard)
                    continue;
                if (rc.cardType != E_CardType.NormalCard)
                    continue;
                GuildBattleCard gbc = FindFightCard(rc.ID, false);
                if (gbc == null)
                {
                    gbc = new GuildBattleCard(rc);
                }
                gbclist.Add(gbc);
            }
            gbclist.Sort(SortBattleCard);
            return gbclist;
        }
    }

    /// <summary>
    /// Same approach for guild members other than the current player, read from
    /// GuildDataManager.fansList, which InitData loads before the formation.
    /// </summary>
    public static List<GuildBattleCard> GuildMemberList
    {
        get
        {
            List<GuildBattleCard> gbclist = new List<GuildBattleCard>();
            foreach (GuildMember gm in GuildDataManager.fansList)
            {
                if (gm.IsMe)
                    continue;
                GuildBattleCard gbc = FindFightCard(gm.PlayerID, true);
                if (gbc == null)
                {
                    gbc = new GuildBattleCard(gm);
                }
                gbclist.Add(gbc);
            }
            gbclist.Sort(SortBattleCard);
            return gbclist;
        }
    }

    /// <summary>
    /// Puts fighting entries first, then higher Quality, higher Power, higher Level. Last comes
    /// ascending playerID for player entries or ascending CardID for cards, with that last key
    /// chosen by gbc1 alone. Example: two fighting cards of equal quality with Power 500 and 300
    /// sort the 500 one first.
    /// </summary>
    private static int SortBattleCard(GuildBattleCard gbc1, GuildBattleCard gbc2)
    {
        if (gbc1.IsFight && !gbc2.IsFight)
        {
            return -1;
        }
        if (gbc2.IsFight && !gbc1.IsFight)
        {
            return 1;
        }
        if (gbc1.Card.Quality > gbc2.Card.Quality)
        {
            return -1;
        }
        if (gbc1.Card.Quality < gbc2.Card.Quality)
        {
            return 1;
        }
        if (gbc1.Power > gbc2.Power)
        {
            return -1;
        }
        if (gbc1.Power < gbc2.Power)
        {
            return 1;
        }
        if (gbc1.Level > gbc2.Level)
        {
            return -1;
        }
        if (gbc1.Level < gbc2.Level)
        {
            return 1;
        }
        if (gbc1.IsPlayer)
        {
            if (gbc1.playerID > gbc2.playerID)
            {
                return 1;
            }
            if (gbc1.playerID < gbc2.playerID)
            {
                return -1;
            }
        }else
        {
            if (gbc1.CardID > gbc2.CardID)
            {
                return 1;
            }
            if (gbc1.CardID < gbc2.CardID)
            {
                return -1;
            }
        }
        return 0;
    }

    /// <summary>
    /// Linear scan of the formation. Entries of the other kind are skipped, so a player ID never
    /// matches a card ID with the same number. Returns null when the id is not placed.
    /// </summary>
    private static GuildBattleCard FindFightCard(int id, bool isplayer)
    {
        for (int i = 0; i < FightList.Length; i++)
        {
            if (FightList[i] == null || FightList[i].IsPlayer != isplayer)
            {
                continue;
            }
            if (id == (isplayer ? FightList[i].PlayerID : FightList[i].CardID))
            {
                return FightList[i];
            }
        }
        return null;
    }
    /// <summary>
    /// Builds a compact slot string with p:, c: and e:0 prefixes over exactly Max_Battle_Card
    /// slots, so FightList must hold at least 10 entries or the indexing throws.
    /// </summary>
    private static string FightListString
    {
        get
        {
            string fight = string.Empty;
            for (int i = 0; i < Max_Battle_Card; i++)
            {

                if (fight != string.Empty)
                {
                    fight += ";";
                }
                if (FightList[i] == null)
                {
                    fight += "e:0";
                }
                else if (FightList[i].IsPlayer)
                {
                    fight += "p:" + FightList[i].PlayerID;
                }else
                {
                    fight += "c:" + FightList[i].CardID;
                }
             }
        return fight;
        }
    }

    #region 战斗玩家队伍

    public static void GuildWarTeamList(int GuildId,OnFinish callback)
    {
        NetManager.GetGuildWarTeamInfo(MonoMainScene.mono, GuildId, delegate(NetReceive receive)
        {

            if (receive.state == E_NetState.done && receive.body != null)
            {
                // teamList is replaced only when the request is done and has a body. Otherwise the
                // previous list stays and callback gets false.
                teamList = JsonListBase<GuildWarTeamItem>.Deserializes(receive.body.listData);
               
                callback(true);
                return;
            }
            callback(false);
        }
        );

    }

    private static CardSortType _softtype;
   /// <summary>
   /// The sort key travels through the static _softtype because the comparison delegate takes no
   /// extra argument, so two sorts must not interleave.
   /// </summary>
   public static void SortCardList(List<GuildWarTeamItem> cardlist, CardSortType type)
    {
        _softtype = type;
        cardlist.Sort(SortCard);
    }


    /// <summary>
    /// Lv and FightForce sort ascending; ReverseLv and ReFightForce sort descending. Ties and any
    /// other type fall through to ascending PlayerId. Example: FightForce 1200 and 900 puts 900
    /// first, while ReFightForce puts 1200 first.
    /// </summary>
    private static int SortCard(GuildWarTeamItem rc1, GuildWarTeamItem rc2)
    {
        switch (_softtype)
        {
            case CardSortType.Lv:
                if (rc1.Level > rc2.Level)
                {
                    return 1;
                }
                if (rc1.Level < rc2.Level)
                {
                    return -1;
                }
                break;
            case CardSortType.ReverseLv:
                if (rc1.Level < rc2.Level)
                {
                    return 1;
                }
                if (rc1.Level > rc2.Level)
                {
                    return -1;
                }
                break;
            case CardSortType.FightForce:
                if (rc1.FightForce > rc2.FightForce)
                {
                    return 1;
                }
                if (rc1.FightForce < rc2.FightForce)
                {
                    return -1;
                }
                break;
            case CardSortType.ReFightForce:
                if (rc1.FightForce < rc2.FightForce)
                {
                    return 1;
                }
                if (rc1.FightForce > rc2.FightForce)
                {
                    return -1;
                }
                break;
            default:
                break;
        }
        if (rc1.PlayerId < rc2.PlayerId)
        {
            return -1;
        }
        if (rc1.PlayerId > rc2.PlayerId)
        {
            return 1;
        }
        return 0;
    }
    #endregion
}
