/*
 * Renders one super skill slot: name with level, description, unlock hint, costs, and which of two
 * upgrade buttons shows. SetInfo stores the skill, the isMain flag and the upgrade callback, then
 * Refresh recomputes everything from the skill and the current user's points and money. The owning
 * tab passes isMain true for the main character and false for companions. That flag decides
 * whether the point cost is checked against shenTongPoint or lingYuPoint.
 */
using UnityEngine;

public class UISkillSuper : UIBase
{
    public Skill skillData;
    public UILabel labName;
    public UILabel labDes;
    public UILabel labEnable;
    public UILabel labCose;
    public UILabel labCoseMoney;
    public GameObject btnLVUp;
    public GameObject btnUnLVUp;
    public bool isMain = false;

    public OnBack onBack;

    public string strCose = "[ff7800]消耗{0}[-]   {1}";
    public string strCoseMoney = "[ff7800]消耗银币[-]   {0}";
    public string strMainEnable = "[ff7800]完成[-] [00ffff]{0}[-] [ff7800]剧情开启[-]";
    public string strEnable = "[ff7800]上一神通{0}级开启[-]";
    public string strLvEnable = "[ff7800]神将等级 {0} 开启[-]";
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
        // An inactive skill shows level 0, for example "Name Lv 0/10".
        labName.text = skillData.Name + " Lv " + (skillData.IsActive ? skillData.Level.ToString() : "0")  + "/" + skillData.MaxLevel;

        //消息需要的数值
        bool isLevel = true;//神将等级
        bool isMoney = true;//铜钱   
        int UseLevel = 0;
        int Usemoney = 0;
       
        if (skillData.IsActive)
        {
            labDes.text = skillData.Info;
            if (skillData.Level >= skillData.MaxLevel)
            {
                labEnable.text = strFull;
                SetUpActive(false);
            }
            else
            {
                User user = Global.GetInstance().user;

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

                // The active button shows only when the point cost is covered; money is checked
                // later, on click.
                SetUpActive(isLevel);
                if (isLevel)
                {
                    UIEventListener.Get(btnLVUp).onClick = delegate(GameObject go)
                    {
                        // HasSilver decides whether the money suffices. On true the upgrade
                        // callback runs, and the callback passed to HasSilver refreshes this slot.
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
                else
                {
                    // The other button still runs the upgrade callback when clicked.
                    UIEventListener.Get(btnUnLVUp).onClick = delegate(GameObject go)
                    {
                        if (onBack != null)
                        {
                            onBack();
                        }
                    };
                }
            }

        }
        else
        {
            labDes.text = "[A0A0A0]" + skillData.Info + "[-]";
            SetUpActive(false);
            // Locked main skills name a story requirement from OpenInfo; others name a level from
            // OpenLevel.
            if (isMain)
            {
                labEnable.text = string.Format(strMainEnable, skillData.OpenInfo);
            }
            else
            {
                labEnable.text = string.Format(strLvEnable, skillData.OpenLevel);
            }
        }
        // A shortfall is wrapped in the ff3600 color code. For example, a cost of 50 against 30
        // points prints 50 in that color.
        labCose.text = string.Format(strCose, isMain?GameConfigData.STName:GameConfigData.LYName, isLevel ? UseLevel.ToString() : "[ff3600]" + UseLevel + "[-]");
        labCoseMoney.text = string.Format(strCoseMoney, isMoney ? Usemoney.ToString() : "[ff3600]" + Usemoney + "[-]");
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

}
