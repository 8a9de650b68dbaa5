/*
 * Fills one card collection slot. A null card hides the slot; otherwise the card is shown with a
 * fixed frame sprite, plus a mask unless the card is activated.
 */
using UnityEngine;

public class CardAtlasItemCog : MonoBehaviour 
{
    public UICardICO cardShow;
    public GameObject maskShow;

    public void SetInfo(RoleCardAtlas card)
    {
        if (card == null)
        {
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        cardShow.Load(card.card, "控件_卡牌碎片玻璃罩");
        maskShow.SetActive(!card.isActive);
    }
}
