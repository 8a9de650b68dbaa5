/*
 * Hosts the two skill tabs, main character and companion, and opens one of them based on the state
 * passed in. The open callback is held until the chosen tab has finished its own open. It is then
 * handed to the base open once and cleared, so later tab switches do not repeat it. Hiding the
 * panel also hides the card selection list and the background.
 */
using UnityEngine;

public class SkillMainUI : UITabControl
{
    public SkillPetUI skillPetUI;
    public SkillLeadUI skillLeadUI;
    public SkillSelectCardUI skillSltUI;
    public UIBG uiBG;
    SkillUIState _skillUIState;

    UIBase.opencallback callback;
    
    /**是否面板开启 */
    public bool isOpen
    {
        get {
            // The panel also counts as open while only the card selection list is visible.
            if (activeSelf || skillSltUI.activeSelf)
            {
                return true;
            }
            return false;
        }
    }
    public SkillUIState skillUIState
    {
        get
        {
            return _skillUIState;
        }
        set
        {
            if(_skillUIState == value)
            {
                return;
            }
            _skillUIState = value;
        }
    }
    protected override void OnDisable()
    {
        GuideMgr.GetInstance().SendGuideMsg("关闭翰林院界面");
        base.OnDisable();
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }
    /*打开界面时调用
     * objs 需要传入的参数格式
     * obj[0] = int SkillUIState 进入神将翰林院界面类型
     */
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs[0] must hold a boxed int. Values other than SkillMain and SkillPet open no tab.
        skillUIState = (SkillUIState)((int)objs[0]);
        InitTabList();
        this.callback = callback;
        if (skillUIState == SkillUIState.SkillMain)
        {
            this.OnTabEnable(skillLeadUI);
        }
        else if (skillUIState == SkillUIState.SkillPet)
        {
            this.OnTabEnable(skillPetUI);
        }

    }

    void InitTabList()
    {
        // The tab list is filled only on the first open, so repeated opens do not add duplicates.
        if (TabList.Count == 0)
        {
            TabList.Add(skillLeadUI);
            TabList.Add(skillPetUI);
        }
    }
    /// <summary>
    /// 切换界面
    /// </summary>
    public override void OnTabEnable(UIBaseTab tab)
    {
        tab.TryOpen(new object[1], delegate(UIBase ui)
        {
            uiBG.gameObject.SetActive(true);
            ui.SetShow(true);
            base.OnTabEnable(tab);
            if (callback != null)
            {
                base.OnTryOpen(null, callback);
                callback = null;
            }
        });
    }
    public override void SetShow(bool bshow)
    {
        if (!bshow)
        {
            // Hiding also closes the selection list and the background, which are not children
            // that SetShow would otherwise reach.
            skillSltUI.SetShow(false);
            uiBG.gameObject.SetActive(false);
        }
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
    void Refresh()
    {
        
    }
}
