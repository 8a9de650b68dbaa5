/*
 * Fills labels with the current user's ID, currencies, flowers, battle ranking, experience and
 * experience needed to level, each behind a fixed caption. The values are read only when the
 * component is enabled, so they do not change while it stays visible.
 */
using UnityEngine;

public class UserExInfoCog : MonoBehaviour
{
    public UILabel userID;

    public UILabel userMoney;

    public UILabel userGold;

    public UILabel userVGold;

    public UILabel userFlower;

    public UILabel userBattleRank;

    public UILabel userExp;

    public UILabel userLevelUpExp;

    private void OnEnable()
    {
        userID.text = "ID    " + user.playerid;
        userMoney.text = "银两    " + user.money;
        userGold.text = "元宝    " + user.gold;
        userVGold.text = "绑定元宝    " + user.vgold;
        userFlower.text = "拥有鲜花    " + user.flowernum;
        userBattleRank.text = "仙斗排名    " + user.bettleranking;
        userExp.text = "当前经验    " + user.exp;
        userLevelUpExp.text = "升级所需经验    " + user.nextexp;
    }

    private User user
    {
        get
        {
            return Global.GetInstance().user;
        }
    }
}
