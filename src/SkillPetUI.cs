/*
 * Shows a chosen companion card and its skills, with level-up buttons backed by a server call.
 * Until a card is picked, mainCard is null, and Init(false) hides the skill panel and shows
 * placeholder labels. The select button opens the card list in single-pick mode, and its
 * onSelectOnce handler stores the card and rebuilds the view. mainCard is not cleared on close, so
 * a reopened tab shows the last chosen card. Skills are bound with isMain false, so their costs
 * are checked against lingYuPoint.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SkillPetUI : UIBaseTab
{
    public UICardICO uiCardICO;
    public GameObject btnSltCard;
    public UILabel labName;
    public UILabel labLingYu;
    public UILabel labLevel;
    public UILabel labPower;
    public UISkillSuper uiSuper1;
    public UISkillSuper uiSuper2;
    public UISkillTalent talentItem;
    public UIGrid uiGrid;
    public SkillSelectCardUI cardListUI;
    public UIPanel uiSkillPanel;
    public UIMessage uiMessage;
    public RoleCard mainCard;
    /// <summary>
    /// Set by Refresh after an upgrade so LoadTalent rebinds the existing rows. LoadTalent clears
    /// it again in that branch, so the flag covers one reload only.
    /// </summary>
    bool isRefresh = false;
    private List<UISkillTalent> _cardshowlist = new List<UISkillTalent>();

    public string strLevel = "[ffcc00]等级[-] {0}";
    public string strPower = "[ffcc00]战力[-] {0}";
    public string strUse = "[ff7800]现有{0}[-] {1}";
    public UISkillFR uiSkillFR;
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        try
        {
            if (mainCard != null)
            {
                this.Init(true);
            }
            else
            {
                this.Init(false);
            }

            // Assigned rather than added, so reopening replaces the handler instead of stacking
            // it.
            UIEventListener.Get(btnSltCard).onClick = delegate(GameObject go)
            {
                cardListUI.TryOpen(CardSelectType.Once, (ui) =>
                {
                    cardListUI.SetShow(true);
                });
            };

            isRefresh = false;
            this.cardListUI.onSelectOnce = (card) =>
            {
                // A new pick resets isRefresh, so the previous card's rows are destroyed and
                // rebuilt for the new card's skill count.
                this.mainCard = (RoleCard)card;
                cardListUI.SetShow(false);
                isRefresh = false;
                Init(true);
            };

            if (callback != null)
            {
                base.OnTryOpen(objs, callback);
            }

            // Clears the list's single-pick page when this tab is switched away.
            base.OnTabDisable = delegate() { this.cardListUI.ClearOncePage(); };
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
            UIAlter.OpenFail();
        }
    }

    void Init(bool isShow)
    {
        
        // The companion point total is shown even when no card is selected.
        labLingYu.text = string.Format(strUse, GameConfigData.LYName, Global.GetInstance().user.lingYuPoint);
        if (mainCard != null)
        {
            labPower.text = string.Format(strPower, mainCard.Force);
        }

        if (isShow)
        {
            uiCardICO.Load(mainCard);
            uiCardICO.CanClickShowInfo = false;
            uiCardICO.Init(true);
            labName.text = mainCard.ToNameQLV();
            labLevel.text = string.Format(strLevel, mainCard.Level);
            labPower.text = string.Format(strPower, mainCard.Force);
            // The chosen card needs at least two skills: indexes 0 and 1 fill the super slots and
            // the rest become talent rows.
            Skill skill1 = mainCard.Skills[0];
            uiSuper1.SetInfo(skill1, false, () => { SkillUpLv(skill1, uiSuper1, null); });
            Skill skill2 = mainCard.Skills[1];
            uiSuper2.SetInfo(mainCard.Skills[1], false, () => { SkillUpLv(skill2, uiSuper2, null); });
            LoadTalent();
            // Alpha 1 shows the skill panel. Alpha 0 in the other branch hides it without
            // disabling its objects.
            uiSkillPanel.alpha = 1;
        }
        else
        {
            uiSkillPanel.alpha = 0;
            uiCardICO.Init(false);

            labName.text = "请选择小伙伴";
            labLevel.text = string.Format(strLevel, 0);
            labPower.text = string.Format(strPower, 0);

            
        }
    }
    void LoadTalent()
    {
        if (!isRefresh)
        {
            DestroyItem();
            // Skills[i] goes to row _cardshowlist[i - 2], starting from index 2.
            for (int i = 2; i < mainCard.Skills.Count; i++)
			{
                GameObject go = PrefabHelper.InstantiatePrefab(talentItem.gameObject, uiGrid.gameObject);
                UISkillTalent uiSkillTalent = go.GetComponent<UISkillTalent>();
                Skill skill3 = mainCard.Skills[i];
                uiSkillTalent.SetInfo(skill3,false, () => { SkillUpLv(skill3, null, uiSkillTalent); });
                _cardshowlist.Add(uiSkillTalent);  
                go.SetActive(true);
            }
            talentItem.gameObject.SetActive(false);
            uiGrid.repositionNow = true;
        }
        else
        {
            isRefresh = false;
            for (int i = 2; i < mainCard.Skills.Count; i++)
			{
                Skill skill3 = mainCard.Skills[i];
                UISkillTalent uiSkillTalent = _cardshowlist[i-2];
                uiSkillTalent.SetInfo(skill3,false, () => { SkillUpLv(skill3, null, uiSkillTalent); });
            }
        }
    }

    private void SkillUpLv(Skill skill, UISkillSuper uiSuper, UISkillTalent uiTalent)
    {
        UIAlter.Open();
        // Force is read before the request, and the difference after Refresh is the gain shown.
        // For example, 800 then 860 shows 60.
        int force = mainCard.Force;
        NetManager.SkillUpLV(MonoMainScene.mono, mainCard.ID, skill.StaticID, isfinish =>
        {
            if (isfinish)
            {
                 Refresh();
                 uiSkillFR.Show(mainCard.Force - force); 
                 UIAlter.onFinsh = delegate(){
                    uiSkillFR.Close();
                 };
                UIAlter.ShowInfo("[00FFFF]" + skill.Name + "[-] [EEEEEE]升级到[-] [ffcc00]" + (skill.Level + 1) + "[EEEEEE] 级[-]");
            }
            else
            {
                UIAlter.OpenFail();
            }
            // Closed whether or not the upgrade succeeded.
            uiMessage.Close();
        });
    }

    private void Refresh()
    {
        isRefresh = true;
         Init(true);
    }

    protected override void OnDisable()
    {
        // Cloned rows are destroyed on disable. The next open rebuilds them because OnTryOpen sets
        // isRefresh to false.
        DestroyItem();
        base.OnDisable();
    }


    public void DestroyItem()
    {
        foreach (var item in _cardshowlist)
        {
            item.DelThis();
        }
        _cardshowlist.Clear();
    }
   
}
