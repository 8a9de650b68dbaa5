/*
 * Renders one talent skill row; the skill tabs clone one row per skill and remove it through
 * DelThis. It works like the super skill slot: SetInfo stores the skill, the isMain flag and the
 * callback, then Refresh rebuilds the labels and button state from the skill and the user's points
 * and money. Unlike that slot, an upgradable row also shows the next level's description.
 */
using UnityEngine;

public class UISkillTalent : UIBase
{
    public Skill skillData;
    public UILabel labName;
    public UILabel labDes;
    public UILabel labEnable;
    public UILabel labCose;
    public UILabel labCoseMoney;
    public GameObject btnLVUp;
    public GameObject btnUnLVUp;

    bool isMain = false;

    public OnBack onBack;

    public string strMainEnable = "[ffff00]完成[-] [00ffff]{0}[-] [ffff00]剧情开启[-]";
    public string strEnable = "[ffff00]伙伴{0}级开启[-]";
    public string strCose = "[ff7800]消耗{0}[-]   {1}";
    public string strCoseMoney = "[ff7800]消耗银币[-]   {0}";
    public string strFull = "[ff7800]已经满级[-]";

    public void SetInfo(Skill skillData, bool isMain, OnBack onBack)
    {
        this.skillData = skillData;
        this.isMain = isMain;
        this.onBack = onBack;
        this.Refresh();
    }

    // 更新技能信息
    public void Refresh()
    {
        // Level shows as 0 while the skill is inactive.
        labName.text = skillData.Name + " Lv " + (skillData.IsActive ? skillData.Level.ToString() : "0") + "/" + skillData.MaxLevel;

        //消息需要的数值
        bool isLevel = true;//神将等级
        bool isMoney = true;//铜钱
        int UseLevel = 0;
        int Usemoney = 0;
       
        if (skillData.IsActive)
        {
            // At max level only the current description shows and the upgrade button is hidden.
            if (skillData.Level >= skillData.MaxLevel)
            {
                labDes.text = skillData.Info;
                labEnable.text = strFull;
                SetUpActive(false);
            }
            else
            {
                // The next-level skill is fetched only below max level.
                Skill nextSkill = skillData.NextLevelSkill();
                labDes.text = skillData.Info + "\n"+"[cce198]下一级 "+nextSkill.Info;
                User user = Global.GetInstance().user;

                // isMain picks the point pool: shenTongPoint for the main character, lingYuPoint
                // for companions.
                if (isMain)//判断需要等级
                {
                    isLevel = (skillData.LevelUse <= user.shenTongPoint);
                }
                else
                {
                    isLevel = (skillData.LevelUse <= user.lingYuPoint);
                }
                //判断铜钱（银币）
                isMoney = (skillData.MoneyUse <= user.money);

                labEnable.text = string.Empty;
                UseLevel = skillData.LevelUse;
                Usemoney = skillData.MoneyUse;

                // The level button appears only when the point cost is covered. Silver is checked
                // on click by HasSilver, whose callback re-runs Refresh.
                SetUpActive(isLevel);
                if (isLevel)
                {
                    UIEventListener.Get(btnLVUp).onClick = delegate(GameObject go)
                    {
                        bool bMoney = InfoUIHelper.HasSilver(skillData.MoneyUse, () =>
                        {
                           
                            Refresh();//再次打开购买银币
                        });
                        if (bMoney)
                        {
                            if (onBack != null)
                            {
                                onBack();
                             }
                        }
                    };
                }
            }

        }
        else
        {
            // Locked talents show grey text and an unlock hint: a story requirement for main
            // skills, a level requirement otherwise.
            labDes.text = "[A0A0A0]" + skillData.Info + "[-]";
            SetUpActive(false);
            if (isMain)
            {
                labEnable.text = string.Format(strMainEnable, skillData.OpenInfo);
            }
            else
            {
                labEnable.text = string.Format(strEnable, skillData.OpenLevel);
            }
        }
        // Amounts the user cannot cover are wrapped in the ff3600 color code. When the skill is
        // locked or maxed, the costs print as 0.
        labCose.text = string.Format(strCose,isMain?GameConfigData.STName: GameConfigData.LYName, isLevel ? UseLevel.ToString() : "[ff3600]" + UseLevel + "[-]");
        labCoseMoney.text = string.Format(strCoseMoney,  isMoney ? Usemoney.ToString() : "[ff3600]" + Usemoney + "[-]");
    }

    private void SetUpActive(bool isActive)
    {
        if (isActive)
        {
            btnLVUp.SetActive(true);
            btnUnLVUp.SetActive(false);
        }
        else
        {
            btnLVUp.SetActive(false);
            btnUnLVUp.SetActive(true);
        }
    }

    /// <summary>
    /// 删除技能
    /// </summary>
    public void DelThis()
    {
        // Destroys the whole row object; the owning tab clears its list after calling this.
        Destroy(gameObject);
    }
}
