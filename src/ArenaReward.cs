/*
 * Describes one rank-bracket reward read from JSON. Deserialize reads the id and the rank bounds,
 * then hands the bagList array to RewardDeserialize. That method moves silver and prestige amounts
 * into the Silver and Prestige fields and keeps every other item in the returned list.
 */
using System;
using System.Collections.Generic;

public class ArenaReward : IJsonSerialize
{
    public int ID;
    public int RanMin;              //区间下限
    public int RanMax;              //区间上限
    public int Prestige;            //声望
    public int Silver;              //银币
    public List<BagItem> Rewards;   //包含快速强化，快速强化符文，碎裂符文的id，取表修改

    public ArenaReward()
    {

    }

    public ArenaReward(MiniJsonData jsondata)
    {
        Deserialize(jsondata);
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        try
        {
            ID = (int)jsondata["id"];
            RanMin = (int)jsondata["rankMin"];
            RanMax = (int)jsondata["rankMax"];
            // The as cast gives null when bagList is missing or not a list. In that case, and for
            // an empty list, Rewards is left unassigned.
            List<object> bagJsonList = jsondata["bagList"] as List<object>;
            if (bagJsonList != null && bagJsonList.Count > 0)
            {
                Rewards = RewardDeserialize(bagJsonList);
            }
        }
        catch (Exception e)
        {
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

    /// <summary>
    /// 奖励解析
    /// </summary>
    /// <param name="jsondata"></param>
    /// <returns></returns>
    public List<BagItem> RewardDeserialize(List<object> jsondata)
    {
        List<BagItem> rewards = null;
        if (jsondata != null && jsondata.Count > 0)
        {
            rewards = new List<BagItem>();
            // Entries that are not dictionaries are skipped. Each silver or prestige entry
            // overwrites its field instead of adding to it, so two silver entries of 100 and 50
            // leave Silver at 50.
            jsondata.ForEach(delegate(object jsonData)
            {
                Dictionary<string, object> dict = jsonData as Dictionary<string, object>;
                if (dict != null)
                {
                    BagItem bagItem = new BagItem();
                    bagItem.Deserialize(new MiniJsonData(dict));
                    if (bagItem.Type == RewardType.Silver)
                    {
                        int silver = (int)dict["in"];
                        Silver = silver;
                    }
                    else if (bagItem.Type == RewardType.Prestige)
                    {
                        int prestige = (int)dict["in"];
                        Prestige = prestige;
                    }
                    else
                    {
                        rewards.Add(bagItem);
                    }
                }
            });
        }
        // Returns null for null or empty input. Otherwise it returns a list, which is empty when
        // every entry was silver or prestige.
        return rewards;
    }
}
