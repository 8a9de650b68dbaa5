/*
 * Caches the gold shop item list from the server and reloads it when none is cached or the server
 * day has changed. Lookups, the list request and purchases all go through CheckAndLoad, so callers
 * get data only after a load succeeds. Buying updates the cached item from the server reply, and
 * separate calls fetch ad prayer info and its reward item into public fields.
 */
using System;
using System.Collections.Generic;

public class GoldShopMgr
{
	public delegate void OnGetItemBack(ShopItem item);
	public delegate void OnGetListBack(ShopItemList list);

	static GoldShopMgr _instance;
	
	/// <summary>
	/// Null until the first successful load and again after Clear. It is replaced as a whole on
	/// each reload.
	/// </summary>
	ShopItemList _shopItemList;
	
	/// <summary>
	/// Server time of the last successful load, used to spot a change of day.
	/// </summary>
	DateTime _lastUpdateTime;

    public AdPrayInfo adPrayInfo = new AdPrayInfo();
    public BagItem adPrayItem = new BagItem();

    public static GoldShopMgr GetInstance()
	{
		if (_instance == null)
		{
			_instance = new GoldShopMgr();
		}
		
		return _instance;
	}
	
	public void GetShopList(OnGetListBack getBack)
	{
        // The active-info request runs first, and its success flag is ignored, so the shop loads
        // either way.
        ServerNoteInfo.GetActiveInfo(new OnFinish((bool loadok1) =>
        {
            CheckAndLoad(new OnFinish((bool loadok) =>
            {
                if (loadok)
                {
                    getBack(_shopItemList);
                }
                else
                {
                    // On failure getBack is not called and only an alert is shown, unlike
                    // GetShopItemByType, which passes null.
                    UIAlter.ShowInfo("加载商城数据失败");
                }
            }));
        }));        
	}
	
	public void GetShopItemByType(RewardType type, OnGetItemBack getBack)
	{
		CheckAndLoad(new OnFinish((bool loadok) => {
			if (loadok)
			{
				getBack(FindShopItemByType(type));
			}
			else
			{
				getBack(null);
			}
		}));
	}
	
	public void GetShopItemByType(RewardType type, int StaticID, OnGetItemBack getBack)
	{
		CheckAndLoad(new OnFinish((bool loadok) => {
			if (loadok)
			{
				getBack(FindShopItemByType(type, StaticID));
			}
			else
			{
				getBack(null);
			}
		}));
	}
	
	ShopItem FindShopItemByType(RewardType type)
	{
		// Returns the first item of that type in list order, or null if there is none.
		foreach (var item in _shopItemList.itemList)
		{
			if (item.ItemType == type)
			{
				return item;
			}
		}

		return null;
	}
	
	ShopItem FindShopItemByType(RewardType type, int StaticID)
	{
		foreach (var item in _shopItemList.itemList)
		{
			// Both type and ID must match. The first such item wins.
			if (item.ItemType == type && item.ItemID == StaticID)
			{
				return item;
			}
		}
		
		return null;
	}
	
	void CheckAndLoad(OnFinish onFinish)
	{
		// Only the day-of-month is compared, taken from the stored server time and the current
		// estimated server time. A list loaded on the 3rd reloads on the 4th.
		if (_shopItemList == null || _lastUpdateTime.Day != GameHeartMgr.GetInstance().ServerTime.Day)
		{
			LoadGoldShopInfo(onFinish);
		}
		else
		{
			// The cache is valid, so the callback runs at once with no network call.
			onFinish(true);
		}
	}

	public void LoadGoldShopInfo(OnFinish onFinish)
	{
		NetManager.GetGoldShopList(MonoMainScene.mono,(NetReceive receive) => {
			if (receive.isComplate)
			{
				// The load time is stamped with server time, not local time, to match the
				// comparison in CheckAndLoad.
				_lastUpdateTime = GameHeartMgr.GetInstance().ServerTime;
				// A fresh list replaces the old one, and ShopItem references held by callers stay
				// on the old list.
				_shopItemList = new ShopItemList();
				_shopItemList.Deserialize(receive.body.listData);
			}

			// A failed load keeps any earlier list and timestamp, and the callback still runs with
			// false.
			onFinish(receive.isComplate);
		});
	}

	public void Buy(ShopItem item, OnFinish onFinish)
	{
		UIAlter.Open();
		NetManager.BuyItem(MonoMainScene.mono, item.ID, (NetReceive receive) => {
			if (receive.isComplate)
			{
				// The busy dialog opened above is closed only on success. On failure the alert
				// shows the error instead.
				UIAlter.Close();
				int crit = (int)receive.body["crit"];
				MonoMainScene.RewardUI.AddShopItem(item, crit);
                // The bought item is overwritten in place from the returned shop data, so views
                // holding this item see updated state.
                item.Deserialize(new MiniJsonData(receive.body["shopDto"]));
            }
			else
			{
				UIAlter.ShowInfo("购买失败,请重新尝试");
			}
			
			onFinish(receive.isComplate);
		});
	}

	public void Clear()
	{
		_shopItemList = null;

	}

    public void GetAdPrayInfo(OnFinish onFinish)
    {
        UIAlter.Open();
        NetManager.GetAdPrayInfo(MonoMainScene.mono, (NetReceive receive) => {
            if(receive.isComplate)
            {
                this.adPrayInfo.Deserialize(receive.body);
                onFinish(true);
            }
            else
            {
                onFinish(false);
            }
        });
    }

    public void GetAdPrayItem(OnFinish onFinish)
    {
        UIAlter.Open();
        NetManager.GetAdPrayItem(MonoMainScene.mono, (NetReceive receive) => {
            if(receive.isComplate)
            {
                List<object> reward = receive.body["reward"] as List<object>;
                // Only the first entry of the reward list is kept.
                this.adPrayItem.Deserialize(new MiniJsonData(reward[0]));

                onFinish(true);
            }
            else
            {
                onFinish(false);
            }
        });
    }
}
