/*
 * Reads the payment page data from server JSON: recharge options sorted by amount, gift packs and
 * monthly VIP offers, each list built through JsonListBase.
 */
using System;
using System.Collections.Generic;

public class MonthVipItem : IJsonSerialize
{
    public int ID;
    public int Money;
    public int Gold;
    public int DayGold;
    public int LastDay;

    public MonthVipItem()
    {
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["id"];
        Money = (int)jsondata["money"];
        Gold = (int)jsondata["gold"];
        DayGold = (int)jsondata["dayGold"];
        // LastDay comes from the "timesDay" key.
        LastDay = (int)jsondata["timesDay"];
    }
}

public class PayInfo : IJsonSerialize
{
    public List<Recharge> Prays;
    public List<MonthVipItem> MonthVips;
    public List<BagItem> Packs;

    public PayInfo()
    {
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        Prays = JsonListBase<Recharge>.Deserializes(jsondata["payList"] as List<object>);
        Prays.Sort(PraysSort);
        Packs = JsonListBase<BagItem>.Deserializes(jsondata["gift"] as List<object>);
        MonthVips = JsonListBase<MonthVipItem>.Deserializes(jsondata["monthList"] as List<object>);
    }

    //根据金额倒序
    private int PraysSort(Recharge r1, Recharge r2)
    {
        // The comparison is reversed to sort in descending order, so amounts 30, 6, 98 sort to 98,
        // 30, 6. Equal amounts may end in any order, since List.Sort is not stable.
        if (r1.Money < r2.Money)
        {
            return 1;
        }
        else if (r1.Money > r2.Money)
        {
            return -1;
        }
        return 0;
    }
}
