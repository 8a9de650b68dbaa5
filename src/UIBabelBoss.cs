/*
 * Fills the boss panel of a tower floor with its name, job icon, card art and an HP bar, and greys
 * the art when the boss has no HP left.
 */
using UnityEngine;

public class UIBabelBoss : UIBase
{
    public UISpriteCard uiSpriteCard;
    public UIJobICO uiJobICO;
    public UILabel labName;
    public UISprite uiBlood;
    public int maxBloodWidth;
    public void Load(BabelEnemyItem enemyData, string Name, OnBack onBack)
    {
        labName.text = Name;
        uiJobICO.Load(enemyData.Card);
        uiSpriteCard.Load(MonoMainScene.mono, enemyData.Card, CardSize.Middle, onBack, true);
        // A rate of exactly 0 empties the bar and greys the card; any other rate sets the width to
        // maxBloodWidth times the rate, truncated.
        if (enemyData.HpRate == 0)
        {
            uiBlood.width = 0;
            ViewHelper.SetAshing(uiSpriteCard.SpriteCard);
        }
        else
        {
            uiBlood.width = (int)(maxBloodWidth * enemyData.HpRate);
        }
    }
}
