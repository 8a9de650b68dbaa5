/*
 * Fills a row of icon slots with the other members of one fetter, marking each as owned or not
 * from the user's role cards, and counts how many cards the row covers.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 羁绊卡牌显示
/// </summary>
public class FetterCardsInfoCog : UIBase
{
    public int userCardsCount;
    private RoleCard rCard;
    public List<UICardICO> cardIcons = new List<UICardICO>();
    public List<UILabel> cardIconsName = new List<UILabel>();

    public void SetCardShow(FetterItem item, RoleCard card)
    {
        // All slots are hidden first, so slots beyond the fetter's size stay empty.
        for (int i = 0; i < cardIcons.Count; i++)
        {
            cardIcons[i].FetterCardShow(false, false);
            cardIconsName[i].gameObject.SetActive(false);
        }
        // Starts at 1 for the given card itself; for example, a three-member fetter that includes
        // it ends at 3.
        userCardsCount = 1;
        int count = item.FettersID.Length;
        UserRoleCard rolecards = Global.GetInstance().rolecards;
        for (int i = 0; i < count; i++)
        {
            if (item.FetterStaticID[i] == card.StaticID)
            {
                // Slots follow fetter positions, so the given card's own slot stays hidden.
                continue;
            }
            // Owned members get the owned state; every shown slot loads its member's icon and name.
            if (rolecards.FindGroupID(item.FetterStaticID[i]))
            {
                rCard = new RoleCard(item.FetterStaticID[i]);
                cardIcons[i].Load(rCard);
                cardIconsName[i].text = rCard.Name;
                cardIcons[i].FetterCardShow(true, true);
            }
            else
            {
                rCard = new RoleCard(item.FetterStaticID[i]);
                cardIcons[i].Load(rCard);
                cardIconsName[i].text = rCard.Name;
                cardIcons[i].FetterCardShow(true, false);
            }
            cardIconsName[i].gameObject.SetActive(true);
            userCardsCount++;
        }
    }
}
