/*
 * Holds the shared detail pop-ups (equipment, card, big photo, LingYu, flower, extra item,
 * guild-war team) and opens or hides them through one helper. Each setter passes its panel and
 * argument to SetUIShow.
 */
using UnityEngine;

public class UITips : MonoBehaviour
{
    public static bool isBattel = false;

    public EquipInfoUI equipInfoUI;

    public CardInfoUI cardInfoUI;

    public BigPhotoUI bigPhotoUI;

    public LingYuInfoUI lingYuInfoUI;

    public FlowerInfoUI flowerInfoUI;

    public ExItemInfoUI exItemInfoUI;

    public UIGuildWarTeam guildWarTeamUI;

    public void SetLingYuInfoShow(bool bshow)
    {
        // These panels take no argument, so a boxed false is passed as the open data.
        this.SetUIShow(bshow, this.lingYuInfoUI, false);
    }

    public void SetFlowerInfoShow(bool bshow)
    {
        this.SetUIShow(bshow, this.flowerInfoUI, false);
    }

    public void SetEquipInfoShow(bool bshow, object equip)
    {
        this.SetUIShow(bshow, this.equipInfoUI, equip);
    }

    public void SetCardInfoShow(bool bshow, object card = null)
    {
        this.SetUIShow(bshow, this.cardInfoUI, card);
    }

    public void SetBigPhotoShow(bool bshow, object playerid)
    {
        this.SetUIShow(bshow, this.bigPhotoUI, playerid);
    }

    public void SetExItemInfoUI(bool bshow, object item)
    {
        this.SetUIShow(bshow, this.exItemInfoUI, item);
    }

    public void SetGuildWarTeamShow(bool bshow, object item)
    {
        this.SetUIShow(bshow, this.guildWarTeamUI, item);
    }

    /// <summary>
    /// Hiding calls SetShow(false) at once. Showing goes through TryOpen with obj, and the panel is
    /// made visible only in the open callback.
    /// </summary>
    public void SetUIShow(bool bshow, UIBase uiBase, object obj)
    {
        if (!bshow)
        {
            uiBase.SetShow(false);
        }
        else
        {
            uiBase.TryOpen(obj, delegate(UIBase ui)
            {
                ui.SetShow(true);
            });
        }
    }
}
