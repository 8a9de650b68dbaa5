/*
 * The player's equipment collection, built on EquipCardList's dataList. The instance queries
 * filter by hero, type or job, and the job queries put their results into six buckets by
 * EquipType. Static counters, shared by every instance, track owned green and blue equipment that
 * is not for main-card use: the G arrays count by EquipType, and the W arrays count type-1
 * equipment by class. AddEquip and DltEquip keep these counters current through UpEEquip.
 * CKUpEquip turns the counters into the per-class GreenAG and BlueAG values that HasECard reads.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserEquipCard : EquipCardList
{
    public List<EquipCard> FindEquipByStaticID(int id)
    {
        return EquipCardHelper.FindEquipByStaticID(dataList, id);
    }

    /// <summary>
    /// card must be non-null, because its ID is read before the helper is called.
    /// </summary>
    public EquipCard[] FindEquipByCard(RoleCard card)
    {
        return EquipCardHelper.FindEquipByCard(dataList, card.ID);
    }

    /// <summary>
    /// Matches each equipment's HeroID against the card's ID. Returns a new list, which is empty
    /// when there is no data.
    /// </summary>
    public List<EquipCard> FindEquipListByCard(RoleCard card)
    {
        List<EquipCard> equips = new List<EquipCard>();
        if (this.dataList == null)
        {
            return equips;
        }

        this.dataList.ForEach(delegate(EquipCard equip)
        {
            if (equip.HeroID == card.ID)
            {
                equips.Add(equip);
            }
        });

        return equips;
    }

    public List<EquipCard> FindEquipByEquipType(int equiptype)
    {
        List<EquipCard> list = new List<EquipCard>();
        if (this.dataList == null)
        {
            return list;
        }
        foreach (EquipCard card in dataList)
        {
            if (card.EquipType == equiptype)
            {
                list.Add(card);
            }
        }

        return list;
    }

    /// <summary>
    /// Compares by reference, so a different object with the same ID does not count as owned.
    /// </summary>
    public bool IsMeEquip(EquipCard equipcard)
    {
        if (dataList == null)
        {
            return false;
        }
        foreach (EquipCard card in dataList)
        {
            if (card == equipcard)
            {
                return true;
            }
        }
        return false;
    }

    public List<EquipCard> FindEquipByJobAndType(int job, int equiptype, bool isUser)
    {
        List<EquipCard> list = new List<EquipCard>();
        if (this.dataList == null)
        {
            return list;
        }
        foreach (EquipCard card in dataList)
        {
            // isUser must equal IsMainCardUse, so main-card equipment and other equipment are
            // never mixed in one result.
            if (card.EquipType == equiptype && card.JobCanUse(job) && card.IsMainCardUse == isUser)
            {
                list.Add(card);
            }
        }

        return list;
    }

    /// <summary>
    /// Returns six lists indexed by EquipType-1, with null in any slot that has no matches.
    /// Equipment worn by a hero in fightlist is left out. Idle equipment, and equipment worn by
    /// heroes outside fightlist, stay eligible.
    /// </summary>
    public List<EquipCard>[] FindBabelEquipByJob(int job, int herolv, bool isUser, List<RoleCard> fightlist)
    {
        List<EquipCard>[] av = new List<EquipCard>[6];
        if (this.dataList == null)
        {
            return av;
        }

        foreach (EquipCard card in dataList)
        {
            if (card.JobCanUse(job) && card.IsMainCardUse == isUser && herolv >= card.EquipLv)
            {
                if (!card.isidle && card.HeroCard != null)
                {
                    bool bfind = false;
                    foreach (RoleCard rolecard in fightlist)
                    {
                        if (rolecard.ID == card.HeroID)
                        {
                            bfind = true;
                            break;
                        }
                    }

                    if (bfind)
                    {
                        continue;
                    }
                }
                // EquipType is expected to be 1..6. For example, type 3 lands in av[2].
                int index = card.EquipType - 1;
                if (av[index] == null)
                {
                    av[index] = new List<EquipCard>();
                }
                av[index].Add(card);
            }
        }

        return av;
    }

    /// <summary>
    /// Uses the same bucketing as FindBabelEquipByJob, but leaves out equipment whose wearer
    /// IsFight(flag) in formation flag, instead of checking a given list.
    /// </summary>
    public List<EquipCard>[] FindEquipByJob(int job, int herolv, bool isUser, int flag)
    {
        List<EquipCard>[] av = new List<EquipCard>[6];
        if (this.dataList == null)
        {
            return av;
        }
        foreach (EquipCard card in dataList)
        {
            if (card.JobCanUse(job) && card.IsMainCardUse == isUser && herolv >= card.EquipLv)
            {
                if (!card.isidle && card.HeroCard != null && card.HeroCard.IsFight(flag))
                {
                    continue; //被替换的装备,可替换装备中就不要再添加这个属性饰品了. 比如(现在项链被上了,但还可以换上书), 像精灵指环在做替换的时候就可以替换成功
                }

                int index = card.EquipType - 1;
                if (av[index] == null)
                {
                    av[index] = new List<EquipCard>();
                }
                av[index].Add(card);
            }
        }
        return av;
    }

    /// <summary>
    /// Creates dataList on first use. Every added item also goes through the static counters.
    /// </summary>
    public void AddEquip(EquipCard equip)
    {
        if (this.dataList == null)
        {
            this.dataList = new List<EquipCard>();
        }
        this.dataList.Add(equip);
        UpEEquip(equip, false);
    }

    /// <summary>
    /// The G arrays use index EquipType-2 for types 2..6, so only the first five slots are used.
    /// The W arrays use the first needed class minus 1.
    /// </summary>
    private static int[] GreenEquipG = new int[6];
    private static int[] BlueEquipG = new int[6];
    private static int[] GreenEquipW = new int[6];
    private static int[] BlueEquipW = new int[6];
    public static int[] GreenAG = new int[6];
    public static int[] BlueAG = new int[6];
    /// <summary>
    /// Main-card equipment only raises RoleCardHelper.NeedRefreshME and leaves the counters alone.
    /// Qualities other than green and blue change nothing. On removal, a counter never drops below
    /// zero.
    /// </summary>
    public static void UpEEquip(EquipCard equip, bool isDel)
    {
        if (equip.IsMainCardUse)
        {
            RoleCardHelper.NeedRefreshME = true;
            return;
        }

        if (equip.QualityType == CardBorderType.Green)
        {
            if (equip.EquipType != 1)
            {
                if (!isDel)
                {
                    GreenEquipG[equip.EquipType - 2]++;
                }
                else
                {
                    if (GreenEquipG[equip.EquipType - 2] > 0)
                        GreenEquipG[equip.EquipType - 2]--;
                }
            }
            else
            {
                // Type-1 equipment is counted under the first class in its NeedClassList.
                int index = equip.CardData.NeedClassList[0] - 1;
                if (!isDel)
                {

                    GreenEquipW[index]++;
                }
                else
                {
                    if (GreenEquipW[index] > 0)
                        GreenEquipW[index]--;
                }
            }
        }
        else if (equip.QualityType == CardBorderType.Blue)
        {
            if (equip.EquipType != 1)
            {
                if (!isDel)
                {
                    BlueEquipG[equip.EquipType - 2]++;
                }
                else
                {
                    if (BlueEquipG[equip.EquipType - 2] > 0)
                        BlueEquipG[equip.EquipType - 2]--;
                }
            }
            else
            {
                int index = equip.CardData.NeedClassList[0] - 1;
                if (!isDel)
                {
                    BlueEquipW[index]++;
                }
                else
                {
                    if (BlueEquipW[index] > 0)
                        BlueEquipW[index]--;
                }
            }
        }

    }

    /// <summary>
    /// szg and szb become the smallest G count across types 2..6, which is how many complete green
    /// or blue sets of those types exist. For each class k, the result is the smaller of that
    /// number and the class's type-1 count. A refresh fires when the old value plus the new value
    /// equals 1, which only happens when the value flips between 0 and 1. For example, GreenEquipG
    /// {2,1,3,1,2} gives szg 1; with GreenEquipW[0] = 3, aa is 1, and if GreenAG[0] was 0 the
    /// refresh is sent.
    /// </summary>
    public static void CKUpEquip()
    {
        int szg = GreenEquipG[0];
        int szb = BlueEquipG[0];

        for (int i = 0; i < 5; ++i)
        {
            if (szg > GreenEquipG[i])
            {
                szg = GreenEquipG[i];
            }
            if (szb > BlueEquipG[i])
            {
                szb = BlueEquipG[i];
            }
        }
        int aa = szg, ab = szb;
        RoleCardHelper.RefEConfig();
        for (int k = 0; k < 6; ++k)
        {
            if (szg > GreenEquipW[k])
                aa = GreenEquipW[k];
            else
                aa = szg;
            if (GreenAG[k] + aa == 1)
            {
                RoleCardHelper.SetNeedRefreshEInfo(RoleCardHelper.GreenUpQ[0]);
            }
            GreenAG[k] = aa;

            if (szb > BlueEquipW[k])
                ab = BlueEquipW[k];
            else
                ab = szb;
            if (BlueAG[k] + ab == 1)
            {
                RoleCardHelper.SetNeedRefreshEInfo(RoleCardHelper.BlueUpQ[0]);
            }
            BlueAG[k] = ab;
        }
    }

    /// <summary>
    /// classID is 1-based. type 0 reads the green values and type 1 the blue ones; any other type
    /// returns false.
    /// </summary>
    public static bool HasECard(int classID, int type)
    {
        if (type == 0) return GreenAG[classID - 1] > 0;
        if (type == 1) return BlueAG[classID - 1] > 0;
        return false;
    }

    /// <summary>
    /// Removes the first item with this ID and updates the counters first. The break is required,
    /// because enumerating the list further after Remove would throw. An unknown ID changes
    /// nothing, but dataList must not be null.
    /// </summary>
    public void DltEquip(int id)
    {
        foreach (EquipCard card in dataList)
        {
            if (card.ID == id)
            {
                UpEEquip(card, true);
                dataList.Remove(card);
                break;
            }
        }
    }
}
