/*
 * Static helpers for the player's role cards, in three groups. Lookups and server requests: each
 * request sends its change through NetManager, updates the local cards or the user's matrix IDs
 * only on a successful reply, and reports the outcome through ChgCallBack. Team and sort helpers:
 * they pick the cards of formation 1, 2 or 3, and sort through one comparer that reads the static
 * _softtype. An evolution-availability cache: UpataCount and SetNeedRefreshEInfo queue qualities
 * in needRefreshE, RefreshCanDoEvolution recomputes those cards, stores per-quality results in
 * hasRefreshE and clears the queue, and CKESwitch reads the stored results.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RoleCardHelper
{
    /// <summary>
    /// Number of formation slots. GetFightCards builds arrays of this size and ChgCardsFormation
    /// always serializes exactly this many entries, so fightLocation values must fall in 0..5.
    /// </summary>
    public const int MAX_FIGHT_CARD = 6;
    /// <summary>
    /// Three maps from static ID to a count; upCardCount increments or decrements one map passed to
    /// it.
    /// </summary>
    public static Dictionary<int, int>[] CardCount = new Dictionary<int,int>[]{
        new Dictionary<int, int>(),
        new Dictionary<int, int>(),
        new Dictionary<int, int>()};
    /// <summary>
    /// Queue of qualities whose evolution state must be recomputed, plus ExpQ for exp cards.
    /// SetNeedRefreshEInfo keeps it free of duplicates, and RefreshCanDoEvolution empties it at the
    /// end.
    /// </summary>
    static List<int> needRefreshE = new List<int> ();
    /// <summary>
    /// Per-quality flag that some card of that quality can evolve; slot 0 also receives the
    /// main-card result. With 15 slots, any card Quality written here must be 0..14 or the write
    /// throws IndexOutOfRangeException.
    /// </summary>
    static bool[] hasRefreshE = new bool[15];
    /// <summary>
    /// When set, RefreshCanDoEvolution rechecks every quality and every exp card regardless of the
    /// queue; it is reset at the end of that refresh.
    /// </summary>
    public static bool NeedRefreshAllE = false;
    /// <summary>
    /// Set by UpataCount for the main card; RefreshCanDoEvolution then recomputes the main card
    /// into hasRefreshE[0] and clears it.
    /// </summary>
    public static bool NeedRefreshME = false;
    /// <summary>
    /// Starts true so the first RefreshCanWake call scans; each scan clears it, and HasWake then
    /// serves later calls until something sets it again.
    /// </summary>
    public static bool HasRefershWake = true;
    public static bool HasWake = false;
    /// <summary>
    /// Sentinel placed in needRefreshE for exp cards; being -1 it is never used as an index into
    /// hasRefreshE.
    /// </summary>
    public const int ExpQ = -1;
    /// <summary>
    /// Sort mode read by SortCard, which Sort calls as a plain comparison; every SortCardList
    /// overload sets it right before sorting.
    /// </summary>
    private static CardSortType _softtype;
    /// <summary>
    /// Element 0 is compared against card Quality and element 1 against card Level. Both arrays
    /// stay null until RefEConfig copies them from the game config, so callers run RefEConfig
    /// first.
    /// </summary>
    public static int[] BlueUpQ;
    public static int[] GreenUpQ;

    public delegate void ChgCallBack(bool chgok);

    /// <summary>
    /// Linear scan returning the first card whose Location equals the argument, or null when none
    /// matches.
    /// </summary>
    public static RoleCard GetRoleCard(int Location, RoleCardList TeamCards)
    {
        foreach (RoleCard tempcard in TeamCards.dataList)
        {
            if (tempcard.Location == Location)
            {
                return tempcard;
            }
        }
        return null;
    }

    /// <summary>
    /// The callback gets true on a completed reply and false on a failed one; the wait dialog is
    /// closed either way. A request with no answer gets NetManager's load-fail alert and no callback.
    /// </summary>
    public static void ChgCardState(MonoBehaviour mono, RoleCard card, int newstate, ChgCallBack callback)
    {
        UIAlter.Open();
        NetManager.SetCardState(mono, card.ID, newstate, ((receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();
                // The local State changes only after the server confirms, so a failed request
                // leaves the card as it was.
                card.State = newstate;
                callback.Invoke(true);
            }
            else
            {
                UIAlter.Close();
                callback.Invoke(false);
            }
        }));
    }

    /// <summary>
    /// Collects every card with the given StaticID; a null source yields an empty list rather than
    /// null.
    /// </summary>
    public static List<RoleCard> FindCardByStaticID(List<RoleCard> dataList, int id)
    {
        List<RoleCard> list = new List<RoleCard>();
        if (dataList == null)
        {
            return list;
        }
        foreach (RoleCard card in dataList)
        {
            if (card.StaticID == id)
            {
                list.Add(card);
            }
        }
        return list;
    }

    /// <summary>
    /// Same static-ID match, but skips the card whose ID equals id, so a card is not counted as a
    /// duplicate of itself.
    /// </summary>
    public static List<RoleCard> FindCardByStaticIDEx(List<RoleCard> dataList, int id, int staticid)
    {
        List<RoleCard> list = new List<RoleCard>();
        if (dataList == null)
        {
            return list;
        }
        foreach (RoleCard card in dataList)
        {
            if (card.StaticID == staticid &&
                card.ID != id)
            {
                list.Add(card);
            }
        }
        return list;
    }

    /// <summary>
    /// Like the overload above, but also drops cards with isRealFight set or Renting set, leaving
    /// only free copies.
    /// </summary>
    public static List<RoleCard> FindIdleCardByStaticIDEx(List<RoleCard> dataList, int id, int staticid)
    {
        List<RoleCard> list = new List<RoleCard>();
        if (dataList == null)
        {
            return list;
        }
        foreach (RoleCard card in dataList)
        {
            if (card.StaticID == staticid &&
                card.ID != id &&
                card.isRealFight == false &&
                card.Renting == false)
            {
                list.Add(card);
            }
        }
        return list;
    }

    /// <summary>
    /// Excludes every card whose ID is in ids; ids must not be null, since Contains is called on it
    /// for each matching card.
    /// </summary>
    public static List<RoleCard> FindCardByStaticIDEx(List<RoleCard> dataList, List<int> ids, int staticid)
    {
        List<RoleCard> list = new List<RoleCard>();
        if (dataList == null)
        {
            return list;
        }
        foreach (RoleCard card in dataList)
        {
            if (card.StaticID == staticid &&
                ids.Contains(card.ID) == false)
            {
                list.Add(card);
            }
        }
        return list;
    }

    /// <summary>
    /// Combines the ID-list exclusion with the isRealFight and Renting filters.
    /// </summary>
    public static List<RoleCard> FindIdleCardByStaticIDEx(List<RoleCard> dataList, List<int> ids, int staticid)
    {
        List<RoleCard> list = new List<RoleCard>();
        if (dataList == null)
        {
            return list;
        }
        foreach (RoleCard card in dataList)
        {
            if (card.StaticID == staticid &&
                ids.Contains(card.ID) == false &&
                card.isRealFight == false &&
                card.Renting == false)
            {
                list.Add(card);
            }
        }
        return list;
    }

    /// <summary>
    /// Serializes exactly six slots as comma-separated IDs with "0" for empty ones. For example,
    /// IDs 12 and 7 in slots 0 and 2 give "12,0,7,0,0,0". cardlist needs at least six entries or
    /// the loop throws. Local locations, friendLocation and the matrix ID change only when the
    /// reply is complete and its state is true.
    /// </summary>
    public static void ChgCardsFormation(MonoBehaviour mono, UserRoleCard usercard, int friendlocation, RoleCard[] cardlist, int matrixMethodId, int flag, ChgCallBack callback)
    {
        string card = string.Empty;
        for (var i = 0; i < MAX_FIGHT_CARD; i++)
        {
            RoleCard temp = cardlist[i];
            if (temp == null)
            {
                card += "0";
            }
            else
            {
                card += temp.ID;
            }

            // No comma after the last slot, so six values give five separators.
            if (i != MAX_FIGHT_CARD - 1)
            {
                card += ",";
            }
        }

        UIAlter.Open();
        NetManager.SetCardFormation(mono, friendlocation, card, matrixMethodId, flag, ((receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();

                // A complete reply can still carry state false; that counts as failure and leaves
                // all local data unchanged.
                if ((bool)receive.body["state"])
                {
                    // Local positions are updated before the callback, so the caller sees the new
                    // layout when it runs.
                    usercard.UpdateLocation(cardlist, flag);
                    Global.GetInstance().user.friendLocation = friendlocation;
                    // A matrixMethodId of zero or less keeps the stored matrix IDs. A flag outside
                    // 1..3 matches no case and stores none, although the formation itself was
                    // still updated.
                    if (matrixMethodId > 0)
                    {
                        switch (flag)
                        {
                            case 1:
                                Global.GetInstance().user.matrixMethodId = matrixMethodId;
                                break;
                            case 2:
                                Global.GetInstance().user.matrixMethodId2 = matrixMethodId;
                                break;
                            case 3:
                                Global.GetInstance().user.matrixMethodId3 = matrixMethodId;
                                break;
                        }
                    }

                    callback.Invoke(true);
                }
                else
                {
                    callback.Invoke(false);
                }
            }
            else
            {
                callback.Invoke(false);
            }
        }));
    }

    /// <summary>
    /// Same request pattern as ChgCardsFormation but only for the matrix ID, and here the value is
    /// stored for any flag 1..3 without the positive check.
    /// </summary>
    public static void UpdateMatrixMethodId(MonoBehaviour mono, int matrixMethodId, int flag, ChgCallBack callback)
    {
        UIAlter.Open();
        NetManager.SetMatrixMethodId(mono, matrixMethodId, flag, ((receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();
                if ((bool)receive.body["state"])
                {
                    switch (flag)
                    {
                        case 1:
                            Global.GetInstance().user.matrixMethodId = matrixMethodId;
                            break;
                        case 2:
                            Global.GetInstance().user.matrixMethodId2 = matrixMethodId;
                            break;
                        case 3:
                            Global.GetInstance().user.matrixMethodId3 = matrixMethodId;
                            break;
                    }
                    callback.Invoke(true);
                }
                else
                {
                    callback.Invoke(false);
                }
            }
            else
            {
                callback.Invoke(false);
            }
        }));
    }

    /// <summary>
    /// Joins the IDs of the cards to consume, for example IDs 3 and 9 give "3,9", and an empty list
    /// sends "". Unlike the other requests, it opens no UIAlter. On a complete reply the chosen
    /// card reloads its fields from the reply body and the swallowed cards are removed from
    /// usercard.
    /// </summary>
    public static void SwallowCard(MonoBehaviour mono, UserRoleCard usercard, RoleCard chooseCard, List<RoleCard> swallowlist, ChgCallBack callback)
    {
        string swallow = string.Empty;
        for (var i = 0; i < swallowlist.Count; i++)
        {
            RoleCard temp = swallowlist[i];
            swallow += temp.ID;
            if (i != swallowlist.Count - 1)
            {
                swallow += ",";
            }
        }
        NetManager.SwallowCard(mono, chooseCard.ID, swallow, ((receive) =>
        {
            if (receive.isComplate)
            {
                // Deserialize runs before DelCards, so the chosen card is already updated when the
                // callback fires.
                chooseCard.Deserialize(receive.body);
                usercard.DelCards(swallowlist);
                callback.Invoke(true);
            }
            else
            {
                callback.Invoke(false);
            }
        }));
    }

    /// <summary>
    /// Places each card of the chosen formation at its fightLocation index, so empty slots stay
    /// null. Two cards with the same index leave the later one from dataList. A flag outside 1..3
    /// returns six nulls. With hasmaincard false the main card is left out.
    /// </summary>
    public static RoleCard[] GetFightCards(RoleCardList TeamCards, bool hasmaincard, int flag)
    {
        RoleCard[] tempRC = new RoleCard[MAX_FIGHT_CARD];
        switch (flag)
        {
            case 1:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        // A positive Location marks membership in formation 1; formations 2 and 3
                        // use Location2 and Location3 and their matching fightLocation fields.
                        if (rolecard.Location > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            tempRC[rolecard.fightLocation] = rolecard;
                        }
                    }
                    break;
                }
            case 2:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        if (rolecard.Location2 > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            tempRC[rolecard.fightLocation2] = rolecard;
                        }
                    }
                    break;
                }
            case 3:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        if (rolecard.Location3 > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            tempRC[rolecard.fightLocation3] = rolecard;
                        }
                    }
                    break;
                }

        }

        return tempRC;
    }

    /// <summary>
    /// Same selection as GetFightCards, but returns a gap-free list in dataList order instead of
    /// slot positions; an unknown flag gives an empty list.
    /// </summary>
    public static List<RoleCard> GetFightCardList(RoleCardList TeamCards, bool hasmaincard, int flag)
    {
        List<RoleCard> cardList = new List<RoleCard>();
        switch (flag)
        {
            case 1:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        if (rolecard.Location > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            cardList.Add(rolecard);
                        }
                    }
                    break;
                }
            case 2:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        if (rolecard.Location2 > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            cardList.Add(rolecard);
                        }
                    }
                    break;
                }
            case 3:
                {
                    foreach (RoleCard rolecard in TeamCards.dataList)
                    {
                        if (rolecard.Location3 > 0)
                        {
                            if (hasmaincard == false)
                            {
                                if (rolecard.isMainCard == true)
                                {
                                    continue;
                                }
                            }
                            cardList.Add(rolecard);
                        }
                    }
                    break;
                }

        }

        return cardList;
    }


    /// <summary>
    /// Looks up the static card data; an unknown ID returns the fixed placeholder string instead of
    /// null.
    /// </summary>
    public static String GetName(int cardid)
    {
        RoleCardItem item = Global.GetInstance().roleCardData.GetRoleCard(cardid);
        if (item == null)
        {
            return "未知";
        }
        return item.Name;
    }

    /// <summary>
    /// Maps the card's JobType to an icon name through CardStyle, with the same placeholder for
    /// unknown IDs.
    /// </summary>
    public static string GetIcoName(int cardid)
    {
        RoleCardItem item = Global.GetInstance().roleCardData.GetRoleCard(cardid);
        if (item == null)
        {
            return "未知";
        }
        return CardStyle.GetJobICOName(item.JobType);
    }

    /// <summary>
    /// Returns the static Description, or the placeholder for unknown IDs.
    /// </summary>
    public static string GetCardInfo(int cardid)
    {
        RoleCardItem item = Global.GetInstance().roleCardData.GetRoleCard(cardid);
        if (item == null)
        {
            return "未知";
        }
        return item.Description;
    }

    // 对卡牌进行排序（升/降）
    public static List<RoleCard> SortCardList(RoleCardList TeamCards, CardSortType type)
    {
        // Sorts the full dataList rather than the idle cards.
        return SortCardList(TeamCards, false, type);
    }
    public static List<RoleCard> SortCardList(RoleCardList TeamCards, bool isidle, CardSortType type)
    {
        // Sorting a copy leaves the order of TeamCards' own lists untouched; isidle selects
        // idlecards as the source.
        List<RoleCard> cardlist = new List<RoleCard>(isidle ? TeamCards.idlecards : TeamCards.dataList);
        SortCardList(cardlist, type);
        return cardlist;
    }
    public static void SortCardList(List<RoleCard> cardlist, CardSortType type)
    {
        // The mode must be stored before Sort, since SortCard has no other way to learn it.
        _softtype = type;
        cardlist.Sort(SortCard);
    }

    /// <summary>
    /// Sorts wrapper items by the RoleCard they hold, using the same rules as plain cards.
    /// </summary>
    public static void SortCardList(List<RoleCardSelect> cardlist, CardSortType type)
    {
        _softtype = type;
        cardlist.Sort(SortCardSelect);
    }

    /// <summary>
    /// Helper entries are ordered by their card field through the shared comparer.
    /// </summary>
    public static void SortCardList(List<HelperUser> cardlist, CardSortType type)
    {
        _softtype = type;
        cardlist.Sort(SortHelperCard);
    }

    /// <summary>
    /// Each mode returns on its first difference; ties fall through to ascending ID so that Sort,
    /// which is unstable, gives a repeatable order. Used puts fighting cards first.
    /// </summary>
    static int SortCard(RoleCard rc1, RoleCard rc2)
    {
        switch (_softtype)
        {
            // Ascending level: levels 5 and 3 return +1, so the level-3 card comes first.
            case CardSortType.Lv:
                {
                    if (rc1.Level > rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return -1;
                    }
                    break;
                }
            // Descending level; equal levels fall to the ID order at the end.
            case CardSortType.ReverseLv:
                {
                    if (rc1.Level < rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return -1;
                    }
                    break;
                }
            // Ascending quality; ReverseQuality below is the descending form.
            case CardSortType.Quality:
                {
                    if (rc1.Quality > rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return -1;
                    }
                    break;
                }
            case CardSortType.ReverseQuality:
                {
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    break;
                }
            // Cards with isfight come before cards without it; within each group, order is by ID.
            case CardSortType.Used:
                {
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }
                    break;
                }
            // Chain of keys, each used only on a tie of the previous one. First cards with
            // hasECard, then the main card, then fighting cards, then lower cardType, then higher
            // Quality, then lower ID.
            case CardSortType.CanEvolution:
                {
                    bool bE1 = rc1.hasECard;
                    bool bE2 = rc2.hasECard;
                    if (bE1 && !bE2)
                    {
                        return -1;
                    }
                    if (!bE1 && bE2)
                    {
                        return +1;
                    }
                    if (rc1.isMainCard && !rc2.isMainCard)
                    {
                        return -1;
                    }
                    if (!rc1.isMainCard && rc2.isMainCard)
                    {
                        return +1;
                    }
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }
                    if (rc1.cardType < rc2.cardType)
                    {
                        return -1;
                    }
                    if (rc1.cardType > rc2.cardType)
                    {
                        return +1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    break;
                }
            // Descending ID, the reverse of the ID case below.
            case CardSortType.ReverseID:
                {
                    if (rc1.ID < rc2.ID)
                    {
                        return +1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return -1;
                    }
                    break;
                }
            case CardSortType.ID:
                {
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    break;
                }
            // Higher quality first, then higher level, then ascending ID.
            case CardSortType.Def:
                {
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return -1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return +1;
                    }
                    break;
                }
            // Higher SwallowLv first, then ascending Quality, ascending Level and ascending ID, so
            // among equal swallow levels the weakest cards lead.
            case CardSortType.SwallowLv:
                {
                    if (rc1.SwallowLv > rc2.SwallowLv)
                    {
                        return -1;
                    }
                    if (rc1.SwallowLv < rc2.SwallowLv)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return -1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    break;
                }
            // Main card first, then fighting cards, then higher Quality, higher Level, higher
            // Force, and finally ascending ID.
            case CardSortType.FightQualityLvPowerID:
                {
                    if (rc1.isMainCard && !rc2.isMainCard)
                    {
                        return -1;
                    }
                    if (!rc1.isMainCard && rc2.isMainCard)
                    {
                        return +1;
                    }
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return -1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.Force > rc2.Force)
                    {
                        return -1;
                    }
                    if (rc1.Force < rc2.Force)
                    {
                        return +1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    break;
                }
            // Same as the mode above but without the main-card key, and non-fighting cards come
            // first.
            case CardSortType.NoFightQualityLvPowerID:
                {
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return +1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return -1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return -1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.Force > rc2.Force)
                    {
                        return -1;
                    }
                    if (rc1.Force < rc2.Force)
                    {
                        return +1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    break;
                }
            // Like FightQualityLvPowerID, except Force is compared before Level.
            case CardSortType.FightQualityPowerLvID:
                {
                    if (rc1.isMainCard && !rc2.isMainCard)
                    {
                        return -1;
                    }
                    if (!rc1.isMainCard && rc2.isMainCard)
                    {
                        return +1;
                    }
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Force > rc2.Force)
                    {
                        return -1;
                    }
                    if (rc1.Force < rc2.Force)
                    {
                        return +1;
                    }
                    if (rc1.Level > rc2.Level)
                    {
                        return -1;
                    }
                    if (rc1.Level < rc2.Level)
                    {
                        return +1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    break;
                }
            // Higher BreakUpCount first; ties go by descending ID, so the ascending-ID fallback is
            // reached only for equal IDs.
            case CardSortType.Break:
                {
                    if (rc1.BreakUpCount > rc2.BreakUpCount)
                    {
                        return -1;
                    }
                    if (rc1.BreakUpCount < rc2.BreakUpCount)
                    {
                        return +1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return -1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return +1;
                    }
                    break;
                }
            // Cards that are not renting come first, then living cards, then fighting cards, then
            // higher Force; remaining ties use ascending ID.
            case CardSortType.Babel:
                {
                    if (rc1.Renting && !rc2.Renting)
                    {
                        return +1;
                    }
                    if (!rc1.Renting && rc2.Renting)
                    {
                        return -1;
                    }

                    if (rc1.IsDead && !rc2.IsDead)
                    {
                        return +1;
                    }
                    if (!rc1.IsDead && rc2.IsDead)
                    {
                        return -1;
                    }

                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }

                    if (rc1.Force > rc2.Force)
                    {
                        return -1;
                    }
                    if (rc1.Force < rc2.Force)
                    {
                        return +1;
                    }
                    break;
                }
            // Same key chain as CanEvolution, with hasWake in place of hasECard as the first key.
            case CardSortType.Wake:
                {
                    bool bE1 = rc1.hasWake;
                    bool bE2 = rc2.hasWake;
                    if (bE1 && !bE2)
                    {
                        return -1;
                    }
                    if (!bE1 && bE2)
                    {
                        return +1;
                    }
                    if (rc1.isMainCard && !rc2.isMainCard)
                    {
                        return -1;
                    }
                    if (!rc1.isMainCard && rc2.isMainCard)
                    {
                        return +1;
                    }
                    if (rc1.isfight && !rc2.isfight)
                    {
                        return -1;
                    }
                    if (!rc1.isfight && rc2.isfight)
                    {
                        return +1;
                    }
                    if (rc1.cardType < rc2.cardType)
                    {
                        return -1;
                    }
                    if (rc1.cardType > rc2.cardType)
                    {
                        return +1;
                    }
                    if (rc1.Quality < rc2.Quality)
                    {
                        return +1;
                    }
                    if (rc1.Quality > rc2.Quality)
                    {
                        return -1;
                    }
                    if (rc1.ID < rc2.ID)
                    {
                        return -1;
                    }
                    if (rc1.ID > rc2.ID)
                    {
                        return +1;
                    }
                    break;
                }
        }
        // A mode with no case here sorts purely by ascending ID.
        if (rc1.ID < rc2.ID)
        {
            return -1;
        }
        if (rc1.ID > rc2.ID)
        {
            return +1;
        }
        return 0;
    }

    /// <summary>
    /// Compares the wrapped cards, so RoleCardSelect lists follow the same _softtype rules.
    /// </summary>
    public static int SortCardSelect(RoleCardSelect rc1, RoleCardSelect rc2)
    {
        return SortCard(rc1.card, rc2.card);
    }

    public static int SortHelperCard(HelperUser hu1, HelperUser hu2)
    {
        return SortCard(hu1.card, hu2.card);
    }

    /// <summary>
    /// Gives every role card the effects of the equipment FindEquipListByCard returns for it.
    /// Nothing runs when either list is empty, and cards with no equipment keep their current
    /// values.
    /// </summary>
    public static void AppendEquipValues()
    {
        UserRoleCard rolecards = Global.GetInstance().rolecards;
        UserEquipCard equipcards = Global.GetInstance().equipcards;
        if (rolecards.dataList != null && rolecards.dataList.Count > 0 &&
            equipcards.dataList != null && equipcards.dataList.Count > 0)
        {
            rolecards.dataList.ForEach(card =>
                {
                    List<EquipCard> list = equipcards.FindEquipListByCard(card);
                    if (list != null && list.Count > 0)
                    {
                        card.EquipRefresh(list);
                    }
                });
        }
    }

    /// <summary>
    /// Single-card form of AppendEquipValues; it also skips the card when no equipment is found.
    /// </summary>
    public static void AppendEquipValue(RoleCard card)
    {
        UserEquipCard equipcards = Global.GetInstance().equipcards;
        if (equipcards.dataList != null && equipcards.dataList.Count > 0)
        {
            List<EquipCard> list = equipcards.FindEquipListByCard(card);
            if (list != null && list.Count > 0)
            {
                card.EquipRefresh(list);
            }
        }
    }

    /// <summary>
    /// Builds a preview of the evolved form from CrossStaticID, keeping level, aptitude, equipment
    /// effects, skills and wake level. It returns null when the card is null or canEvolution is
    /// false. The result is a new object, and the input card is not changed.
    /// </summary>
    public static RoleCard GetEvolutionCard(RoleCard card)
    {
        if (card == null || card.canEvolution == false)
        {
            return null;
        }
        return new RoleCard(card.CardData.CrossStaticID, card.Level, card.Aptitude, card.EquipEffects, card.Skills, card.WakeLV);
    }

    /// <summary>
    /// Preview of a card after gaining exp. GetNewLevelAndExp receives the current level and total
    /// exp and returns [level, exp]. For example, Exp 50 plus 200 passes 250, and a result above
    /// MaxLevel is clamped to MaxLevel with exp set one below GetExp for that level. Returns a new
    /// card; the input is not changed.
    /// </summary>
    public static RoleCard GetNewLevelCard(RoleCard card, int exp)
    {
        if (card == null)
        {
            return null;
        }

        int totalexp = exp + card.Exp;
        int[] lvexp = Global.GetInstance().levelExpData.GetNewLevelAndExp(card.Level, totalexp, card.isMainCard);
        int newlv = lvexp[0];
        int newexp = lvexp[1];
        if (newlv > card.MaxLevel)
        {
            newlv = card.MaxLevel;
            newexp = Global.GetInstance().levelExpData.GetExp(newlv, card.isMainCard) - 1;
        }

        RoleCard newcard = new RoleCard(card.StaticID, newlv, card.Aptitude, card.EquipEffects, card.Skills, card.WakeLV);
        newcard.Exp = newexp;
        return newcard;
    }


    /// <summary>
    /// Chooses which formation (1..3) applies now. It is 1 unless CopyMapUI is open and an active
    /// copy is selected, in which case that copy's matrixFlag is used.
    /// </summary>
    public static int GetNowFlag()
    {
        if (UIBaseMgr.GetInstance().UIIsOpen("CopyMapUI") == false)
        {
            return 1;
        }
        if (Global.GetInstance().usercopy.selectActiveCopy == null)
        {
            return 1;
        }
        return Global.GetInstance().usercopy.selectActiveCopy.Copy.matrixFlag;
    }


   

    /// <summary>
    /// Queues the evolution recheck that a change to this card requires, and only when isRef is
    /// true. The main card sets NeedRefreshME, exp cards queue ExpQ, and other cards queue
    /// qualities by where they sit against the green and blue thresholds.
    /// </summary>
    public static void UpataCount(RoleCard card, bool isRef, bool isDel)
    {
        if (card.isMainCard)
        {
            if (isRef)
            {
                NeedRefreshME = true;
            }
        }
        else if (isRef && card.cardType == E_CardType.ExpCard)
        {

            SetNeedRefreshEInfo(ExpQ);
        }
        else if (isRef)
        {
            // Thresholds must be loaded before GreenUpQ and BlueUpQ are indexed below.
            RefEConfig();

            // A green-quality or blue-quality card is queued only at or above its level threshold;
            // below it nothing is queued. Cards below green quality are never queued.
            if (GreenUpQ [0] == card.Quality && card.Level >= GreenUpQ [1])
            {

                SetNeedRefreshEInfo(card.Quality);
            }
            else if (BlueUpQ [0] == card.Quality && card.Level >= BlueUpQ [1])
            {
                SetNeedRefreshEInfo(card.Quality);

            }
            else if (GreenUpQ [0] < card.Quality && BlueUpQ [0] > card.Quality)
            {
                SetNeedRefreshEInfo(card.Quality);
            }
            else if (BlueUpQ [0] + 1 == card.Quality)
            {
                SetPurpleRefresh();
            }
            else if (BlueUpQ [0] + 1 < card.Quality)
            {//蓝卡以上   

                SetNeedRefreshEInfo(card.Quality);

            }



        }

    }

    /// <summary>
    /// Queues the three qualities directly above the blue threshold; BlueUpQ must already be
    /// loaded.
    /// </summary>
    public static void SetPurpleRefresh()
    {


        SetNeedRefreshEInfo(BlueUpQ [0] + 1);
        SetNeedRefreshEInfo(BlueUpQ [0] + 2);
        SetNeedRefreshEInfo(BlueUpQ [0] + 3);

    }

    /// <summary>
    /// Loads both threshold arrays once; since the check is only on BlueUpQ, the two are always
    /// assigned together.
    /// </summary>
    public static void RefEConfig()
    {
        if (BlueUpQ == null)
        {
            GameConfigData gamedata = Global.GetInstance().gameConfigData;
            BlueUpQ = gamedata.BlueUpQ;
            GreenUpQ = gamedata.GreenUpQ;
        }
    }

    /// <summary>
    /// Adding creates a key with 1 or increments it. Deleting decrements only an existing key, and
    /// a count that reaches 0 stays in the map.
    /// </summary>
    static void upCardCount(Dictionary<int, int> CardCount, RoleCard card, bool isDel)
    {
        if (isDel)
        {
            if (CardCount.ContainsKey(card.StaticID))
            {
                CardCount[card.StaticID]--;
            }
        }
        else
        {
            if (CardCount.ContainsKey(card.StaticID))
            {
                CardCount[card.StaticID]++;
            }
            else
            {
                CardCount.Add(card.StaticID, 1);
            }
        }
    }

    //重置所有是否可进化的状态，需要重新计算一次

    public static void RefESwitch()
    {

        // Clears the stored flag of every queued quality so the coming pass recomputes it; ExpQ is
        // skipped because -1 is not a valid index.
        foreach (int quality in needRefreshE)
        {
            if (quality != ExpQ)
            {
                hasRefreshE [quality] = false;
            }

        }


    }

    /// <summary>
    /// Returns true when hasE is already true or any hasRefreshE slot is set, so results stored by
    /// earlier refreshes keep the answer true.
    /// </summary>
    public static bool CKESwitch(bool hasE)
    {
        if (!hasE)
        {
            for (int i = 0; i < hasRefreshE.Length; i++)
            {
                hasE = hasRefreshE [i];
                if (hasE)
                {
                    return hasE;
                }

            }
        }
        return hasE;
    }

    /// <summary>
    /// Queue entries stay unique, so repeated card changes do not grow the list.
    /// </summary>
    public static void  SetNeedRefreshEInfo(int quality)
    {
        if (!HasNeedRefreshE(quality))
        {

            needRefreshE.Add(quality);
        }
    }

    public static bool HasNeedRefreshE(int quality)
    {
        foreach (int que in needRefreshE)
        {
            if (que == quality)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Consumes the ExpQ entry. Removing it inside the foreach is followed by an immediate return,
    /// so the enumerator never advances over the changed list.
    /// </summary>
    public static bool HasNeedRefreshExpE()
    {
        foreach (int que in needRefreshE)
        {
            if (que == ExpQ)
            {
                needRefreshE.Remove(que);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Recomputes evolution availability for only what was queued, writes each card's hasECard,
    /// updates hasRefreshE and returns whether any card can evolve.
    /// </summary>
    public static bool RefreshCanDoEvolution(RoleCardList usercard)
    {
        bool hasE = false;
        // The main card is handled apart from the per-quality pass and its result goes to slot 0.
        if (NeedRefreshME)
        {
            hasE = Global.GetInstance().rolecards.maincard.canDoEvolution();
            hasRefreshE [0] = hasE;
            NeedRefreshME = false;
        }
        // The exp-card flag is computed before needRefAllCard because HasNeedRefreshExpE removes
        // the ExpQ entry from needRefreshE; with ExpQ as the only entry and NeedRefreshAllE unset,
        // needRefAllCard is then false.
        bool needRefAllExpcard = NeedRefreshAllE || HasNeedRefreshExpE();
        bool needRefAllCard = NeedRefreshAllE || (needRefreshE.Count > 0);
        // With nothing queued, the answer comes only from the stored flags, without scanning
        // cards.
        if (!needRefAllExpcard && !needRefAllCard && !NeedRefreshAllE)
        {
            return CKESwitch(hasE);
        }

        // Stored flags for the queued qualities are cleared before the scan, so a quality with no
        // evolvable card left ends up false.
        RefESwitch();

        RefEConfig();

        // Remembers hasECard per static ID so later copies of the same card reuse the first
        // result. Cards rejected by the first branch and exp cards are never stored in it.
        Dictionary<int, bool> keys = new Dictionary<int, bool>();

        foreach (RoleCard card in usercard.dataList)
        {
            // Cards that cannot evolve or lack the level get hasECard false.
            if (!card.canEvolution ||
                !card.canEvolutionLevel)
            {
                card.hasECard = false;
            }
            else if (keys.ContainsKey(card.StaticID))
            {
                card.hasECard = keys[card.StaticID];
            }
            else if (needRefAllExpcard && card.cardType == E_CardType.ExpCard)
            { //使用经验卡合成的卡

                card.canDoEvolution();

            }
            else
            {
                bool CaneE = false;

                // When needRefAllCard is false, CaneE stays false and hasECard keeps its previous
                // value, which is then stored in keys as is.
                if (needRefAllCard)
                {
                    if (!card.isMainCard && card.cardType == E_CardType.NormalCard)
                    {
                        if (NeedRefreshAllE || HasNeedRefreshE(card.Quality))
                        {
                            // Green-quality and blue-quality cards at their level threshold check
                            // HasECard with the card's job and 0 or 1.
                            if (GreenUpQ [0] == card.Quality && card.Level >= GreenUpQ [1])
                            {

                                //检测是不是有黄钻石
                                CaneE = UserEquipCard.HasECard((int)card.JobType, 0);
                                card.hasECard = CaneE;

                            }
                            else if (BlueUpQ [0] == card.Quality && card.Level >= BlueUpQ [1])
                            {
                                CaneE = UserEquipCard.HasECard((int)card.JobType, 1);
                                card.hasECard = CaneE;

                            }
                            else if (GreenUpQ [0] < card.Quality && BlueUpQ [0] > card.Quality ||
                                    BlueUpQ [0] < card.Quality)
                            {
                                CaneE = card.canDoEvolution();

                            }
                        }
                    }
                }
                // Stored even when unchanged, so duplicates of this static ID skip the checks
                // above.
                keys[card.StaticID] = card.hasECard;
                if (CaneE)
                {
                    // The Quality index must be below 15, the size of hasRefreshE.
                    hasRefreshE [card.Quality] = CaneE;
                    hasE = CaneE;
                }
            }
        }
        keys.Clear();
        // Resetting the flag and the queue makes the next call recompute only new changes.
        NeedRefreshAllE = false;
        needRefreshE.Clear();
        return CKESwitch(hasE);
    }

    /// <summary>
    /// Scans cards only when HasRefershWake is set and the CardWake feature is open. Otherwise it
    /// returns the cached HasWake, which stays at its previous value if the feature is closed.
    /// </summary>
    public static bool RefreshCanWake(RoleCardList usercard)
    {
        if (HasRefershWake)
        {
            HasRefershWake = false;
            if (InfoUIHelper.IsOpenFun(OpenFunType.CardWake, false))
            {
                HasWake = false;
                foreach (RoleCard card in usercard.dataList)
                {
                    if (card.canWake)
                    {
                        if (card.checkWake())
                        {
                            HasWake = true;
                        }
                    }
                }
            }
        }
        return HasWake;
    }
}
