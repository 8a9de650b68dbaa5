/*
 * Fills one shop row from a ShopItem: the icon, and the price, shown in red when the user's
 * prestige is below it. Equipment also shows two effect strings, a name and a required level,
 * which is red when above the user's level. Other item types show a colored name and intro and
 * hide the level background. Clicking the row invokes the supplied callback.
 */
using UnityEngine;

public class UIArenaEquipItem : UIListItemMove {
    public UILabel labPrestige;
    public UICardICO cardIcon;

    public UILabel cardName;
    public UILabel cardLv;
    public UISprite cardLvBG;
    public UILabel cardProperty1;
    public UILabel cardProperty2;

    OnBack _onClick;

    public void SetInfo(ShopItem card, OnBack onClick)
    {
        User user = Global.GetInstance().user;
        ICard icard = card.GetICard();
        cardIcon.Load(icard);
        if (user.prestige < card.Price)
        {
            labPrestige.color = Color.red;
        }
        else
        {
            
            labPrestige.color = Color.white;
        }
        labPrestige.text = card.Price.ToString();
        if (card.ItemType == RewardType.Equip)
        {
            EquipCard equipCard = icard as EquipCard;
            cardProperty1.text = equipCard.firstEffectString;
            cardProperty2.text = equipCard.secondEffectString;
            cardName.text = equipCard.ToNameString();
            cardLv.text = equipCard.EquipLv.ToString();
            if (user.lv < equipCard.EquipLv)
            {
                cardLv.color = Color.red;
            }
            else
            {
                cardLv.color = Color.white;
            }
            cardLvBG.gameObject.SetActive(true);
        }
        else
        {
            cardName.text = CardStyle.ToColorName(card.GetBorderType(), card.Name);
            cardProperty1.text = card.Intro;
            cardProperty2.text = string.Empty;
            cardLv.text = string.Empty;
            cardLvBG.gameObject.SetActive(false);
        }
        // Assigning onClick replaces the handler from an earlier SetInfo, so a reused row calls
        // only its current item's callback.
        UIEventListener.Get(gameObject).onClick = delegate (GameObject go) {
            if (onClick != null)
            {
                onClick();
            }
       };
    }


    public void DelActive() {
        // Hides the row after DelThis; UIArenaEquipList.DestroyItem calls this on every row before
        // refilling, and hidden rows are reused.
        DelThis();
        this.gameObject.SetActive(false);
    }
}
