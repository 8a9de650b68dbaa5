/*
 * Hire screen of the tower. Opening first fetches rent and hire data from the server; on failure
 * the caller receives null and the panel does not open. Refresh sorts the hire list and swaps the
 * hire and confirm buttons depending on whether a hire was already made. The rows on the current
 * page supply the selection, limited to one, that IsMaxSelect checks. The hire button confirms the
 * price and then sends the first selected item to the server.
 */
using System.Collections.Generic;
using UnityEngine;

//招募神将
public class SelectHireUI : UIList
{
    public UIGrid listShowGrid;
    public SelectHireItemCog showItem;
    public GameObject enterBtn;
    public GameObject confirmBtn;
    public UIBabelInfo uiBabelInfo;
    public UIRentHireMain uiRentHireMain;
    public UIRentHire rentHireUI;
    public UIBaseTab tab;
    public HireTips tips;

    RentHireInfoData data;
    protected List<SelectHireItemCog> _cardshowlist = new List<SelectHireItemCog>();
    /// <summary>
    /// Only one hire may be selected at a time.
    /// </summary>
    int _maxSelectNum = 1;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(enterBtn).onClick = OnClickEnter;
        UIEventListener.Get(confirmBtn).onClick = OnClickConfirm;
        tab.OnTabEnable = OnTabEnabled;
    }

    /// <summary>
    /// 请求主数据
    /// </summary>
    /// <param name="objs"></param>
    /// <param name="callback"></param>
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        BabelDataManager.GetRentInfo(delegate(bool getok)
         {
             if (getok)
             {
                 Refresh();
                 base.OnTryOpen(objs, callback);
             }
             else
             {
                 callback.Invoke(null);
             }
         });
    }

    void OnTabEnabled()
    {
        base.OnEnable();
    }

    void OnTabDisabled()
    {
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Rows are destroyed whenever the panel is disabled, so selections are lost; the next
        // TryOpen builds them again through Refresh.
        DestroyItem();
    }

    /// <summary>
    /// 招募列表
    /// </summary>
    public List<HireItem> selectList
    {
        get
        {
            // Reads the check state of the rows that currently exist, which are only those on the
            // current page.
            List<HireItem> selectList = new List<HireItem>();
            foreach (SelectHireItemCog lpc in _cardshowlist)
            {
                if (lpc.selected)
                    selectList.Add(lpc.item);
            }
            return selectList;
        }
    }

    /// <summary>
    /// 神将列表是否满了
    /// </summary>
    public bool IsMaxSelect
    {
        get { return selectList.Count >= _maxSelectNum; }
    }
    /// <summary>
    /// 招募神将
    /// </summary>
    /// <param name="obj"></param>
    void OnClickEnter(GameObject obj)
    {
        // A hire already made and an empty selection both show the same prompt. Money is checked
        // before the confirmation opens, and opening the silver purchase is the fallback.
        if (BabelDataManager.HasHire() || selectList.Count == 0 || selectList[0] == null)
        {
            UIAlter.ShowInfo("请先选择雇佣神将");
            return;
        }
        if (!Global.GetInstance().user.CanDecMoney(selectList[0].Price))
        {
            InfoUIHelper.BuySilver(null);
            return;
        }
        // The item is read from selectList again inside the callbacks, at the moment the player
        // confirms.
        tips.LoadHireTips(selectList[0].Price, delegate()
        {
            BabelDataManager.HirePlayer(selectList[0], delegate(bool rentok)
            {
                tips.Close();
                if (rentok)
                {
                    // After a successful hire, the whole rent and hire window closes if
                    // UIBabelInfo opened it automatically while in the tower window state;
                    // otherwise the default tab is shown.
                    if (uiBabelInfo.autoOpenMsg && Global.GetInstance()._gamewindowstate == GameWindowState.Babel)
                    {
                        uiRentHireMain.SetShow(false);
                    }
                    else
                        tab.TabControl.ShowDefTab();
                }
            });
        });
    }

    void OnClickConfirm(GameObject obj)
    {
        tab.TabControl.ShowDefTab();
    }

    void Refresh()
    {
        data = BabelDataManager.rentHireInfo;
        //按战力排序
        data.hireList.Sort(CardListSort);
        if (BabelDataManager.HasHire())
        {
            enterBtn.SetActive(false);
            confirmBtn.SetActive(true);
        }
        else
        {
            confirmBtn.SetActive(false);
            enterBtn.SetActive(true);
        }
        RefreshShowList();
        RefreshBtn();

    }

    /// <summary>
    /// Sorts by power, then level, then price, then card ID, all descending. Example: two cards
    /// with power 500 at levels 30 and 40 put the level-40 card first.
    /// </summary>
    int CardListSort(HireItem h1, HireItem h2)
    {
        if (h1.Card.Force < h2.Card.Force) return 1;
        else if (h1.Card.Force > h2.Card.Force) return -1;
        if (h1.Card.Level < h2.Card.Level) return 1;
        else if (h1.Card.Level > h2.Card.Level) return -1;
        if (h1.Price < h2.Price) return 1;
        else if (h1.Price > h2.Price) return -1;
        if (h1.Card.ID < h2.Card.ID) return 1;
        else if (h1.Card.ID > h2.Card.ID) return -1;
        return 0;
    }

    void RefreshBtn()
    {
    }

    /// <summary>
    /// 招募列表
    /// </summary>
    protected override void RefreshShowList ()
    {
        base.RefreshMaxPage(data.hireList.Count);
        //删除以前列表
        DestroyItem();
        showItem.gameObject.SetActive(true);
        bool hasHire = BabelDataManager.HasHire();
        int index = curPage * Global.MAX_PAGE_SHOW;
        for (int i = index, maxCount = index + Global.MAX_PAGE_SHOW; i < maxCount; i++)
        {
            if (i >= data.hireList.Count)
                break;

            GameObject item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            var cog = item.GetComponent<SelectHireItemCog>();
            cog.BeginMove(i);
            // Each row's callback sets shading for all rows from the clicked row's new state: if
            // it is now checked, every row including itself turns grey, and if not, all turn
            // white.
            cog.SetInfo(data.hireList[i], BabelDataManager.fightInfo.HireItem, delegate()
            {
                foreach (SelectHireItemCog cpc in _cardshowlist)
                {
                    if (cog.selected)
                        cpc.SetLockShow(true);
                    else
                        cpc.SetLockShow(false);
                }
            });
            // When a hire already exists, every row except the current hire starts grey.
            if(hasHire && !cog.selected)
                cog.SetLockShow(true);

            _cardshowlist.Add(cog);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }

    public override void DestroyItem()
    {
        foreach (SelectHireItemCog cog in _cardshowlist)
        {
            cog.DelThis();
        }
        _cardshowlist.Clear();
    }
}
