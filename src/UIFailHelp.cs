/*
 * Builds the help panel shown after a defeat. Each growth button records which dialog to open in
 * Global.needOpenDlg and then calls onClick so the owner can leave and open it. Locked features
 * keep their button visible but only show a "not open" alert. Wiring happens only on the first
 * SetShow, while TweenBehavior is still null; later calls only show or hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIFailHelp : UIBase
{
    public GameObject btnEquip;
    public GameObject btnCard;
    public GameObject btnRefreshCard;
    public GameObject btnSkill;
    public GameObject btnM;
    public GameObject btnBack;
    public int SpanH = 90;
    public UILabel cardLvUpBtnText;
    public UILabel skillBtnText;
    public UILabel refreshBtnText;
    public UILabel equipLvUpBtnText;
    public UILabel chgMBtnText;

    public OnBack onClick;

    public string matrixInfo;

    private List<GameObject> btnFuns;

    public void SetShow(bool isShow, OnBack onBack)
    {
        // TweenBehavior doubles as a first-time flag: it is assigned at the end of this block, so
        // the handlers are set up once and keep the unlock state from that first call.
        if (TweenBehavior == null)
        {
            btnFuns = new List<GameObject>();

            {//道具卡
                cardLvUpBtnText.text = "修仙殿 提升神将等级";
                btnFuns.Add(btnCard);

                UIEventListener.Get(btnCard).onClick = delegate (GameObject go)
                {
                    Debug.Log("锻造卡牌");
                    // needOpenDlg has to be set before onClick runs, so whatever handles onClick
                    // can read which dialog to open.
                    Global.GetInstance().needOpenDlg = NeedOpenDlg.CardLvUpUI;
                    
                    if (onClick != null)
                    {
                        onClick();
                    }
                };
            }

            {
                if (InfoUIHelper.IsOpenFun(OpenFunType.EquipLvUp))
                {
                    btnEquip.SetActive(true);
                    equipLvUpBtnText.text = "铁匠铺 强化装备";
                    btnFuns.Add(btnEquip);

                    UIEventListener.Get(btnEquip).onClick = delegate (GameObject go)
                    {
                        Debug.Log("锻造装备");
                        Global.GetInstance().needOpenDlg = NeedOpenDlg.EquipUI;
                        if (onClick != null)
                        {
                            onClick();
                        }
                    };
                }
                else
                {
                    // Both branches show the equipment button. When the feature is locked, only
                    // the label and the click handler differ.
                    btnEquip.SetActive(true);
                    equipLvUpBtnText.text = "铁匠铺 尚未开启";
                    UIEventListener.Get(btnEquip).onClick = delegate (GameObject go)
                    {
                        UIAlter.ShowInfo("功能尚未开启");

                    };
                }
            }

            {
                if (InfoUIHelper.IsOpenFun(OpenFunType.ResetAptitude))
                {
                    btnRefreshCard.SetActive(true);
                    refreshBtnText.text = "炼魂阁 提升神将成长";
                    btnFuns.Add(btnRefreshCard);
                    UIEventListener.Get(btnRefreshCard).onClick = delegate (GameObject go)
                    {
                        Debug.Log("洗练卡牌");

                        Global.GetInstance().needOpenDlg = NeedOpenDlg.ResetAptitudeUI;
                        if (onClick != null)
                        {
                            onClick();
                        }
                    };
                }
                else
                {
                    btnRefreshCard.SetActive(true);
                    // The label for the locked refine button takes its unlock level from
                    // open-function entry 5.
                    OpenFunItem guide = Global.GetInstance().openFunData.GetOpenFun(5);
                    refreshBtnText.text = "炼魂阁   " + guide.Level + "级开启";

                    UIEventListener.Get(btnRefreshCard).onClick = delegate (GameObject go)
                    {
                        UIAlter.ShowInfo("功能尚未开启");


                    };
                }
            }

            

            // Unlike the other buttons, the skill button checks whether its feature is open on
            // every click, not at setup. Its label and visibility are set only once a click finds
            // it open.
            UIEventListener.Get(btnSkill).onClick = delegate (GameObject go)
            {
                if (InfoUIHelper.IsOpenFun(OpenFunType.SkillMain))
                {
                    skillBtnText.text = "翰林院 提升法术等级";
                    btnSkill.SetActive(true);
                    btnFuns.Add(btnSkill);
                    Global.GetInstance().needOpenDlg = NeedOpenDlg.SkillUI;
                    if (onClick != null)
                    {
                        onClick();
                    }
                }
                else
                {
                    UIAlter.ShowInfo("功能尚未开启");
                }
            };
            UIEventListener.Get(btnM).onClick = delegate (GameObject go)
            {
                // Clears any pending dialog request and only shows matrixInfo; onClick is not
                // called.
                Global.GetInstance().needOpenDlg = NeedOpenDlg.None;
                UIAlter.ShowInfo(matrixInfo);

            };
            TweenBehavior = new UIOneTween(this);
        }
        Show(isShow, onBack);
    }

    private void SetBtnH()
    {
    }
}
