/*
 * Builds one row of the user's own assist list, showing a guild member's icon, job, name, level
 * and power. MyselfState chooses between the assist button and the assisted marker. Unlike the
 * fan-assist row, the button's click handler is attached in both states, and only its visibility
 * changes.
 */
using UnityEngine;

public class MyselfAssistItemUI : UIListItemMove
{
    public UICardICO cardIcon;

    public UILabel cardName;

    public UILabel cardLv;

    public UILabel cardPower;

    public UIJobICO jobico;

    public UISprite bg;

    public UISprite stateShow;

    public GameObject assistBtn;

    public GameObject hadAssist;

    private GuildMember _card;

    /// <summary>
    /// Hides the row after base cleanup, so the list owner can reuse it.
    /// </summary>
    public override void DelThis()
    {
        base.DelThis();
        base.gameObject.SetActive(false);
    }

    public void SetInfo(GuildMember card, OnBack onBack)
    {
        this._card = card;
        if (this._card.MyselfState)
        {
            this.assistBtn.SetActive(false);
            this.hadAssist.SetActive(true);
        }
        else
        {
            this.hadAssist.SetActive(false);
            this.assistBtn.SetActive(true);
        }
        // The handler is set in both states, so a reused row never keeps a callback from an
        // earlier member.
        UIEventListener.Get(this.assistBtn).onClick = delegate(GameObject obj)
        {
            if (onBack != null)
            {
                onBack();
            }
        };
        this.Refresh();
    }

    private void Refresh()
    {
        // Nothing is drawn until a member has been set.
        if (this._card == null)
        {
            return;
        }
        this.jobico.Load(this._card.maincard);
        this.cardIcon.Load(this._card);
        this.cardName.text = this._card.PlayerName;
        this.cardLv.text = "[FFCC00]等级  [-][EEEEEE]" + this._card.lv + "[-]";
        this.cardPower.text = "[FFCC00]战力  [-][EEEEEE]" + this._card.teampower + "[-]";
    }

    /// <summary>
    /// A grey background marks the row as locked, and white restores it.
    /// </summary>
    public void SetLockShow(bool s)
    {
        this.bg.color = (s ? Color.grey : Color.white);
    }
}
