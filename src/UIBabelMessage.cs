/*
 * Pre-fight message for a tower floor. It stores the team, equip and hire callbacks, fills the
 * team heads from fightInfo, and passes the text and the attack callback to the base message. Head
 * clicks call OpenTeamUI or OpenHireUI, and the team button calls OpenEquipUI; each runs its
 * stored callback if one is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIBabelMessage : UIMessage
{
    public GameObject btnTeam;
    public List<TipsTeamCardHeadCog> teamHeadList;
    public TipsTeamCardHeadCog hireTeamHead;

    private OnBack onTeam;
    private OnBack onEquip;
    private OnBack onHire;
    public void Load(int level, OnBack onTeam, OnBack onEquip, OnBack onHire, OnBack onAttack, bool isShow)
    {
        this.onTeam = onTeam;
        this.onEquip = onEquip;
        this.onHire = onHire;
        // btnTeam is wired to the equip callback, not the team one.
        UIEventListener.Get(btnTeam).onClick = OpenEquipUI;

        RefreshHead();
        Load("20级以上的神将才能上阵通天塔", onAttack, isShow);
    }

    private void RefreshHead()
    {
        List<RoleCard> cards = BabelDataManager.fightInfo.fightsList;
        RoleCard heardCard = BabelDataManager.fightInfo.hireCard;
        int power = 0;
        // Slots past the end of the fight list get null. Each slot's lock comes from whether the
        // user has that team position open, so a closed position shows locked even when it holds a
        // card.
        for (int i = 0; i < teamHeadList.Count; i++)
        {
            if (i < cards.Count)
            {
                teamHeadList[i].SetInfo(cards[i], !Global.GetInstance().user.GetTeamPosOpen(i),false);
                power += cards[i].Force;
            }
            else
            {
                teamHeadList[i].SetInfo(null, !Global.GetInstance().user.GetTeamPosOpen(i),false);
            }
        }
        // The hire head is never locked; with no hired card it shows the add sign, and a click
        // opens the hire screen.
        if (heardCard != null)
        {
            hireTeamHead.SetInfo(heardCard, false,true);
        }
        else
        {
            hireTeamHead.SetInfo(null, false,true);
        }
    }

    public void OpenTeamUI(GameObject obj)
    {
        if (onTeam != null)
        {
            onTeam();
        }
    }

    public void OpenEquipUI(GameObject obj)
    {
        if (onEquip != null)
        {
            onEquip();
        }
    }

    public void OpenHireUI(GameObject obj)
    {
        if (onHire != null)
        {
            onHire();
        }
    }
}
