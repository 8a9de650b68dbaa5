/*
 * One row of the email list. It shares its ItemSelect wrapper with UIEmailList, so selection made
 * here is visible to the list. Tapping the row calls onClick unless the entry is locked. For
 * unread mail the check box does the same; for read mail it toggles selection and calls onCheck.
 */
using System;
using UnityEngine;

public class UIEmailItem : UIListItemMove
{
    public UICardICO cardIcon;
    public UILabel nameTitle;
    public UILabel userName;
    public UILabel sysTitle;
    public UILabel priTitle;
    public UILabel labTime;
    public UISelectItem checkBox;
    public UISprite goLook;
    public UISprite ckBG;
    /// <summary>
    /// Wrapper owned by UIEmailList, which also holds the selected and locked flags.
    /// </summary>
    private ItemSelect<EmailData> _card;
    private bool _selected;
    private OnBack onClick;
    public string sysEmailTips = "系统邮件请放心查收";
    public string pivEmailTips = "收件人：";
    /// <summary>
    /// {0} is replaced by the coloured expiry time in Refresh.
    /// </summary>
    public string strLabTime = "过期时间：{0}";

    public void Back(GameObject go)
    {
        // Locked entries ignore taps.
        if (this._card.locked == false)
        {
            if (this.onClick != null)
            {
                this.onClick();
            }
        }
        return;
    }

    public override void DelThis()
    {
        base.DelThis();
        UnityEngine.Object.Destroy(base.gameObject);
        return;
    }

    private void Refresh()
    {
        if (this._card != null)
        {
            // emailType 1 is system mail, which gets a blue-bordered material icon from fromIcon.
            // Other mail passes the email itself to the icon loader as an IPlayer.
            if (this.card.emailType == 1)
            {
                this.cardIcon.Load(this.card.fromIcon, CardBorderType.Blue, RewardType.Material, true);
            }
            else
            {
                this.cardIcon.Load((IPlayer)this.card);
            }
            if (this.card.emailType == 1)
            {
                this.sysTitle.gameObject.SetActive(true);
                this.priTitle.gameObject.SetActive(false);
                this.nameTitle.text = this.sysEmailTips;
                this.userName.text = string.Empty;
            }
            else
            {
                this.sysTitle.gameObject.SetActive(false);
                this.priTitle.gameObject.SetActive(true);
                this.nameTitle.text = this.pivEmailTips;
                this.userName.text = this.card.fromName;
            }
            this.labTime.text = string.Format(this.strLabTime, DateTimeHelper.ToLimitTimeColor(this.card.outTime));
        }
        return;
    }

    public void SetInfo(ItemSelect<EmailData> card, OnBack onCheck, OnBack onClick)
    {
        // _card must be set before Refresh and before the card property is read.
        this._card = card;
        this._selected = card.selected;
        this.checkBox.SetSelected(card.selected);
        this.Refresh();
        this.onClick = onClick;
        this.goLook.gameObject.SetActive(false);
        this.ckBG.gameObject.SetActive(true);
        // Unread mail shows goLook instead of the check background. Its check box opens the mail
        // rather than selecting it.
        if (this.card.HasUnRead)
        {
            this.goLook.gameObject.SetActive(true);
            this.ckBG.gameObject.SetActive(false);
            UIEventListener.Get(this.checkBox.gameObject).onClick = new UIEventListener.VoidDelegate(this.Back);
        }
        else
        {
            UIEventListener.Get(this.checkBox.gameObject).onClick = delegate(GameObject go)
            {
                // Locked entries ignore taps.
                if (this._card.locked)
                {
                    return;
                }
                // Going through the property writes the new state back into the shared wrapper.
                this.selected = !this.selected;
                this.checkBox.SetSelected(this.selected);
                if (onCheck != null)
                {
                    onCheck();
                }
                return;
            };
        }
        UIEventListener.Get(base.gameObject).onClick = new UIEventListener.VoidDelegate(this.Back);
        return;
    }

    public EmailData card
    {
        get
        {
            return this._card.itemData;
        }
    }

    public bool selected
    {
        get
        {
            return this._selected;
        }
        set
        {
            this._selected = value;
            // Writing through keeps the wrapper in step, which UIEmailList.selectList reads.
            this._card.selected = this._selected;
        }
    }
}
