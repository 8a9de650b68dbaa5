/*
 * Caches tower ("Babel") and rent/hire data in static fields and refreshes them through NetManager
 * calls made on MonoMainScene.mono. GetBabelInfo and ResetBabel rebuild babelInfo and fightInfo
 * from the same reply body. GetRentInfo fills rentHireInfo, and the hire, rent, return and
 * formation calls then change rentHireInfo and fightInfo in place. The rent, hire, return and
 * formation calls therefore assume GetBabelInfo and GetRentInfo have already succeeded. Every call
 * reports through an OnFinish callback.
 */
using System;
using System.Collections.Generic;


public class BabelDataManager
{
    /// <summary>
    /// The maximum number of cards that can be rented out at once, used by RentLimit.
    /// </summary>
    private const int MAX_RENT_NUM = 2;

    public static BabelFightInfo fightInfo;
    public static RentHireInfoData rentHireInfo;
    public static bool babelRefresh = false;
    public static BabelInfoData babelInfo = null;
    /// <summary>
    /// Time of the last successful rent fetch. It is DateTime.MinValue until the first one, so
    /// CanUnLoad is true on the first check.
    /// </summary>
    private static DateTime lastdateRent ;

    public static void GetBabelInfo(OnFinish onBack)
    {
        // A fetch happens when a refresh was requested, when nothing is cached, or when NowCount
        // is 0. Otherwise the cached data is reported as success straight away. The babelRefresh
        // flag is not cleared here.
        if (babelRefresh || babelInfo == null||babelInfo.NowCount==0)
        {
            NetManager.GetBabelInfo(MonoMainScene.mono,
            (NetReceive receive) =>
            {
                if (receive.isComplate)
                {
                    // Both objects are rebuilt from the same body, so tower progress and fight
                    // setup always come from a single reply.
                    babelInfo = new BabelInfoData();
                    babelInfo.Deserialize(receive.body);
                    fightInfo = new BabelFightInfo();
                    fightInfo.Deserialize(receive.body);
                    onBack(true);
                }
                else
                {
                    onBack(false);
                }
            });
        }
        else
        {

            onBack(true);
        }
    }
    /// <summary>
    /// Always calls the server, with no cache check, and replaces both cached objects on success.
    /// </summary>
    public static void ResetBabel(OnFinish onBack)
    {
        NetManager.ResetBabel(MonoMainScene.mono,
        (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                babelInfo = new BabelInfoData();
                babelInfo.Deserialize(receive.body);
                fightInfo = new BabelFightInfo();
                fightInfo.Deserialize(receive.body);
                onBack(true);
            }
            else
            {
                onBack(false);
            }
        });
    }

    public static void GetRentInfo(OnFinish onBack)
    {
        // Refetches when there is no paid hire, no cached data, or the cache is older than the
        // configured unload time. Otherwise the cached rentHireInfo is reused.
        if (!HasHire() || rentHireInfo == null ||CanUnLoad(lastdateRent))
        {
            NetManager.GetRentInfo(MonoMainScene.mono,
            (NetReceive receive) =>
            {
                if (receive.isComplate)
                {
                    rentHireInfo = new RentHireInfoData();
                    // The timestamp is set only on success, so a failed fetch leaves the cache age
                    // unchanged.
                    lastdateRent = DateTime.Now;
                    rentHireInfo.Deserialize(receive.body);
                    onBack(true);
                }
                else
                {
                    onBack(false);
                }
            });
        }
        else
        {
            onBack(true);
        }
    }

    public static void HirePlayer(HireItem hireItem, OnFinish onBack)
    {
        NetManager.HirePlayer(MonoMainScene.mono, hireItem.Card.ID,
        (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                // The reply's hire item replaces the local one and is assigned to the fight setup,
                // so HasHire then depends on its Price.
                hireItem = new HireItem();
                hireItem.Deserialize(receive.body);
                fightInfo.HireItem = hireItem;
                rentHireInfo.hireList.Remove(hireItem);
                onBack(true);
            }
            else
            {
                onBack(false);
            }
        });
    }

    public static void RentPlayer(List<RoleCard> rentlist, OnFinish onBack)
    {
        // Joins the card IDs with commas, so IDs 12 and 34 become "12,34". An empty list sends an
        // empty string.
        string ids = string.Empty;
        foreach (var item in rentlist)
        {
            if (ids != string.Empty)
            {
                ids += ",";
            }
            ids += item.ID;
        }
        NetManager.RentPlayer(MonoMainScene.mono, ids,
        (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                var rent = Deserializes(receive.body.listData);
                // rentList may still be null after deserialization, so the first batch is assigned
                // and later batches are appended.
                if (rentHireInfo.rentList == null)
                {
                    rentHireInfo.rentList = rent;
                }
                else
                {
                    rentHireInfo.rentList.AddRange(rent);
                }
                foreach (var item in rentlist)
                {
                    // Each card just sent for rent gets fight state 3. DelRentPlayer sets state 1
                    // when a card is taken back.
                    fightInfo.SetFightState(item.ID, 3);
                }
                onBack(true);
            }
            else
            {
                onBack(false);
            }
        });
    }

    /// <summary>
    /// Null or empty input gives an empty list. Entries whose Card does not deserialize (null) are
    /// dropped, so the result can be shorter than the input.
    /// </summary>
    public static List<RentItem> Deserializes(List<object> jsondata)
    {
        List<RentItem> dataList = new List<RentItem>();
        if (jsondata != null && jsondata.Count > 0)
        {
            jsondata.ForEach((jsonData) =>
            {
                RentItem rent = new RentItem();
                rent.Deserialize(new MiniJsonData(jsonData));
                if (rent.Card != null)
                {
                    dataList.Add(rent);
                }
            });
        }
        return dataList;
    }

    public static void DelRentPlayer(RentItem rent, OnFinish onBack)
    {
        NetManager.DelRentPlayer(MonoMainScene.mono, rent.CardID,
        (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                rentHireInfo.rentList.Remove(rent);
                fightInfo.SetFightState(rent.CardID, 1);

                // The plain-text reply is the silver paid out for ending the rental. It is shown
                // through the reward UI as a single Silver bag item.
                var gold = int.Parse(receive.body.strData);
                MoneyItem money = new MoneyItem(); money.Count = gold;
                BagItem item = new BagItem();
                item.Name = money.GetName();
                item.Type = RewardType.Silver;
                item.CardData = money;
                item.Count = gold;
                MonoMainScene.RewardUI.AddItems(new List<BagItem>() { item });
                onBack(true);
            }
            else
            {
                onBack(false);
            }
        });
    }
    public static void UpdateBabelFormation(RoleCard[] fightlist, OnFinish onBack)
    {
        // Keeps the current formation method, using the MatrixMethodId already stored in
        // fightInfo.
        UpdateBabelFormation(fightlist, fightInfo.MatrixMethodId, onBack);
    }
    public static void UpdateBabelFormation(RoleCard[] fightlist, int matrixMethodId, OnFinish onBack)
    {
        string ids = string.Empty;
        // Builds one slot per MAX_FIGHT_CARD, with "0" for an empty slot. A comma follows every
        // index except 5, so a six-slot array [7, null, 9, null, null, null] becomes
        // "7,0,9,0,0,0". fightlist must hold at least MAX_FIGHT_CARD entries.
        for (int i = 0; i < RoleCardHelper.MAX_FIGHT_CARD; i++)
        {
            var card = fightlist[i];
            if (card == null)
            {
                ids += "0";
            }
            else
            {
                ids += card.ID;
            }
            if (i != 5)
            {
                ids += ",";
            }
        }
        NetManager.UpdateBabelFormation(MonoMainScene.mono, ids, matrixMethodId,
        (NetReceive receive) =>
        {
            if (receive.isComplate)
            {
                // The server answers "1" for accepted. Any other number reports false and leaves
                // the local formation unchanged.
                var sucess = int.Parse(receive.body.strData);
                if (sucess == 1)
                {
                    fightInfo.UpdateLocation(fightlist);
                    fightInfo.MatrixMethodId = matrixMethodId;
                    onBack(true);
                }
                else
                {
                    onBack(false);
                }
            }
            else
            {
                onBack(false);
            }
        });
    }

    /// <summary>
    /// True only when the fight setup holds a hire item with a non-zero Price. A zero-price item
    /// counts as no hire.
    /// </summary>
    public static bool HasHire()
    {
        if (fightInfo != null && fightInfo.HireItem != null && fightInfo.HireItem.Price != 0)
        {
            return true;
        }
        return false;
    }
    public static bool CanUnLoad(DateTime lastdate)
    {
        // The parameter is a copy, so shifting it does not touch the caller's value. For example,
        // with UnLoadTimeGuild set to 300, the result becomes true once more than 300 seconds have
        // passed since lastdate.
        lastdate = lastdate.AddSeconds(Global.GetInstance().gameConfigData.UnLoadTimeGuild);
        return DateTime.Now > lastdate;
    }


    /// <summary>
    /// Remaining rent slots are MAX_RENT_NUM minus the number already rented, so one rented card
    /// leaves 1. When no rent info is loaded the result is 0.
    /// </summary>
    public static int RentLimit { get { return MAX_RENT_NUM - (rentHireInfo == null ? MAX_RENT_NUM : rentHireInfo.rentList.Count); } }
}
