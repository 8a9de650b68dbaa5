
/*
 * Hosts the card editing tabs, such as upgrade and evolution, and chooses which one opens. The
 * selecting flag marks a return from a picker. While it is set, opening restores the current tab
 * and tab switches keep the chosen cards; otherwise switching tabs clears them. It also keeps the
 * evolution badge in step with the new-state manager, listening for updates only while enabled.
 */
using UnityEngine;
public class EditCardUI : UITabControl
{
    public UIBG bg;
    /// <summary>
    /// 升级
    /// </summary>
    public CardLvUpUI lvupUI;
    /// <summary>
    /// 进化
    /// </summary>
    public CardEvolutionUI evolutionUI;
    /// <summary>
    /// 转卡
    /// </summary>
    public UIChip chipUI;
    /// <summary>
    /// 卡牌突破
    /// </summary>
    public UICardBreak cardBreakUI;

    public bool selecting;

    public GameObject newStateShow;

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        bg.helpType = E_GameHelpType.CardLvUp;
        selecting = false;
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.CanEvolutionCard));
        // Subscribed here and removed in OnDisable, so the handler is attached only while the view
        // is enabled.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
    }

    void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.CanEvolutionCard));
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    protected void OnTabEnableEx(UIBaseTab tab)
    {
        // Enables only the given tab and records its index; null entries are skipped, so a tab
        // that matches no entry leaves every tab disabled and nowTabIdx unchanged.
        for (int i = 0; i < this.TabList.Count; i++)
        {
            var item = this.TabList[i];
            if (item == null) continue;
            if (item == tab)
            {
                item.Enabled = true;
                this.nowTabIdx = i;
            }
            else
            {
                item.Enabled = false;
            }
        }
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.CanEvolutionCard));
        // Switching tabs drops the upgrade and evolution selections unless selecting is set.
        if (!selecting)
            ClearInfo();
        if (tab is CardLvUpUI)
        {
            bg.helpType = E_GameHelpType.CardLvUp;
        }
        else if (tab is CardEvolutionUI)
        {
            bg.helpType = E_GameHelpType.CardEvolution;
        }
        base.OnTabEnable(tab);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (selecting)
        {
            // Reopens the tab that was showing, and clears selecting once it is shown.
            this.DefTabShow = this.nowTabIdx;
            this.ShowDefTab(() =>
            {
                this.selecting = false;
                base.OnTryOpen(objs, callback);
            });
        }
        else
        {
            // An int argument picks the tab by index. Anything else goes to the upgrade tab, which
            // is opened first and then made the active tab; objs must have at least one element.
            if (objs[0] != null && objs[0] is int)
            {
                this.OnTabEnableByIdx((int)objs[0]);
                Debug.Log((int)objs[0]);
                base.OnTryOpen(objs, callback);
            }
            else
            {
                this.lvupUI.TryOpen(objs, (ui) =>
                {
                    this.OnTabEnableEx(this.lvupUI);
                    base.OnTryOpen(objs, callback);
                }, false);
            }
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }

    public void ClearInfo()
    {
        lvupUI.ClearInfo();
        evolutionUI.ClearInfo();
        selecting = false;
    }
}
