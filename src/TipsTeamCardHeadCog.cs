/*
 * Draws one team slot head in the pre-fight message: a card icon with an HP bar, an empty slot
 * with an add sign, or a locked slot. SetInfo chooses the state from the lock flag and whether a
 * card is given, and each assignment to showState redraws at once. A click on an empty hire slot
 * asks the owning message panel to open the hire screen, and any other click opens the team
 * screen.
 */
using UnityEngine;

public class TipsTeamCardHeadCog : MonoBehaviour
{
    /// <summary>
    /// Normal needs a non-null card, because Refresh reads its icon and HP rate.
    /// </summary>
    public enum HeadState
    {
        Normal,
        Null,
        Lock
    }

    public UIBabelMessage mainUI;
    public UICardICO cardIcon;
    public UISprite addImg;
    public UISprite openText;
    public UISprite uiBlood;
    public GameObject goBlood;
    public int maxBloodWidth;

    private HeadState _showState;
    public HeadState showState
    {
        get { return _showState; }
        set
        {
            // Redraws on every assignment, even when the value is unchanged.
            _showState = value;
            Refresh();
        }
    }

    private RoleCard _card;
    private bool _isHireCard;
    public void SetInfo(RoleCard card, bool islock, bool isHireCard)
    {
        _card = card;
        _isHireCard = isHireCard;
        // Lock takes priority over any card given, so a locked slot hides its card.
        if (islock)
        {
            showState = HeadState.Lock;
        }
        else
        {
            showState = _card == null ? HeadState.Null : HeadState.Normal;
        }
    }

    private void Refresh()
    {
        switch (_showState)
        {
            case HeadState.Normal:
                cardIcon.SetShow(true);
                cardIcon.Load(_card);
                addImg.gameObject.SetActive(false);
                // openText is optional and is null-checked in every state.
                if (openText != null)
                {
                    openText.gameObject.SetActive(false);
                }
                goBlood.SetActive(true);
                // Bar width scales with HP rate: maxBloodWidth 100 and a rate of 0.35 give 35. At
                // a rate of 0 the bar sprite is hidden while its container stays on.
                uiBlood.width = (int)(maxBloodWidth * _card.GetHpRate());
                uiBlood.gameObject.SetActive(_card.GetHpRate() != 0);
                break;
            case HeadState.Null:
                cardIcon.SetShow(false);
                addImg.gameObject.SetActive(true);
                if (openText != null)
                {
                    openText.gameObject.SetActive(false);
                }
                goBlood.SetActive(false);
                break;
            case HeadState.Lock:
                cardIcon.SetShow(false);
                addImg.gameObject.SetActive(false);
                if (openText != null)
                {
                    openText.gameObject.SetActive(true);
                }
                goBlood.SetActive(false);
                break;
        }
    }

    private void OnClick()
    {
        // Only an empty hire slot goes to the hire screen; a filled hire slot opens the team
        // screen.
        if (_card == null && _isHireCard)
        {
            mainUI.OpenHireUI(this.gameObject);
        }
        else
        {
            mainUI.OpenTeamUI(this.gameObject);
        }
    }
}
