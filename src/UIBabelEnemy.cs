/*
 * Shows one tower enemy as an icon with an HP bar scaled by its HP rate, or as a grey icon with no
 * bar when the rate is 0.
 */
using UnityEngine;

public class UIBabelEnemy : UIBase
{
    public UICardICO uiCardICO;
    public UISprite uiBlood;
    public GameObject goBlood;
    public int maxBloodWidth;
    public void Load(BabelEnemyItem enemyData)
    {
        uiCardICO.Load(enemyData.Card);
        if (enemyData.HpRate == 0)
        {
            goBlood.SetActive(false);
            uiCardICO.SetGray(true);
        }
        else
        {
            // Gray is cleared here because the same view can be reloaded with a different enemy.
            uiCardICO.SetGray(false);
            goBlood.SetActive(true);
            uiBlood.width = (int)(maxBloodWidth * enemyData.HpRate);
        }
    }
}
