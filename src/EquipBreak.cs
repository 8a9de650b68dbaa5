/*
 * Lists the player's idle equipment that can be broken up, one page at a time, and breaks a chosen
 * card after the player confirms. UIEquipBreak.Refresh collects and sorts the cards, then
 * RefreshShowList fills the current page. It reuses hidden rows from _cardshowlist before
 * instantiating new ones from the showItem template. Each row gets a callback that opens a
 * confirmation message. Break then sends the request and, on success, rebuilds the whole list and
 * reports the material gained. DestroyItem only hides rows, so row objects persist and are
 * recycled across refreshes.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIEquipBItem : UIListItemMove
{
	public UICardICO cardIcon;
	public UILabel cardName;
	public UILabel labEquipLv;
	public UILabel cardLv;
	public UILabel labInfo;
    public EquipCard _card;
    public GameObject btnBreak;
    /// <summary>
    /// Called by the break button; SetInfo replaces it each time a row is reused.
    /// </summary>
    private OnBack onBreak;

    /// <summary>
    /// Format string whose {0} receives the card's BreakUpCount.
    /// </summary>
    public string strMater = "[cce198]可获得天外陨铁 {0}[-]";

	public override void DelThis()
	{
		base.DelThis();
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Hides instead of destroying, so the owning list can reuse this row on the next page.
	/// </summary>
	public void DelActive()
	{
		base.DelThis();
		gameObject.SetActive(false);
	}

    public void SetInfo(EquipCard card, OnBack onBreak)
    {
        _card = card;
        this.onBreak = onBreak;
        Refresh();
    }

	private void Refresh()
	{
		if (_card == null)
		{
			return;
		}
		
		cardIcon.Load(_card);
        cardName.text = _card.ToNameString();
        cardLv.text = "[FFCC00]使用等级  [-][EEEEEE]" + _card.EquipLv + "[-]";
        // A card with no stars shows nothing; StarNum 3 shows "+3".
        labEquipLv.text = _card.StarNum == 0 ? string.Empty : "+" + _card.StarNum;
        labInfo.text = string.Format(strMater, _card.BreakUpCount);

        // Assigning onClick rather than adding replaces any earlier handler on a recycled row. The
        // delegate reads the onBreak field at click time, so it always calls the callback from the
        // latest SetInfo.
        UIEventListener.Get(btnBreak).onClick = delegate(GameObject go) {
            if (onBreak != null)
            {
                onBreak();
            }
        };
	}
}



public class UIEquipBreak : UIList
{
	protected List<EquipCard> _cardlist = new List<EquipCard>();
	private List<UIEquipBItem> _cardshowlist = new List<UIEquipBItem>();

	public UIEquipBItem showItem;
	public UIGrid listShowGrid;
    public UIBuyMessage uiMessage;
    public UILabel labUnivChip;
    public UIBG bg;
    /// <summary>
    /// Re-read on every Refresh; when it is null the label shows "0".
    /// </summary>
    private CardMaterial UnivChip;

	protected override void OnEnable()
	{
		base.OnEnable();
		bg.helpType = E_GameHelpType.Mix;
	}

	protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
	{
		// Opening always starts from the first page.
		curPage = 0;
		Refresh();
		base.OnTryOpen(objs, callback);
	}

	public void Refresh()
	{
        _cardlist.Clear();
        UnivChip = MaterialManager.GetUnivChip(false);
        if (UnivChip != null)
        {
            labUnivChip.text = UnivChip.Count.ToString();
        }
        else
        {
            labUnivChip.text = "0";
        }

        List<EquipCard> cards = Global.GetInstance().equipcards.dataList;
        if (cards != null)
        {
            foreach (EquipCard i in cards)
            {
                // Only cards that are both idle and breakable are offered.
                if (i.isidle && i.CanBreakUp)
                {
                    _cardlist.Add(i);
                }
            }
        }

		EquipCardHelper.SortCardList(_cardlist, CardSortType.Break);		
		RefreshShowList();
	}

	protected override void RefreshShowList()
	{
		base.RefreshMaxPage(_cardlist.Count);
		DestroyItem();

		showItem.gameObject.SetActive(true);
		// With a page size of 10, page 2 covers indices 20 to 29; the loop stops early at the end
		// of the list.
		int begin = curPage * Global.MAX_PAGE_SHOW;
		int num = begin + Global.MAX_PAGE_SHOW;
		int j = 0;
		
		for (int i = begin; i < num; i++)
		{
			if (i >= _cardlist.Count)
			{
				break;
			}
			EquipCard card = _cardlist[i];
			UIEquipBItem sc;
			// Existing rows are reused in order; new rows are built only when more are needed.
			if (j < _cardshowlist.Count)
			{
				sc = _cardshowlist[j];
				j++;
				sc.gameObject.SetActive(true);
			}
			else
			{				
				GameObject go = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
				sc = go.GetComponent<UIEquipBItem>();
				_cardshowlist.Add(sc);
				j++;
			}
			sc.BeginMove(i);
            // The closure captures this iteration's card local, so each row's confirmation breaks
            // its own card.
            sc.SetInfo(card, delegate()
            {
                uiMessage.Load("[4d2d09]是否确定分解该装备？[-]", delegate()
                {
                    uiMessage.Close();
                    Break(card);
                });
            });
		}
		showItem.gameObject.SetActive(false);
		// Moves the scroll content back to its origin after the page changes.
		listScroll.GetComponent<Transform>().localPosition = Vector3.zero;
		listShowGrid.repositionNow = true;
	}

    /// <summary>
    /// Shows the loading alert while the request runs. On success, Refresh rebuilds the list from
    /// the global data; the message uses the captured card's BreakUpCount. On failure, the
    /// load-fail alert is shown.
    /// </summary>
    private void Break(EquipCard card)
    {
        UIAlter.Open(UIAlter.AlterType.Loading);
        NetManager.BreakUp(MonoMainScene.mono, card.ID, RewardType.Equip, delegate(bool isFinish)
        {
            if (isFinish)
            {
                Refresh();
                UIAlter.ShowInfo("[EEEEEE]获得 [00FFFF]天外陨铁 X" + card.BreakUpCount + "[-][-]");
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }
	
	/// <summary>
	/// Rows are hidden but kept in _cardshowlist, which RefreshShowList indexes from the start to
	/// reuse them.
	/// </summary>
	public override void DestroyItem()
	{
		foreach (UIEquipBItem i in _cardshowlist)
		{
			i.DelActive();
		}
	}
}
