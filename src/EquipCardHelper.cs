/*
 * Helper routines for equipment cards: local pre-checks and server requests for raising stars,
 * wearing, swapping and removing items, plus sort comparators, slot lookups, level-up cost sums
 * and gem set text. Each network routine reports through a ChgCallBack, and most of them update
 * the local EquipCard objects (stars or HeroID) only after a successful response, then recompute
 * affected heroes with RoleCardHelper.AppendEquipValue. A hero's equipment is held as a six-entry
 * array indexed by EquipType - 1. Level-up costs come from a static per-CardBorderType table
 * filled on first use, then scaled by a multiplier and truncated. Sorting passes its mode through
 * a static field that must be set before List.Sort runs the comparator.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Holds no instance state; its only shared data are the sort mode and the cost table below.
/// </summary>
public class EquipCardHelper
{
    /// <summary>
    /// Completion callback for the equipment routines; most of them pass false for a failed local
    /// check, an incomplete response or a false state field.
    /// </summary>
    public delegate void ChgCallBack(bool chgok);
    /// <summary>
    /// Number of equipment slots; slot arrays are indexed by EquipType - 1, so EquipType is
    /// expected in 1..6 and any other value falls outside these arrays.
    /// </summary>
    public const int MAX_EQUIP_POS = 6;

    /// <summary>
    /// Sort mode read by SortCard; a Comparison takes only two arguments, so SortCardList stores
    /// the mode here just before sorting, and SortCard reached any other way uses whatever mode was
    /// set last.
    /// </summary>
    private static CardSortType _softtype;
    /// <summary>
    /// Base level-up costs: one inner dictionary per CardBorderType, keyed by level index
    /// 0..maxlv-1. Each type is filled once by InitLvUpMoney, so the maxlv passed by the first
    /// caller for a type fixes how many levels that type has.
    /// </summary>
    private static Dictionary<CardBorderType, Dictionary<int, int>> equipLvUpMoney = new Dictionary<CardBorderType, Dictionary<int, int>>();

    //名称
    public static string GetName(int cardid)
    {
        // A missing data entry yields a fixed placeholder text instead of null, so callers can
        // display the result directly.
        EquipCardItem item = Global.GetInstance().equipCardData.GetEquipCard(cardid);
        if (item == null)
            return "未知";
        return item.Name;
    }

    //升级
    public static void UpEquipStar(MonoBehaviour mono, UserEquipCard usercard, EquipCard card, int upcount, ChgCallBack callback)
    {
        // Both checks run locally before any request; either failure reports false without
        // contacting the server.
        if (!card.CanUpStarNum(upcount))
        {
            callback.Invoke(false);
            return;
        }
        // Affordability is checked against the total cost of upcount star steps from
        // GetUpStarMoney.
        if (!Global.GetInstance().user.CanDecMoney(card.GetUpStarMoney(upcount)))
            
        {
            callback.Invoke(false);
            return;
        }
        // The card changes only after the server answers with state true; an incomplete response
        // or a false state leaves it untouched.
        NetManager.UpEquipStar(mono, card.ID, upcount, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                if ((bool)receive.body["state"])
                {
                    card.AddStar(upcount);
                    // The hero holding the card, if any, is recomputed after the stars change so
                    // its equipment-derived values reflect the new star count.
                    RoleCard ocard = card.HeroCard;
                    if (ocard != null)
                    {
                        RoleCardHelper.AppendEquipValue(ocard);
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
        });
    }

    //闯塔卡牌穿装备
    public static void BabelOnekeyEquip(MonoBehaviour mono, UserEquipCard userequipcard, RoleCard hero, List<RoleCard> fightlist, ChgCallBack callback)
    {
        // Candidates per slot come from FindBabelEquipByJob, which also takes the fight list; the
        // result needs at least MAX_EQUIP_POS entries, and null means no candidates for that slot.
        List<EquipCard>[] equips = userequipcard.FindBabelEquipByJob((int)hero.JobType, hero.Level, hero.isMainCard, fightlist);
        List<EquipCard> changeList = new List<EquipCard>();
        // The hero's current item per slot, used as the bar each candidate must beat.
        EquipCard[] oldequips = userequipcard.FindEquipByCard(hero);
        for (int i = 0; i < MAX_EQUIP_POS; i++)
        {
            List<EquipCard> elist = equips[i];
            if (elist == null)
                continue;
            EquipCard oldequip = oldequips[i];
            EquipCard sEquip = null;
            // Keeps the candidate with the highest PowerScore strictly above the current item; on
            // ties the earlier one stays. Example: current 100, candidates 90, 120, 150, 150: 90
            // is skipped, 120 taken, the first 150 replaces it, the second 150 is skipped.
            foreach (EquipCard e in elist)
            {
                if (oldequip != null && e.PowerScore <= oldequip.PowerScore)
                {
                    //表示还不如原来的装备
                    continue;
                }
                if (sEquip != null && e.PowerScore <= sEquip.PowerScore)
                {
                    //表示还不如原来的其他备选装备
                    continue;
                }
                sEquip = e;
            }
            if (sEquip != null)
            {
                changeList.Add(sEquip);
            }
        }
        // No slot has a better item: report false without sending a request.
        if (changeList.Count == 0)
        {
            callback.Invoke(false);
            return;
        }
        // Hands the picks and the old slot contents to DoOneKeyEquip, which sends them all in one
        // request.
        DoOneKeyEquip(mono, hero, changeList, oldequips, callback);
    }

    //穿装备
    public static void OnekeyEquip(MonoBehaviour mono, UserEquipCard userequipcard, RoleCard hero, int _flag, ChgCallBack callback)
    {
        // Same selection as BabelOnekeyEquip, but candidates come from FindEquipByJob filtered by
        // _flag instead of a fight list.
        List< EquipCard >[] equips = userequipcard.FindEquipByJob((int)hero.JobType, hero.Level, hero.isMainCard, _flag);
        List<EquipCard> changeList = new List<EquipCard>();
        EquipCard[] oldequips = userequipcard.FindEquipByCard(hero);
        for (int i = 0; i < MAX_EQUIP_POS; i++)
        {
            List<EquipCard> elist = equips[i];
            if (elist == null)
                continue;
            EquipCard oldequip = oldequips[i];
            EquipCard sEquip = null;
            foreach (EquipCard e in elist)
            {
                if (oldequip != null && e.PowerScore <= oldequip.PowerScore)
                {
                    //表示还不如原来的装备
                    continue;
                }
                if (sEquip != null && e.PowerScore <= sEquip.PowerScore)
                {
                    //表示还不如原来的其他备选装备
                    continue;
                }
                sEquip = e;
            }
            if (sEquip != null)
            {
                changeList.Add(sEquip);
            }
        }
        if (changeList.Count == 0)
        {
            callback.Invoke(false);
            return;
        }
        DoOneKeyEquip(mono, hero, changeList, oldequips, callback);
    }

    /// <summary>
    /// Sends every chosen item in one request and, once the response is complete, mirrors the
    /// change locally. oldequips must be indexed by slot (EquipType - 1), as FindEquipByCard
    /// returns it.
    /// </summary>
    public static void DoOneKeyEquip(MonoBehaviour mono, RoleCard hero, List<EquipCard> equips, EquipCard[] oldequips, ChgCallBack callback)
    {
        StringBuilder strEquipList = new StringBuilder();
        // Builds a comma-separated ID list with no trailing comma, e.g. IDs 12, 57 and 80 become
        // "12,57,80".
        foreach (EquipCard e in equips)
        {
            if (strEquipList.Length > 0)
            {
                strEquipList.Append(",");
            }
            strEquipList.Append(e.ID);
        }
        NetManager.OneKeyWearEquip(mono, hero.ID, strEquipList.ToString(), delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                List<RoleCard> chgList = new List<RoleCard>();
                foreach (EquipCard equip in equips)
                {
                    // The previous holder is read before HeroID is overwritten, and each holder is
                    // listed once so it is recomputed once even when several picked items came
                    // from it.
                    RoleCard cd = equip.HeroCard;
                    if (cd != null && !chgList.Contains(cd))
                    {
                        chgList.Add(cd);
                    }
                    equip.HeroID = hero.ID;
                    // The item the hero had in this slot is marked unworn (HeroID 0).
                    EquipCard oldequip = oldequips[equip.EquipType - 1];
                    if (oldequip != null)
                    {
                        oldequip.HeroID = 0;
                    }
                }
                // Recomputes the heroes that gave up items, after all HeroID updates so each sees
                // its final set.
                foreach (RoleCard card in chgList)
                {
                    RoleCardHelper.AppendEquipValue(card);
                }
                callback.Invoke(true);
            }
            else
            {
                callback.Invoke(false);
            }
        });
    }

    /// <summary>
    /// Wears items one request at a time: the next request is sent from inside the previous
    /// callback, so requests never overlap and the list order is kept. Each success frees the
    /// hero's old item in that slot and assigns the new one before moving to idx + 1; a failure
    /// ends the chain with later items unsent. Callers start with idx 0.
    /// </summary>
    static void DoWearEquip(MonoBehaviour mono, RoleCard hero, List<EquipCard> equips, EquipCard[] oldequips, int idx, ChgCallBack callback)
    {
        if (idx < equips.Count)
        {
            EquipCard nowEquip = equips[idx];
            WearEquip(mono, hero.ID, nowEquip.ID, delegate(bool chgok)
            {
                if (chgok)
                {
                    if (oldequips[nowEquip.EquipType - 1] != null)
                    {
                        oldequips[nowEquip.EquipType - 1].HeroID = 0;
                    }
                    nowEquip.HeroID = hero.ID;
                    DoWearEquip(mono, hero, equips, oldequips, idx + 1, callback);
                }
                else
                {
                    callback.Invoke(true);
                }
            });
        }
        else
        {
            callback.Invoke(true);
        }
    }

    static void WearEquip(MonoBehaviour mono, int heroid, int equipid, ChgCallBack callback)
    {
        // Reduces a response to one flag: the body's state value when complete, otherwise false.
        // It changes no local data; callers update HeroID themselves.
        NetManager.WearEquip(mono, heroid, equipid, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                callback.Invoke((bool)receive.body["state"]);
            }
            else
            {
                callback.Invoke(false);
            }
        });
    }

    //装备转移或强制装备
    public static void ChangeEquipHero(MonoBehaviour mono, UserEquipCard userequipcard, EquipCard equip, RoleCard hero, int type, ChgCallBack callback)
    {

        //强制装备
        if (type == 1)
        {
            // Type 1 puts equip on hero, taking it from whichever hero held it; the item displaced
            // from hero's slot is then offered to that previous holder.
            NetManager.WearEquip(mono, hero.ID, equip.ID, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    if ((bool)receive.body["state"])
                    {
                        //原卡牌
                        RoleCard oldHero = equip.HeroCard;
                        //新卡牌原来装备的装备
                        EquipCard[] hequips = userequipcard.FindEquipByCard(hero);
                        // The hero's current item in the same slot, looked up before equip.HeroID
                        // changes; it is freed locally and becomes the swap candidate.
                        EquipCard oldequpip = hequips[equip.EquipType - 1];
                        if (oldequpip != null)
                        {
                            oldequpip.HeroID = 0;
                        }
                        equip.HeroID = hero.ID;
                        
                        //检查原卡牌装备能不能被装备上
                        if (oldHero != null)
                        {
                            //交换装备
                            if (oldequpip != null && oldHero.Level >= oldequpip.EquipLv)
                            {
                                // The swap is tried only when the previous holder's Level is at
                                // least the displaced item's EquipLv; otherwise that item stays
                                // unworn. The main change already succeeded, so true is reported
                                // whether or not the swap is accepted.
                                WearEquip(mono, oldHero.ID, oldequpip.ID, delegate(bool equipok)
                                {
                                    if (equipok)
                                    {
                                        oldequpip.HeroID = oldHero.ID;
                                    }
                                    //更新战力
                                    RoleCardHelper.AppendEquipValue(oldHero);
                                    callback.Invoke(true);
                                });
                            }
                            else
                            {
                                // No swap: the previous holder is still recomputed because it lost
                                // equip.
                                RoleCardHelper.AppendEquipValue(oldHero);
                                callback.Invoke(true);
                            }
                        }
                        else
                        {
                            // equip was not worn before, so no other hero needs recomputing.
                            callback.Invoke(true);
                        }
                        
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
            });
        }
        else if (type == 2)
        {
            // Type 2 removes the item: the request carries hero ID 0 and, on success, the local
            // HeroID is cleared. Any type other than 1 or 2 sends nothing and never invokes
            // callback.
            NetManager.WearEquip(mono, 0, equip.ID, delegate(NetReceive receive)
            {
                if (receive.isComplate)
                {
                    if ((bool)receive.body["state"])
                    {
                        equip.HeroID = 0;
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
            });
        }
    }

    //空闲卡排序
    public static List<EquipCard> SortCardList(EquipCardList TeamCards, CardSortType type)
    {
        // Defaults to the full list (dataList) rather than the idle cards.
        return SortCardList(TeamCards, false, type);
    }

    //空闲卡排序
    public static List<EquipCard> SortCardList(EquipCardList TeamCards, bool isidle, CardSortType type)
    {
        // Sorts a copy, so the EquipCardList's own list keeps its order.
        List<EquipCard> cardlist = new List<EquipCard>(isidle ? TeamCards.idlecards : TeamCards.dataList);
        SortCardList(cardlist, type);
        return cardlist;
    }

    //列表排序
    public static void SortCardList(List<EquipCard> cardlist, CardSortType type)
    {
        // The mode must be stored before Sort, since SortCard reads it on every comparison.
        _softtype = type;
        cardlist.Sort(SortCard);
    }

    //列表排序
    public static void SortCardList(List<EquipCardSelect> cardlist, CardSortType type)
    {
        _softtype = type;
        // Same as the EquipCard overload; SortCardSelect compares the wrapped cards.
        cardlist.Sort(SortCardSelect);
    }
    //排序
    static private int SortCard(EquipCard rc1, EquipCard rc2)
    {
        // A negative result puts rc1 first. Each mode compares fields in priority order and
        // returns at the first difference; a mode ending in break, or a mode not listed, falls
        // through to ascending ID, so only cards with equal ID compare as 0 and the unstable
        // List.Sort still yields one fixed order.
        switch (_softtype)
        {
            // Higher StarNum first, then higher StaticID, then lower Quality. Example: StarNum 5
            // against 3 returns -1, so the 5-star card comes first.
            case CardSortType.Lv:
                if (rc1.StarNum < rc2.StarNum)
                {
                    return 1;
                }
                if (rc1.StarNum > rc2.StarNum)
                {
                    return -1;
                }
                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }
                if (rc1.Quality > rc2.Quality)
                    return 1;
                if (rc1.Quality < rc2.Quality)
                    return -1;
                
                break;
            case CardSortType.ReverseLv:
                // Higher StarNum first, then higher StaticID, then lower Quality.
                if (rc1.StarNum > rc2.StarNum)
                {
                    return -1;
                }
                if (rc1.StarNum < rc2.StarNum)
                {
                    return 1;
                }

                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }
                if (rc1.Quality > rc2.Quality)
                    return 1;
                if (rc1.Quality < rc2.Quality)
                    return -1;
                break;
            case CardSortType.Quality:
                // Lower Quality first, then lower EquipType, higher StaticID, higher StarNum.
                if (rc1.Quality > rc2.Quality)
                    return 1;
                if (rc1.Quality < rc2.Quality)
                    return -1;
                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }
                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }
                if (rc1.StarNum > rc2.StarNum)
                {
                    return -1;
                }
                if (rc1.StarNum < rc2.StarNum)
                {
                    return 1;
                }
                break;
            case CardSortType.ReverseQuality:
                // Higher Quality first; the later keys match the Quality mode.
                if (rc1.Quality < rc2.Quality)
                    return 1;
                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }
                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }
                if (rc1.StarNum > rc2.StarNum)
                {
                    return -1;
                }
                if (rc1.StarNum < rc2.StarNum)
                {
                    return 1;
                }
                break;
            case CardSortType.Arena:
                // Higher EquipLv first, then higher Quality.
                if (rc1.EquipLv > rc2.EquipLv)
                {
                    return -1;
                }
                if (rc1.EquipLv < rc2.EquipLv)
                {
                    return 1;
                }
                if (rc1.EquipLv == rc2.EquipLv)
                {
                    if (rc1.Quality > rc2.Quality)
                        return -1;
                    if (rc1.Quality < rc2.Quality)
                        return 1;
                }
                break;
            case CardSortType.Def:
                // Higher EquipLv, then higher Quality, then higher StarNum.
                if (rc1.EquipLv > rc2.EquipLv)
                {
                    return -1;
                }
                if (rc1.EquipLv < rc2.EquipLv)
                {
                    return 1;
                }
                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.Quality < rc2.Quality)
                    return 1;
                if (rc1.StarNum > rc2.StarNum)
                {
                    return -1;
                }
                if (rc1.StarNum < rc2.StarNum)
                {
                    return 1;
                }
                break;
            case CardSortType.EquipLvUp:
                // Non-idle cards first, then cards with IsMainCardUse, then lower EquipType,
                // higher StaticID, higher Quality, lower ID.
                if (rc1.isidle && !rc2.isidle)
                {
                    return 1;
                }
                if (!rc1.isidle && rc2.isidle)
                {
                    return -1;
                }

                if (rc1.IsMainCardUse && !rc2.IsMainCardUse)
                {
                    return -1;
                }
                if (!rc1.IsMainCardUse && rc2.IsMainCardUse)
                {
                    return 1;
                }

                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }

                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }

                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.Quality < rc2.Quality)
                    return 1;

                if (rc1.ID > rc2.ID)
                    return 1;
                if (rc1.ID < rc2.ID)
                    return -1;

                break;
            case CardSortType.EquipLvUpEx:
                // Idle cards first; all later keys match EquipLvUp.
                if (!rc1.isidle && rc2.isidle)
                {
                    return 1;
                }
                if (rc1.isidle && !rc2.isidle)
                {
                    return -1;
                }

                if (rc1.IsMainCardUse && !rc2.IsMainCardUse)
                {
                    return -1;
                }
                if (!rc1.IsMainCardUse && rc2.IsMainCardUse)
                {
                    return 1;
                }

                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }

                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }

                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.Quality < rc2.Quality)
                    return 1;

                if (rc1.ID > rc2.ID)
                    return 1;
                if (rc1.ID < rc2.ID)
                    return -1;

                break;
            case CardSortType.Break:
                // Higher BreakUpCount first, then higher ID.
                if (rc1.BreakUpCount > rc2.BreakUpCount)
                {
                    return -1;
                }
                if (rc1.BreakUpCount < rc2.BreakUpCount)
                {
                    return 1;
                }
                if (rc1.ID > rc2.ID)
                    return -1;
                if (rc1.ID < rc2.ID)
                    return 1;
                break;
            case CardSortType.GemInlay:

                // Cards with isInlay first, then the EquipLvUp key order.
                if (!rc1.isInlay && rc2.isInlay)
                {
                    return 1;
                }
                if(rc1.isInlay && !rc2.isInlay)
                {
                    return -1;
                }


                if (rc1.isidle && !rc2.isidle)
                {
                    return 1;
                }
                if (!rc1.isidle && rc2.isidle)
                {
                    return -1;
                }

                if (rc1.IsMainCardUse && !rc2.IsMainCardUse)
                {
                    return -1;
                }
                if (!rc1.IsMainCardUse && rc2.IsMainCardUse)
                {
                    return 1;
                }

                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }

                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }

                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.Quality < rc2.Quality)
                    return 1;

                if (rc1.ID > rc2.ID)
                    return 1;
                if (rc1.ID < rc2.ID)
                    return -1;

                break;
            case CardSortType.ReGemInlay:
                // Cards without isInlay first, then idle before non-idle, then the EquipLvUp keys
                // from IsMainCardUse on.
                if (!rc1.isInlay && rc2.isInlay)
                {
                    return -1;
                }
                if (rc1.isInlay && !rc2.isInlay)
                {
                    return 1;
                }

                if (!rc1.isidle && rc2.isidle)
                {
                    return 1;
                }
                if (rc1.isidle && !rc2.isidle)
                {
                    return -1;
                }

                if (rc1.IsMainCardUse && !rc2.IsMainCardUse)
                {
                    return -1;
                }
                if (!rc1.IsMainCardUse && rc2.IsMainCardUse)
                {
                    return 1;
                }

                if (rc1.EquipType < rc2.EquipType)
                {
                    return -1;
                }
                if (rc1.EquipType > rc2.EquipType)
                {
                    return 1;
                }

                if (rc1.StaticID < rc2.StaticID)
                {
                    return 1;
                }
                if (rc1.StaticID > rc2.StaticID)
                {
                    return -1;
                }

                if (rc1.Quality > rc2.Quality)
                    return -1;
                if (rc1.Quality < rc2.Quality)
                    return 1;

                if (rc1.ID > rc2.ID)
                    return 1;
                if (rc1.ID < rc2.ID)
                    return -1;

                break;
        }
        // Final tie-break for every mode: ascending ID.
        if (rc1.ID < rc2.ID)
            return -1;
        if (rc1.ID > rc2.ID)
            return 1;
        return 0;
    }
    //搜寻装备
    public static EquipCard[] FindEquipByCard(List<EquipCard> dataList, int heroID)
    {
        // One entry per slot, null where the hero has nothing; a null dataList gives an all-null
        // array. If two items for this heroID share an EquipType, the later one in dataList wins.
        EquipCard[] equips = new EquipCard[MAX_EQUIP_POS];
        if (dataList == null)
            return equips;
        foreach (EquipCard e in dataList)
        {
            if (e.HeroID == heroID)
            {
                equips[e.EquipType - 1] = e;
            }
        }
        return equips;
    }

    //搜寻相同卡牌
    public static List<EquipCard> FindEquipByStaticID(List<EquipCard> dataList, int id)
    {
        // Returns a new list in every case, empty when dataList is null or nothing matches
        // StaticID.
        List<EquipCard> ret = new List<EquipCard>();
        if (dataList == null)
            return ret;
        foreach (EquipCard c in dataList)
        {
            if (c.StaticID == id)
            {
                ret.Add(c);
            }
        }
        return ret;
    }

    //排序
    public static int SortCardSelect(EquipCardSelect rc1, EquipCardSelect rc2)
    {
        // Orders wrappers by their card, using the mode last set by SortCardList.
        return SortCard(rc1.card, rc2.card);
    }

    //计算当前等级所有升级费用
    public static int GetAllLvUpMoney(EquipCard equip)
    {
        // Sums the cost of every level already gained, indices 0..StarNum-1, each scaled and
        // truncated on its own. Example: base costs 100, 200, 300, lvUpMultiple 1 with
        // IsMainCardUse gives mult 1.1 and 110 + 220 + 330 = 660 for StarNum 3.
        int ret = 0;
        // No levels gained means nothing spent, and the table is not touched.
        if (equip.StarNum == 0)
            return 0;

        if (!equipLvUpMoney.ContainsKey(equip.QualityType))
        {
            // Fills the table for this border type on first use; its length comes from
            // CardData.MaxLevel.
            InitLvUpMoney(equip.QualityType, equip.CardData.MaxLevel);
        }        
        int nowLvCount = equip.StarNum;
        float mult = equip.lvUpMultiple;
        // Main-card use raises the multiplier by 10%, as in every cost routine here.
        if (equip.IsMainCardUse) {
            mult *= 1.1f;
        }
        for (int i = 0; i < nowLvCount; i++)
        {
            int getMoney = 0;
            // Indices past MaxLevel end the sum.
            if (i <= equip.MaxLevel)
            {
                getMoney = MakeLvUpMoney(equipLvUpMoney[equip.QualityType][i], mult);
            }
            else
            {
                break;
            }
            ret += getMoney;
        }
        return ret;
    }

    //根据用户金钱计算能升到几级
    public static int GetCanLvMaxLevel(EquipCard equip, int userMoney)
    {
        // Walks the levels after StarNum, adding each level's cost until the running total exceeds
        // userMoney, and returns the last level fully paid for; lastStar bounds how many further
        // levels are checked. Example: StarNum 2, lastStar 3, base costs 100, 200, 300 at indices
        // 2, 3, 4, mult 1, money 250: 100 fits (level 3), 300 exceeds, result 3. With money 1000
        // all fit and the result is 5; with lastStar 0 it is StarNum.
        int ret = 0;
        if (!equipLvUpMoney.ContainsKey(equip.QualityType))
        {
            InitLvUpMoney(equip.QualityType, equip.CardData.MaxLevel);
        }
        int nowMaxLevel = equip.lastStar;
        int type = equip.StarNum;
        int maxLevel = type;
        float mult = equip.lvUpMultiple;
        if (equip.IsMainCardUse)
        {
            mult *= 1.1f;
        }
        for (int i = 0; i < nowMaxLevel; i++)
        {
            // The level reached if this step is paid; it is stepped back below when this step
            // pushes the total past userMoney.
            maxLevel = type + i + 1;
            if (ret <= userMoney)
            {
                ret += MakeLvUpMoney(equipLvUpMoney[equip.QualityType][type + i], mult);
                if (ret > userMoney)
                {
                    maxLevel -= 1;
                    break;
                }
            }
        }
        return maxLevel;
    }

    //计算出售卡牌能获得的金币
    public static int GetSellMoney(EquipCard equip)
    {
        // Sale value is the base SalePrice plus everything spent on levels, per GetAllLvUpMoney.
        return GetAllLvUpMoney(equip) + equip.SalePrice;
    }

    //卡牌升级费用
    public static int GetLvUpMoney(bool ismainuse, int maxlv, float lvupmutiple, CardBorderType type, int nextlv)
    {
        // Cost of one level from raw values: base cost at index nextlv, times lvupmutiple, times
        // 1.1 when ismainuse. nextlv must be below the table length set by the first caller for
        // this type, or the dictionary indexer throws.
        if (!equipLvUpMoney.ContainsKey(type))
        {
            InitLvUpMoney(type, maxlv);
        }
        if (ismainuse)
            return MakeLvUpMoney(equipLvUpMoney[type][nextlv], 1.1f * lvupmutiple);
        return MakeLvUpMoney(equipLvUpMoney[type][nextlv], lvupmutiple);
    }
    public static int GetLvUpMoney(EquipCard equip)
    {
        // Cost of the next level for this card, read at index StarNum.
        if (!equipLvUpMoney.ContainsKey(equip.QualityType))
        {
            InitLvUpMoney(equip.QualityType, equip.CardData.MaxLevel);
        }
        float mult = equip.lvUpMultiple;
        if (equip.IsMainCardUse) {
            mult *= 1.1f;
        }
        return MakeLvUpMoney(equipLvUpMoney[equip.QualityType][equip.StarNum], mult);
    }

    //卡牌升级费用
    public static int GetLvUpMoney(EquipCard equip, int uplevel)
    {
        // Total for uplevel levels starting at StarNum, each truncated on its own, so the sum can
        // fall below truncating the total once: base 99 and 101 at mult 1.1 give 108 + 111 = 219,
        // not 220. Zero levels costs 0 without touching the table.
        int ret = 0;
        if (uplevel == 0)
            return ret;
        if (!equipLvUpMoney.ContainsKey(equip.QualityType))
        {
            InitLvUpMoney(equip.QualityType, equip.CardData.MaxLevel);
        }
        float mult = equip.lvUpMultiple;
        if (equip.IsMainCardUse) {
            mult *= 1.1f;
        }
        for (int i = 0; i < uplevel; i++)
        {
            ret += MakeLvUpMoney(equipLvUpMoney[equip.QualityType][equip.StarNum + i], mult);
        }
        return ret;
    }

    //计算

    static int MakeLvUpMoney(int money, float multiple)
    {
        // Scales in float and truncates toward zero, e.g. 99 × 1.1 = 108.9 becomes 108.
        float value = money * multiple;
        return (int)value;
    }

    //初始化等级数据
    private static void InitLvUpMoney(CardBorderType type, int maxlv)
    {
        // Replaces the table for type with entries for levels 0..maxlv-1 from
        // GameFormulas.MakeLvUpMoney; maxlv of 0 or less leaves it empty.
        int datalen = maxlv;
        equipLvUpMoney[type] = new Dictionary<int, int>();
        for (int i = 0; i < datalen; i++)
        {
            equipLvUpMoney[type][i] = GameFormulas.MakeLvUpMoney(type, i);
        }
    }

    /// <summary>
    /// Indexes into the array GemSuitInfo returns: the set's gem count, then the tier text.
    /// </summary>
    public enum enmKey
    {
        suitcount,
        strKey,
    }

    //宝石镶嵌套装描述
    public static string[] GemSuitInfo(EquipCard selectCard,Gem selectGem,bool isInlay)
    {
        // Returns the gem count and tier text in the order enmKey names. The count starts at 1 for
        // selectGem and adds each other item on the same hero whose gem has the same Type. Each
        // gem counts toward every tier whose Req_Gem_Level it meets; tiers are entries 0..2 of the
        // set data, entry 2 checked first.
        string[] ret = new string[2];
        EquipCard card = selectCard;
        Gem gem = selectGem;
        int heroID = card.HeroID;
        GemSuitEffectItem[] gemSuitArray = Global.GetInstance().gemSuitEffectData.GetGemSuitEffect(gem.DataGem.Type);
        int nowCount = 0;
        string gemSuitText = string.Empty;
        // Tier labels start at 2 and rise by 2 per entry.
        int gemSuit = 2;
        // An unworn item shows the selected gem alone and every tier inactive.
        if (heroID != 0)
        {
            RoleCard heroCard = new RoleCard();
            EquipCard[] equips = new EquipCard[0];
            // The hero's items come from the player's own data when the item is theirs; otherwise
            // the hero is searched by heroID in InfoUIHelper.friendTem, and if no card matches,
            // heroCard stays a new RoleCard whose Equips are used.
            if (Global.GetInstance().equipcards.IsMeEquip(selectCard))
            {
                heroCard = card.HeroCard;
                equips = Global.GetInstance().equipcards.FindEquipByCard(heroCard);
            }
            else
            {
                UserTeam team = InfoUIHelper.friendTem;
                List<RoleCard> dataList = team.CardList.dataList;
                foreach (RoleCard card1 in dataList)
                {
                    if (card1.ID == heroID)
                    {
                        heroCard = card1;
                        break;
                    }
                }
                equips = heroCard.Equips;
            }
            // Counts the selected gem itself.
            nowCount = 1;

            //当前镶嵌的宝石
            int tenGemCount = 0; 
            int twentyGemCount = 0;
            int fiftyGemCount = 0;

            // A gem adds to its highest qualifying tier and every lower one; tenGemCount feeds
            // entry 2, twentyGemCount entry 1, fiftyGemCount entry 0. At least three set entries
            // are required here.
            if (gem.DataGem.Level >= gemSuitArray[2].Req_Gem_Level)
            {
                tenGemCount += 1;
                twentyGemCount += 1;
                fiftyGemCount += 1;
            }
            else if (gem.DataGem.Level >= gemSuitArray[1].Req_Gem_Level)
            {
                twentyGemCount += 1;
                fiftyGemCount += 1;
            }
            else if (gem.DataGem.Level >= gemSuitArray[0].Req_Gem_Level)
            {
                fiftyGemCount += 1;
            }

            //其他镶嵌的宝石
            for (int i = 0; i < equips.Length; i++)
            {
                EquipCard otherCard = equips[i];
                if (otherCard == null || otherCard.EnchGem == null)
                {
                    continue;
                }
                // With isInlay true the selected card is skipped, since its gem is already counted
                // through selectGem.
                if (isInlay && otherCard==card)
                {
                    continue;
                }
                // Example with Req_Gem_Level 5, 10, 15 for entries 0..2: a selected gem at level
                // 12 adds to twenty and fifty; other same-type gems at 16 and 6 add to all three
                // and to fifty only, giving ten 1, twenty 2, fifty 3 and nowCount 3.
                if (otherCard.EnchGem.Type == gem.DataGem.Type)
                {
                    nowCount += 1;
                    if (otherCard.EnchGem.Level >= gemSuitArray[2].Req_Gem_Level)
                    {
                        tenGemCount += 1;
                        twentyGemCount += 1;
                        fiftyGemCount += 1;
                    }
                    else if (otherCard.EnchGem.Level >= gemSuitArray[1].Req_Gem_Level)
                    {
                        twentyGemCount += 1;
                        fiftyGemCount += 1;
                    }
                    else if (otherCard.EnchGem.Level >= gemSuitArray[0].Req_Gem_Level)
                    {
                        fiftyGemCount += 1;
                    }
                }
            }
            // The highest tier whose count meets its Req_Gem_Count sets how many entries are
            // active; lower tiers are not checked once a higher one passes. Continuing the example
            // with Req_Gem_Count 2, 4, 6: ten 1 < 6, twenty 2 < 4, fifty 3 ≥ 2, so 1.
            int activateSuitNum = 0;//已激活几套
            if (tenGemCount >= gemSuitArray[2].Req_Gem_Count)
            {
                activateSuitNum = 3;
            }
            else if (twentyGemCount >= gemSuitArray[1].Req_Gem_Count)
            {
                activateSuitNum = 2;
            }
            else if (fiftyGemCount >= gemSuitArray[0].Req_Gem_Count)
            {
                activateSuitNum = 1;
            }
            else
            {
                activateSuitNum = 0;
            }

            // The first activateSuitNum entries get the active colour tag and the rest the grey
            // one; with 1 active of three, 【2】 is highlighted and 【4】 and 【6】 are grey.
            foreach (GemSuitEffectItem g in gemSuitArray)
            {
                if (activateSuitNum > 0)
                {
                    gemSuitText += "[00ffff]【" + gemSuit + "】" + g.Intro + "[-]\n";
                }
                else
                {
                    gemSuitText += "[a0a0a0]【" + gemSuit + "】" + g.Intro + "[-]\n";
                }
                gemSuit += 2;
                activateSuitNum -= 1;
            }
        }
        else
        {
            // Only the selected gem counts when the item is unworn.
            nowCount = 1;

            foreach (GemSuitEffectItem g in gemSuitArray)
            {
                gemSuitText += "[a0a0a0]【" + gemSuit + "】" + g.Intro + "[-]\n";
                gemSuit += 2;
            }
        }
        // The count is returned as text; the tier lines each end in a newline.
        ret[0] = nowCount.ToString();
        ret[1] = gemSuitText;
        return ret;
    }

}
