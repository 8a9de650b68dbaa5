/*
 * Reads the ad prayer state from server JSON: the VIP use count, the refresh time parsed by
 * Global.GetWebDate, the diamond cost and a list of reward BagItems.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AdPrayInfo : IJsonSerialize 
{
	public int UseVip;            //0为未使用，>0表示vip次数
    public DateTime RefreshTime;     //刷新时间
	public int CostGold;		//广告祈福一次需要的钻石数
	public List<BagItem> BagList;  //奖励物品列表

	public AdPrayInfo()
	{

	}

	public virtual void Deserialize(MiniJsonData jsondata)										
	{
        UseVip = (int)jsondata["useVip"];
        RefreshTime = Global.GetWebDate(jsondata["refreshTime"].ToString());
        CostGold = (int)jsondata["costGold"];
        var ja = jsondata["bagList"] as List<object>;
        // When "bagList" is not a list, BagList stays null rather than empty. Entries that are not
        // JSON objects are skipped.
        if (ja != null && jsondata.Count > 0)
        {
            BagList = new List<BagItem>();
            ja.ForEach(jsonData =>
            {
                var json = jsonData as Dictionary<string, object>;
                if (json != null)
                {
                    BagItem bi = new BagItem();
                    bi.Deserialize(new MiniJsonData(json));
                    BagList.Add(bi);
                }
            });
        }
	}

}
