/*
 * Drives one head slot of a team card panel, which shows a card icon, an empty add sign or locked
 * text according to HeadState. SetInfo picks the state, and each assignment to showState redraws
 * at once. A click on a filled slot selects its card on mainUI, a click on an empty slot calls
 * OnChangeCard(null), and a locked slot ignores clicks. CheckSelect toggles the highlight.
 */
using UnityEngine;

public class TeamCardHeadCog : MonoBehaviour
{
    public enum HeadState
    {
        Normal,
        Null,
        Lock,
    }

    public TeamCardInfoUI mainUI;

    public UICardICO cardIcon;
    public UISprite addImg;
    public UISprite openText;

    public UISprite selectImg;

    HeadState _showState;

    RoleCard _card;

    public HeadState showState
    {
        get
        {
            return _showState;
        }
        set
        {
            // The setter always redraws, even when the state does not change.
            _showState = value;
            Refresh();
        }
    }

    public void SetInfo(RoleCard card, bool islock)
    {
        _card = card;
        // Lock takes priority over the card; otherwise a null card gives Null.
        if (islock)
        {
            showState = HeadState.Lock;
        }
        else
        {        
            showState = _card == null ? HeadState.Null : HeadState.Normal;
        }
       
    }

    void Refresh()
    {
        switch (_showState)
        {
            case HeadState.Normal:
                cardIcon.SetShow(true);
                cardIcon.Load(_card);
                addImg.gameObject.SetActive(false);
                // openText is optional and is checked for null in each state.
                if (openText != null)
                {
                    openText.gameObject.SetActive(false);
                }
                break;
            case HeadState.Null:
                cardIcon.SetShow(false);
                addImg.gameObject.SetActive(true);
                if (openText != null)
                {
                    openText.gameObject.SetActive(false);
                }
                break;
            case HeadState.Lock:
                cardIcon.SetShow(false);
                addImg.gameObject.SetActive(false);
                if (openText != null)
                {
                    openText.gameObject.SetActive(true);
                }
                break;
        }
    }

    private void OnClick()
    {
        switch (_showState)
        {
            case HeadState.Normal:
                mainUI.card = _card;
                break;
            case HeadState.Null:
                mainUI.OnChangeCard(null);
                break;
            case HeadState.Lock:
                break;
        }
    }

    public void CheckSelect(RoleCard card)
    {
        // Compares by reference; when card is null, slots with no card are highlighted too.
        selectImg.gameObject.SetActive(card == _card);
    }
}
