/*
 * Lists past boss fights. Each time the tab is enabled it fetches StarVsBossMgr's history and,
 * only if that succeeds, finishes enabling and rebuilds the rows from the itemShow template. Rows
 * are tracked in _fightList so DestroyItem can remove them before each rebuild and when the tab is
 * disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class OldFightUI : UIBaseTab
{
    public UIGrid btnGrid;
    public UIGrid showGrid;
    public OldFightItem itemShow;
    public UIScrollView scrollView;
    private SVBOldInfo _info;
    private List<OldFightItem> _fightList = new List<OldFightItem>();

    protected override void OnTabEnabled()
    {
        StarVsBossMgr.LoadOldFightInfo(isok =>
        {
            // On a failed load the tab is never fully enabled and the old rows, already destroyed
            // on disable, stay absent.
            if (!isok)
                return;
            _info = StarVsBossMgr.oldFightInfo;
            base.OnTabEnabled();
            Refresh();
        });
    }

    private void Refresh()
    {
        RefreshShowList();
    }

    private void RefreshShowList()
    {
        DestroyItem();
        // The template is activated while cloning so the copies start active, then hidden again so
        // it doesn't show as a row itself.
        itemShow.gameObject.SetActive(true);
        int index = 0;
        while (index < _info.fightList.Count)
        {
            SVBOldFightItem fightItemInfo = _info.fightList[index];
            GameObject go = PrefabHelper.InstantiatePrefab(itemShow.gameObject, showGrid.gameObject);
            OldFightItem component = go.GetComponent<OldFightItem>();
            // Only the newest row, index 0, can carry the new marker, and only while the
            // GuildSuperBoss new state is flagged.
            component.SetInfo(fightItemInfo, index == 0 && NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildSuperBoss));
            _fightList.Add(component);
            ++index;
        }
        itemShow.gameObject.SetActive(false);
        showGrid.repositionNow = true;
        btnGrid.repositionNow = true;
    }

    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (OldFightItem oldFightItem in _fightList)
            Destroy(oldFightItem.gameObject);
        _fightList.Clear();
    }
}
