/*
 * Lists guild members' battle cards for team selection, a page at a time. On open the list comes
 * from GuildBattleTeamMgr.GuildMemberList only while _cardList is empty, and Clear empties it so
 * the next open reloads. Every redraw destroys the old rows and clones the template for the
 * current page.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class GuildTeamSelectMemberUI : UIList {

    public UIBG uiBg;

    public UIBaseTab tab;

    public GuildTeamSelectItemCog showItem;

    public UIGrid listShowGrid;

    private List<GuildTeamSelectItemCog> _showList = new List<GuildTeamSelectItemCog>();

    private List<GuildBattleCard> _cardList = new List<GuildBattleCard>();

    protected override void Awake() {
        base.Awake();
        // Tab activation runs UIList's OnEnable through this hook.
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
        // Example: with MAX_PAGE_SHOW at 5 and 12 cards, page 2 starts at index 10 and stops after
        // index 11 at the list end.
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
            _cardList = GuildBattleTeamMgr.GuildMemberList;
        }
        Refresh();
        base.OnTryOpen(objs, callback);
    }

    public override void DestroyItem() {
        foreach (GuildTeamSelectItemCog item in _showList) {
            item.DelThis();
            Destroy(item.gameObject);
        }

        _showList.Clear();
    }
}
