/*
 * Shows one fetter (card set) entry, with up to four member card icons, their names, and the
 * fetter's title and description. Each icon is greyed unless the user owns a card in that group,
 * and clicking an icon passes its card to the caller. The title shows an owned/total count and
 * changes colour when the set is incomplete.
 */
using UnityEngine;

public class UIFetterItem : UIBase
{
    public UICardICO[] cardIcons;

    public UILabel[] cardIconsName;

    public UILabel fetterName;

    public UILabel fetterInfo;

    private FetterItem fetterItem;

    public void FetterInfoItemShow(RoleCard card, FetterItem item, OnBackData onClick)
    {
        this.fetterItem = item;
        // The member count comes from FettersID, and FetterStaticID is indexed in step with it.
        int memberCount = item.FettersID.Length;
        // Hide all icons first, so icons left over from a larger fetter shown earlier do not
        // remain visible.
        this.CloseIcons();
        UserRoleCard rolecards = Global.GetInstance().rolecards;
        int ownedCount = 0;
        for (int i = 0; i < memberCount; i++)
        {
            // Members past the fourth have no icon slot, but their ownership still counts toward
            // the total.
            if (i >= 4)
            {
                if (rolecards.FindGroupID(item.FettersID[i]))
                {
                    ownedCount++;
                }
                continue;
            }
            UICardICO uICardICO = this.cardIcons[i];
            uICardICO.gameObject.SetActive(true);
            this.cardIconsName[i].gameObject.SetActive(true);
            RoleCard _card = new RoleCard(item.FetterStaticID[i]);
            if (_card == null)
            {
                break;
            }
            uICardICO.Load(_card);
            if (rolecards.FindGroupID(item.FettersID[i]))
            {
                ownedCount++;
                uICardICO.SetGray(false);
            }
            else
            {
                uICardICO.SetGray(true);
            }
            // The handler captures this iteration's _card, so each icon reports its own card.
            UIEventListener.Get(uICardICO.gameObject).onClick = delegate(GameObject go)
            {
                if (onClick != null)
                {
                    onClick(_card);
                }
            };
            this.cardIconsName[i].text = "[fff799]" + _card.Name + "[-]";
        }
        // The name stays green when the set is complete. Otherwise the count switches colour, as
        // in "(2 / 3)" for 2 of 3 members owned.
        this.fetterName.text = string.Concat(new object[]
        {
            "[00ff00]",
            this.fetterItem.FetterName,
            (ownedCount == memberCount) ? string.Empty : "[-][ff3600]",
            "（",
            ownedCount,
            " / ",
            memberCount,
            "）",
            "[-]"
        });
        // An incomplete set's description is greyed. A complete one keeps the label's default
        // colour.
        this.fetterInfo.text = ((ownedCount == memberCount) ? string.Empty : "[a0a0a0]") + this.fetterItem.FetterInfo + "[-]";
    }

    private void CloseIcons()
    {
        // cardIconsName must be at least as long as cardIcons, since both are indexed by the same
        // i.
        int num = this.cardIcons.Length;
        for (int i = 0; i < num; i++)
        {
            this.cardIcons[i].gameObject.SetActive(false);
            this.cardIconsName[i].gameObject.SetActive(false);
        }
    }
}
