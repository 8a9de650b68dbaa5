/*
 * Shows the player's main character card with its skills and lets each skill be levelled up
 * through a server call. Opening checks that the function is unlocked, picks the main card, then
 * Init fills the labels and skill widgets. LoadTalent clones one talent row for each skill after
 * the first two. After a successful upgrade, Refresh re-runs Init with isRefresh set, so the
 * existing rows are rebound instead of rebuilt. Disabling the panel destroys the cloned rows.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class SkillLeadUI : UIBaseTab
{
    protected OpenFunType FunType = OpenFunType.SkillMain;
    public bool IsOpen = false;
    public UICardICO uiCardICO;
    public UILabel labName;
    public UILabel labShenTong;
    public UILabel labLevel;
    public UILabel labPower;
    public UISkillSuper uiSuper1;
    public UISkillSuper uiSuper2;
    public UISkillTalent talentItem;
    public UIGrid uiGrid;
    public UIMessage uiMessage;
    public RoleCard mainCard;
    public GameObject closeBtn;
    /// <summary>
    /// False makes the next LoadTalent destroy and re-create the talent rows. True makes it rebind
    /// the rows already in _cardshowlist, which only lines up while the skill count is unchanged.
    /// </summary>
    bool isRefresh = false;
    /// <summary>
    /// Cloned talent rows in skill order: entry k shows Skills[k + 2].
    /// </summary>
    private List<UISkillTalent> _cardshowlist = new List<UISkillTalent>();

    public string strLevel = "[ffcc00]等级[-] {0}";
    public string strPower = "[ffcc00]战力[-] {0}";
    public string strUse = "[ff7800]现有{0}[-] {1}";
    public UISkillFR uiSkillFR;

    protected override void OnEnable()
    {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开翰林院界面");
    }
    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        try
        {

            // IsOpen latches after the first open that gets past this check, so later opens skip
            // the unlock test.
            if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
            {
                base.OnOpenFail(objs, callback);
                return;
            }
            IsOpen = true;

            mainCard = Global.GetInstance().user.maincard;

            // If the user's main card has no skills, it is replaced with the role-card list's main
            // card so Init can index Skills[0] and Skills[1].
            if (mainCard.Skills == null||mainCard.Skills.Count ==0)
            {
                Global.GetInstance().user.maincard = Global.GetInstance().rolecards.maincard;
                mainCard = Global.GetInstance().user.maincard;
            }
            

            // Reset so each open rebuilds the talent rows rather than reusing rows that OnDisable
            // destroyed.
            isRefresh = false;
            this.Init();

            if (callback != null)
            {
                base.OnTryOpen(objs, callback);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.Message + "; Data:" + ex.Data + ";Source: " + ex.Source + ";Source:" + ex.StackTrace + ";InnerException:" + ex.InnerException);
            UIAlter.OpenFail();
        }
    }
    void Init()
    {
        uiCardICO.Load(Global.GetInstance().user);
        uiCardICO.CanClickShowInfo = false;

        labName.text = mainCard.ToNameQLV();
        labLevel.text = string.Format(strLevel, mainCard.Level);
        labPower.text = string.Format(strPower, mainCard.Force);
        labShenTong.text = string.Format(strUse,GameConfigData.STName, Global.GetInstance().user.shenTongPoint);
        labPower.text = string.Format(strPower, mainCard.Force);
        // Needs at least two skills. Slots 0 and 1 are the super skills and get isMain true, so
        // their point cost is checked against shenTongPoint. Each lambda captures its own local
        // skill so every button upgrades its own skill.
        Skill skill1 = mainCard.Skills[0];
        uiSuper1.SetInfo(skill1, true, () => { SkillUpLv(skill1, uiSuper1, null); });
        Skill skill2 = mainCard.Skills[1];
        uiSuper2.SetInfo(mainCard.Skills[1], true, () => { SkillUpLv(skill2, uiSuper2, null); });
        LoadTalent();
    }
    private void LoadTalent()
    {
        if (!isRefresh)
        {
            DestroyItem();
            // Rows start at skill index 2, so a card with exactly two skills gets no rows. The
            // template is hidden after cloning so only the clones show.
            for (int i = 2; i < mainCard.Skills.Count; i++)
            {
                GameObject go = PrefabHelper.InstantiatePrefab(talentItem.gameObject, uiGrid.gameObject);
                UISkillTalent uiSkillTalent = go.GetComponent<UISkillTalent>();
                Skill skill3 = mainCard.Skills[i];
                uiSkillTalent.SetInfo(skill3, true, () => { SkillUpLv(skill3, null, uiSkillTalent); });
                _cardshowlist.Add(uiSkillTalent);  
                go.SetActive(true);
            }
            talentItem.gameObject.SetActive(false);
            uiGrid.repositionNow = true;
        }
        else
        {
            for (int i = 2; i < mainCard.Skills.Count; i++)
            {
                Skill skill3 = mainCard.Skills[i];
                // Skills[i] maps to row i - 2; for example, Skills[4] rebinds _cardshowlist[2].
                UISkillTalent uiSkillTalent = _cardshowlist[i-2];
                uiSkillTalent.SetInfo(skill3, true, () => { SkillUpLv(skill3, null, uiSkillTalent); });
            }
        }
    }

    private void SkillUpLv(Skill skill, UISkillSuper uiSuper, UISkillTalent uiTalent)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击技能升级按钮");
        UIAlter.Open();
        // Force is read before the request so the gain can be shown afterwards. For example, 1200
        // before and 1350 after Refresh shows 150.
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
               
                // The message shows the captured skill's Level plus one.
                UIAlter.ShowInfo(
                    "[00FFFF]" + skill.Name + "[-] [EEEEEE]升级到[-] [ffcc00]" + (skill.Level + 1) + "[EEEEEE] 级[-]");
            }
            else
            {
                UIAlter.OpenFail();
            }
            // Closed on both success and failure.
            uiMessage.Close();
        });
    }

    private void Refresh()
    {
        // The flag stays true here; only OnTryOpen sets it back to false.
        isRefresh = true;
        Init();
    }

    protected override void OnDisable()
    {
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
