/*
 * Shows a paged, sortable list of equipment, each wrapped in EquipCardSelect, for picking one to
 * level up or inlay with gems. OnTryOpen builds the list, keeping for gem inlay only cards whose
 * quality reaches the configured level. It then sorts the list and resets to page one. Sort
 * buttons re-sort and also return to page one. RefreshShowList destroys the previous rows and
 * instantiates one per card on the current page. Clicking a row opens the level-up window with
 * that card and hides this one. When _isEvolutionSelect is set, opening skips the rebuild and
 * keeps the existing list.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipSelectUI : UIList
{
	public List<EquipCardSelect> _cardlist = new List<EquipCardSelect>();
	protected bool _isEvolutionSelect = false;
	public List<EquipSelectCardItemCog> _cardshowlist = new List<EquipSelectCardItemCog>();

	public EquipLvUpUI equipLvUpUI;
	public UIGrid listShowGrid;
	public EquipSelectCardItemCog showItem;
	public UILabel equipNum;

	public List<CardSortClick> sortClicks;

	public OnBackData onSltOne;
	
	protected override void Awake()
	{
		base.Awake();
		// Every sort button reports back to OnSort.
		foreach (CardSortClick i in sortClicks)
		{
			i.onSort = OnSort;
		}
	}
	
	protected override void OnEnable()
	{
		base.OnEnable();
	}
	
	/// <summary>
	/// Resets every button except the one clicked and unlocks all of them, then sorts and shows
	/// page one.
	/// </summary>
	private void OnSort(CardSortClick click, CardSortType type)
	{
		foreach (CardSortClick i in sortClicks)
		{
			if (i != click)
			{
				i.Reset();
			}
			i.UnLock();
		}
		
		EquipCardHelper.SortCardList(_cardlist, type);
		curPage = 0;
		RefreshShowList();
	}
	
	public void Refresh()
	{
		RefreshShowList();
	}
	
	protected override void RefreshShowList()
	{
		base.RefreshMaxPage(_cardlist.Count);
		DestroyItem();
		
		if (_cardlist == null)
		{
			return;
		}
		
		showItem.gameObject.SetActive(true);
		int begin = curPage * Global.MAX_PAGE_SHOW;
		int num = begin + Global.MAX_PAGE_SHOW;
		for (int i = begin; i < num; i++)
		{
			if (i >= _cardlist.Count)
			{
				break;
			}
			EquipCardSelect card = _cardlist[i];
			GameObject go = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
			
			SetItem(go, i, card);			
		}
		showItem.gameObject.SetActive(false);
		
		listShowGrid.repositionNow = true;
	}
	
	/// <summary>
	/// Registers the row in _cardshowlist so DestroyItem can remove it later.
	/// </summary>
	public virtual void SetItem(GameObject obj, int i, EquipCardSelect card)
	{
		EquipSelectCardItemCog cog = obj.GetComponent<EquipSelectCardItemCog>();
		cog.BeginMove(i);
		cog.SetInfo(card);
		_cardshowlist.Add(cog);
	}
	
	public virtual void OnClickEquip(EquipSelectCardItemCog cog)
	{
		equipLvUpUI.TryOpen(cog.card, delegate(UIBase ui)
		{
			GuideMgr.GetInstance().SendGuideMsg("选择装备");
			SetShow(false);
			ui.SetShow(true);
		});
	}

	/// <summary>
	/// i is the card's 1-based position. With a page size of 10, position 10 gives 10/10 = 1 with
	/// no remainder, so the page drops back to 0. Position 11 gives page 1. If no card matches,
	/// nothing is marked and the current page is redrawn.
	/// </summary>
	public void SetSelected(EquipCard card)
	{
		int i = 0;
		foreach (EquipCardSelect item in _cardlist)
		{
			i++;
			if (item.card.ID == card.ID)
			{
				curPage = i / Global.MAX_PAGE_SHOW;
				if (curPage > 0 && (i % (Global.MAX_PAGE_SHOW)) == 0)
				{
					curPage--;
				}
				item.selected = true;
				break;
			}
		}
		RefreshShowList();
	}

	public override void DestroyItem()
	{
		foreach (EquipSelectCardItemCog i in _cardshowlist)
		{
			i.DelThis();
		}
		_cardshowlist.Clear();
	}
	
	protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
	{
		if (_isEvolutionSelect)
		{
			base.OnTryOpen(objs, callback);
			return;
		}
		
		_cardlist.Clear();
		List<EquipCard> cards = new List<EquipCard>();
		
		// objs[0] must hold an EquipIntensifyType as an int. For gem inlay, only cards at or above
		// the configured EquipGemLv quality are kept.
		if (objs != null && (int)objs[0] == (int)EquipIntensifyType.GemInlay)
		{
			Global.GetInstance().equipcards.dataList.ForEach(delegate(EquipCard eq)
			{
				if (eq.Quality >= Global.GetInstance().gameConfigData.EquipGemLv)
					cards.Add(eq);
			});
			if (cards != null && cards.Count == 0)
			{
				UIAlter.ShowInfo("请先获得一件橙色品质以上的装备");
				// Returning before the base call leaves the window closed.
				return;
			}
		}
		else
		{
			cards = Global.GetInstance().equipcards.dataList;	
		}	
		
		if (cards != null)
		{
			foreach (EquipCard i in cards)
			{
				_cardlist.Add(new EquipCardSelect(i));
			}	
		}
		
		// With no equipment at all, a message is shown and the window is not opened.
		if (_cardlist.Count == 0)
		{
			UIAlter.ShowInfo("请先获得一件装备");
			return;
		}
		
		if (objs != null && (int)objs[0] == (int)EquipIntensifyType.GemInlay)
		{
			if (cards != null && cards.Count != 0)
				EquipCardHelper.SortCardList(_cardlist, CardSortType.GemInlay);		
		}
		else
		{
			EquipCardHelper.SortCardList(_cardlist, CardSortType.EquipLvUp);	
		}
		curPage = 0;
		equipNum.text = _cardlist.Count.ToString();
		Refresh();
		base.OnTryOpen(objs, callback);
	}
	
	public override void SetShow(bool bshow)
	{
		MonoMainScene.AddSetActive(gameObject, bshow);
	}
	
	public EquipSelectCardItemCog GetFirstEquip()
	{
		// Returns the first row of the current page; the List indexer throws if no rows are shown.
		return _cardshowlist[0];
	}
}
