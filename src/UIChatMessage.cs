/*
 * A dialog with two modes: buying speakers with a quantity stepper and a live gold cost, or using
 * them. Each mode sets the visibility of its panel, then opens through the base UIMessage Load
 * with an empty message.
 */
using UnityEngine;

public class UIChatMessage : UIMessage
{
    public UIMinuPlus uiMinuPlus;
    public UILabel labSpkGold;
    public GameObject buyMode;
    public UIToggle isUse;
    public GameObject useMode;
    public string strSpkGold = "[00ffff]消耗元宝      [-]{0}";
    public void LoadBuy(int speakerGold,OnBack onBack, bool isShow, params object[] args)
    {
        buyMode.SetActive(true);
        useMode.SetActive(false);

        uiMinuPlus.Number = 1;//默认数量
        SetGoldTips(speakerGold);
        // The stepper callback recomputes the cost every time the quantity changes.
        uiMinuPlus.onBack = ()=>{
            SetGoldTips(speakerGold);
        };   
        Load(string.Empty, onBack,isShow);

    }

    private void SetGoldTips(int speakerGold)
    {
        // The cost is the unit price times the quantity, for example 20 × 3 = 60. When GetAllGold
        // is below it, the figure is coloured red before being placed into strSpkGold.
        int gold = speakerGold * uiMinuPlus.Number;
        string strGold = gold.ToString();
        if (Global.GetInstance().user.GetAllGold() < gold)
        {//不足
            strGold = "[ff3600]" + gold + "[-]";
        }
        labSpkGold.text = string.Format(strSpkGold, strGold);
    }

    public void LoadUse(OnBack onBack, bool isShow, params object[] args)
    {
        buyMode.SetActive(false);
        useMode.SetActive(true);
        Load(string.Empty,onBack, isShow);
    }
}
