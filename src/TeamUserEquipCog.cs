/*
 * One equipment slot on the card info panel: it holds the item in that slot, shows its icon or an
 * add marker when empty, and on click asks the panel to open equipment selection for its
 * equipType.
 */
using UnityEngine;

public class TeamUserEquipCog : MonoBehaviour
{
    public TeamCardInfoUI mainui;
    public UICardICO equipICO;
    public E_Equip_Type equipType;
    public GameObject addShow;

    private EquipCard _equipCard;

    public EquipCard equip
    {
        get { return _equipCard; }
    }

    public void SetInfo(EquipCard equip)
    {
        _equipCard = equip;
        Refresh();
    }

    void OnClick()
    {
        // mainui may be unassigned, in which case clicks do nothing.
        if (mainui != null)
        {
            mainui.OnSelectEquip(this);
        }
    }

    private void Refresh()
    {
        // addShow is optional; for an empty slot the icon object is hidden and no load happens.
        if (addShow != null)
        {
            addShow.SetActive(_equipCard == null);
        }
        if (_equipCard == null)
        {
            equipICO.gameObject.SetActive(false);
            return;
        }
        equipICO.gameObject.SetActive(true);
        equipICO.Load(_equipCard);
    }
}
