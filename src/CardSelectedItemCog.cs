/*
 * Shows one material slot: a card icon when given a card, and an empty slot for null.
 */
using UnityEngine;

public class CardSelectedItemCog : MonoBehaviour
{
    public UICardICO cardShow;
    private RoleCard _card;

    public void DelThis()
    {
        Destroy(gameObject);
    }

    public void SetInfo(RoleCard card)
    {
        _card = card;
        Refresh();
    }

    void Refresh()
    {
        if (_card == null)
        {
            cardShow.Init(false); return;
        }
        cardShow.Load(_card, true);
    }
}
