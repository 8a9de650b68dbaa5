/*
 * Panel listing the daily sign-in rewards. Each enable builds one cloned DayRewardItemCog per
 * entry in the global reward list, and each disable destroys them again, so the grid mirrors the
 * current global data. Opening is refused below player level 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayRewardUI : UIBase
{
    public UILabel rewardCount;
    public UIScrollView scrollView;
    public UIGrid grid;
    public DayRewardItemCog itemShow;
    public GameObject closeBtn;

    private List<DayRewardItemCog> _showList = new List<DayRewardItemCog>();

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }


    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭签到界面");
        DestroyItem();
        base.OnDisable();
    }

    private void Refresh()
    {
        RefreshInfo();
        DestroyItem();
        // The template is switched on only while cloning so the copies start active, then hidden
        // again so it never shows as an extra cell.
        itemShow.gameObject.SetActive(true);
        foreach (var item in Global.GetInstance().userDayReward.rewardList)
        {
            GameObject obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, grid.gameObject);
            DayRewardItemCog dayCog = obj.GetComponent<DayRewardItemCog>();
            dayCog.SetInfo(item);
            _showList.Add(dayCog);
        }
        itemShow.gameObject.SetActive(false);
        grid.repositionNow = true;
    }
    public void RefreshInfo()
    {
        rewardCount.text = Global.GetInstance().userDayReward.rewardCount.ToString();
    }

    private void DestroyItem()
    {
        foreach (var item in _showList)
        {
            Destroy(item.gameObject);
        }
        _showList.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // lv > 4 lets level 5 and above open; for lower levels the loading alert is closed and the
        // open callback is not run.
        if (Global.GetInstance().user.lv > 4)
            base.OnTryOpen(objs, callback);
        else
            UIAlter.Close();
    }

    public DayRewardItemCog GetFirstReward()
    {
        // Returns the first built cell; with the panel disabled or an empty reward list there is
        // no element 0.
        return _showList[0];
    }
}
