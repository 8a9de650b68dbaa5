/*
 * Lists the user's battle cards for guild team selection, one page at a time. On open the list is
 * taken from GuildBattleTeamMgr.UserCardList only while it is empty, so Clear makes the next open
 * load it again. Each redraw destroys every row object and clones the template anew for the
 * current page.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class GuildTeamSelectCardUI : UIList {

    public UIBaseTab tab;

    public GuildTeamSelectItemCog showItem;

    public UIGrid listShowGrid;

    private List<GuildTeamSelectItemCog> _showList = new List<GuildTeamSelectItemCog>();

    private List<GuildBattleCard> _cardList = new List<GuildBattleCard>();

    public UIBG uiBg;

    protected override void Awake() {
        base.Awake();
        // Hooking OnTabEnable makes tab activation run UIList's OnEnable logic.
        tab.OnTabEnable = OnTabEnable;
    }

	public void Clear(){
		this._cardList.Clear();
	}

    void OnTabEnable() {

        base.OnEnable();
    }

    public void Refresh() {
        RefreshShowList();
    }

    protected override void RefreshShowList() {
        RefreshMaxPage(_cardList.Count);
        DestroyItem();

        showItem.gameObject.SetActive(true);
        // Rows run from curPage times MAX_PAGE_SHOW up to the next page's start, stopping at the
        // list end; with MAX_PAGE_SHOW at 8, page 1 holds items 8 to 15.
        int start = curPage * Global.MAX_PAGE_SHOW;
        int end = start + Global.MAX_PAGE_SHOW;
        for (int i = start; i < end; i++) {
            if (i >= _cardList.Count)
                break;

            GuildBattleCard c = _cardList[i];

            GameObject npcObj = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);

            GuildTeamSelectItemCog cog = npcObj.GetComponent<GuildTeamSelectItemCog>();
            cog.BeginMove(i);
            cog.SetInfo(c);
            _showList.Add(cog);
        }
        showItem.gameObject.SetActive(false);

        listScroll.gameObject.transform.localPosition = Vector3.zero;
        listShowGrid.repositionNow = true;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback) {
        uiBg.downLeft.SetActive(true);
        // A list kept from an earlier open is reused rather than fetched again.
        if (_cardList.Count == 0) {
            this._cardList = GuildBattleTeamMgr.UserCardList;
        }

        Refresh();

        base.OnTryOpen(objs, callback);
    }

    public override void DestroyItem() {
        foreach (GuildTeamSelectItemCog item in _showList) {
            // DelThis runs on each row before its object is destroyed.
            item.DelThis();
            Destroy(item.gameObject);
        }

        _showList.Clear();
    }
}
