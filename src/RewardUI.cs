/*
 * Runs the popup that lists rewards just received, using a fixed set of RewardItemCog lines. Every
 * add goes through AddInfo(string, ICard, int), which fills the first free line or, when all lines
 * are busy, scrolls them up and writes into the last one. AddItems shows the first entry at once
 * and the rest on a timer, and _locked blocks click-to-close until that timer ends. A shared hide
 * timer restarts on each add; when it fires it calls ClearAll, which also runs the callback stored
 * by AddItems.
 */
using UnityEngine;
using System.Collections.Generic;

public class RewardUI : UIBase
{
    /// <summary>
    /// Number of lines RefreshList walks; itemList must hold at least this many.
    /// </summary>
    const int MAX_SHOW_LIST = 5;

    /// <summary>
    /// Period of the shared hide timer created in hideTimer.
    /// </summary>
    const int hideTime = 3000;

    public GameObject maskShow;
    /// <summary>
    /// Callback stored by AddItems, run once by ClearAll and then dropped.
    /// </summary>
    OnBack onClose;

    public List<RewardItemCog> itemList = new List<RewardItemCog>();
    /// <summary>
    /// True while a list is still being added line by line; OnClick does nothing during that time.
    /// </summary>
    bool _locked;
	GTimer _hideTimer;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Opening the panel clears any lines left from before, without animation.
        Clear(false);
    }

    void OnClick()
    {
        if (_locked) { return; }
        _locked = true;
        Clear(true);
    }

    void Clear(bool isAin)
    {
        // With animation, ClearAll is passed as the callback of Show(false) instead of running
        // now.
        if (isAin)
        {
            Show(false, delegate
            {
                ClearAll();
            });
        }
        else
        {
            ClearAll();
        }
    }

    void ClearAll()
    {
        foreach (RewardItemCog item in itemList)
        {
            item.gameObject.SetActive(false);
        }
        maskShow.SetActive(false);
        _locked = false;
        if (onClose != null)
        {
            onClose();
            onClose = null;
        }
		// Dropping the reference makes the next hideTimer access create a new timer.
		_hideTimer = null;
    }

    public void AddShopItem(ShopItem item, int cr)
    {
        SetShow(true);
        TweenBehavior = UIOneTween.Load(gameObject);
        Show(true, null);
        switch (item.ItemType)
        {
            case RewardType.Card:
                RoleCard card = item.GetICard() as RoleCard;
                AddInfo(card.ToColorNameEx(), card);
                break;
            case RewardType.CardChip:
            case RewardType.EquipChip:
            case RewardType.Material:
                CardMaterial material = item.GetICard() as CardMaterial;
                AddInfo(string.Concat(item.BuyNum, " [FFFF00]", material.Name, "[-]"), material);
                break;
            case RewardType.Equip:
                EquipCard ec = item.GetICard() as EquipCard;
                AddInfo(ec.ToColorName(), ec);
                break;
            case RewardType.Silver:
                // Currency rewards show BuyNum times cr and pass cr on for the badge, e.g. BuyNum
                // 100 with cr 3 shows 300 and a 3 badge.
                AddInfo(item.BuyNum * cr + " [FFFF00]银两[-]", new MoneyItem(), cr);
                break;
            case RewardType.Stam:
                AddInfo(item.BuyNum * cr + " [FFFF00]体力[-]", new StamItem(), cr);
                break;
            case RewardType.Flower:
                AddInfo(item.BuyNum * cr + " [FFFF00]鲜花[-]", new FlowerItem(), cr);
                break;
            case RewardType.Glod:
                AddInfo(item.BuyNum * cr + " [FFFF00]元宝[-]", new GoldItem(), cr);
                break;
			case RewardType.AddFriend:
				// These two types have no icon, so the text goes in the plain label.
				AddInfo (item.BuyNum * cr + " [FFFF00]好友上限[-]",null, cr);
				break;
			case RewardType.AddBag:
				AddInfo (item.BuyNum * cr + " [FFFF00]背包上限[-]", null, cr);
				break;
        }
    }


    public void AddItems(List<object> items)
    {
        AddItems(items, null);
    }

    public void AddItems(List<object> items, OnBack onback)
    {
		// The hide timer restarts even when the check below shows nothing.
		hideTimer.Reset ();
		hideTimer.Start ();
        // 任务奖励飘框
        if (!NewGameHelper.IsShowTaskReward() || items == null || items.Count == 0)
        {
            // When reward display is off or the list is empty, the callback runs at once and is
            // not stored.
            if (onback != null) { onback(); }
            return;
        }

        onClose = onback;

        SetShow(true);
        TweenBehavior = UIOneTween.Load(gameObject);
        Show(true, null);
        int i = 0;
        AddItem(items[i]);
        i++;
        _locked = true;
        if (items.Count > 1)
        {
            // The first item is shown at once and the timer adds the other Count - 1, one per 200
            // step; for example, 4 items give one now and three on ticks, then the end callback
            // unlocks and deletes the timer.
            GTimer.AddTimer(MonoMainScene.mono, 200, items.Count - 1, delegate(object obj)
            {
                AddItem(items[i]);
                i++;
            }, delegate(object obj)
            {
                _locked = false;
                ((GTimer)obj).DelThis();
            }, true);
        }
        else
        {
            _locked = false;
        }
    }

    public void AddItem(object item)
    {
        if (!NewGameHelper.IsShowTaskReward())
        {
            return;
        }
		hideTimer.Reset ();
		hideTimer.Start ();
        BagItem bagItem = new BagItem();

        // Each entry is read as JSON into a BagItem; without CardData the line shows the count and
        // a yellow name with no icon.
        bagItem.Deserialize(new MiniJsonData(item));
        if (bagItem.CardData == null)
        {
            AddInfo(bagItem.Count + " [FFFF00]" + bagItem.Name + "[-]", null);
        }
        else
        {
            AddInfo(bagItem.Count + " " + CardStyle.ToColorName(bagItem.CardData.GetBGBorder(), bagItem.Name), bagItem.CardData);
        }
    }

    public void AddItems(List<BagItem> items)
    {
		hideTimer.Reset ();
		hideTimer.Start ();
        // Unlike the object overload, this one has no IsShowTaskReward check and no close
        // callback.
        if (items.Count == 0) { return; }
        SetShow(true);
        TweenBehavior = UIOneTween.Load(gameObject);
        Show(true, null);
        int i = 0;
        BagItem item = items[i];
        if (item.CardData == null)
        {
            AddInfo(item.Count + " [FFFF00]" + item.Name + "[-]", null);
        }
        else
        {
            AddInfo(item.Count +" "+ CardStyle.ToColorName(item.CardData.GetBGBorder(), item.Name), item.CardData);
        }

        i++;
        _locked = true;
		if (items.Count > 1) {
	        GTimer.AddTimer(MonoMainScene.mono, 200, items.Count - 1, delegate(object obj) {
	            item = items[i];

				// Later entries that are null or have no name are skipped but still move the index
				// on; the first entry is not checked.
				if (item == null || string.IsNullOrEmpty(item.Name)) {
					i++;
					return;
				}

				if (item.CardData == null) {
					AddInfo(item.Count + " [FFFF00]" + item.Name + "[-]", null);
				} else {
					AddInfo(item.Count + " " + CardStyle.ToColorName(item.CardData.GetBGBorder(), item.Name), item.CardData);
				}
	            i++;
	        }, delegate(object obj) {
	            _locked = false;
	            ((GTimer)obj).DelThis();
	        }, true);
		} else {
			_locked = false;
		}
    }

    public void AddInfo(string info, ICard cardinfo)
    {
        AddInfo(info, cardinfo, 1);
    }

	/// <summary>
	/// Created on first use and reused until ClearAll drops it; when it fires it calls
	/// OnCloseTimer, which clears the popup.
	/// </summary>
	GTimer hideTimer{
		get{
			if(_hideTimer == null){
				_hideTimer = GTimer.AddTimer(MonoMainScene.mono, hideTime, OnCloseTimer);
			}
			return _hideTimer;
		}
	}

    public void AddInfo(string info, ICard cardinfo,int cr)
    {
        maskShow.SetActive(true);
		hideTimer.Reset ();
		hideTimer.Start ();
        string str = "[FFFF00]你获得了[-] " + info;
        // Fills the first line that has finished closing.
        foreach (RewardItemCog showitem in itemList)
        {
            if (showitem.IsClear)
            {
                showitem.SetInfo(str, cardinfo,cr);
                return;
            }
        }

        for (int i = 0; i < itemList.Count-1; i++)
        {
            RewardItemCog showitem = itemList[i];
            showitem.SetInfoEx(itemList[i+1]);
        }

        itemList[itemList.Count - 1].SetInfo(str, cardinfo, cr);
    }

    void OnCloseTimer(object obj){
        ClearAll();
    }

    public void AddInfo(string info, bool shownow = true)
    {
        AddInfo(info, 1, shownow);
    }

    public void AddInfo(string info, int cr, bool shownow)
    {
        // With shownow false the line is added without calling SetShow first.
        if (shownow)
        {
            SetShow(true);
        }
        AddInfo(info, null, cr);
    }

    public void RefreshList()
    {
        // Compacts the first MAX_SHOW_LIST lines by moving the next busy line into each free one,
        // so [A, free, B, free, C] becomes [A, B, C, free, free].
        for (int i = 0; i < MAX_SHOW_LIST; i++)
        {
            RewardItemCog showitem = itemList[i];
            if (showitem.IsClear){
                for (int c = i + 1; c < MAX_SHOW_LIST; c++)
                {
                    if (!itemList[c].IsClear)
                    {
                        showitem.SetInfoEx(itemList[c]);
                        itemList[c].gameObject.SetActive(false);
                        break;
                    }
                }
            }
        }
    }

    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
        // The mask follows the panel's visibility.
        maskShow.SetActive(bshow);
    }
}
