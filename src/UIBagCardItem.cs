/*
 * One pooled row in the card list, showing a RoleCardSelect's icon, job, name, level, power and
 * checkbox. SetInfo chooses the row state. Rented cards show the rent marker and fielded cards
 * show the team marker, and both hide the checkbox. Any other card gets a click handler that
 * toggles the wrapper's selected flag, which UIBagCard.selectList later reads. DelActive hides the
 * row for reuse, while DelThis destroys it.
 */
using UnityEngine;

public class UIBagCardItem : UIListItemMove
{
    public UICardICO cardIcon;
    public UILabel cardName;
    public UILabel cardLv;
    public UILabel cardPower;
    public UISelectItem checkBox;
    public UIJobICO jobico;
    public GameObject sltCK;
    public GameObject unSltCK;
    public GameObject beTeam;
    public GameObject beRent;
    private RoleCardSelect _card;
    public bool isKickMainCard = true;

    public RoleCardSelect card
    {
        get
        {
            return _card;
        }
    }

    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    public void DelActive()
    {
        base.DelThis();
        gameObject.SetActive(false);
    }

    public void SetInfo(RoleCardSelect card)
    {
        _card = card;
        Refresh();
        beRent.SetActive(false);
        beTeam.SetActive(false);
        // The old handler is cleared first because the row is reused and may still hold the
        // previous card's handler.
        UIEventListener.Get(checkBox.gameObject).onClick = null;
        // Renting is checked before isfight, so a card that is both rented and fielded shows only
        // the rent marker.
        if (_card.card.Renting)
        {
            beRent.SetActive(true);
            hideCK(true);
        }
        else if (_card.card.isfight)
        {
            beTeam.SetActive(true);
            hideCK(true);
        }
        else
        {
            hideCK(false);
            UIEventListener.Get(checkBox.gameObject).onClick = go =>
            {
                // A card that passed the isfight check can still be isRealFight. Clicking it then
                // shows a message and leaves the selection unchanged. A Location2 above 0 picks
                // the first dungeon message, and any other value picks the second.
                if (_card.card.isRealFight)
                {
                    if (_card.card.Location2 > 0)
                    {
                        UIAlter.ShowInfo(_card.card.Name + "在剑冢副本中上阵,下阵后才可出售");
                    }
                    else
                    {
                        UIAlter.ShowInfo(_card.card.Name + "在九幽深渊副本中上阵,下阵后才可出售");
                    }
                    return;
                }
                _card.selected = !_card.selected;
                checkBox.SetSelected(_card.selected);
            };
            // The checkbox is restored from the wrapper, so a selection survives paging and
            // re-sorting.
            checkBox.SetSelected(_card.selected);
        }
    }

    private void hideCK(bool hide)
    {
        if (hide)
        {
            sltCK.SetActive(false);
            unSltCK.SetActive(false);
            // Hidden checkboxes are also shown as unselected. The wrapper's selected flag is not
            // touched here.
            checkBox.SetSelected(false);
        }
        else
        {
            sltCK.SetActive(true);
            unSltCK.SetActive(true);
        }
    }

    private void Refresh()
    {
        // Does nothing until SetInfo has supplied a card.
        if (_card == null)
        {
            return;
        }
        jobico.Load(_card.card);
        cardIcon.Load((ICard)_card.card);
        cardName.text = _card.card.ToColorName();
        cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + _card.card.Level + "[-]";
        cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + _card.card.Force + "[-]";
    }
}
