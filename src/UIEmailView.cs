/*
 * Detail view of one email. TryOpen fetches the details from the server when they are not loaded
 * yet. Load then rebuilds the attachment icons, the body (a stack of conversation entries or plain
 * text) and the buttons for system or player mail. Attachments are claimed through GetEmailAtt,
 * from the get button or by tapping an attachment. The spawned attachment and chat objects belong
 * to this view, and DestroyItem removes them on each Load and on disable.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIEmailView : UIBase
{
    public UILabel nameTitle;
    public UILabel userName;
    public UILabel sysTitle;
    public UILabel emailDes;
    public UIScrollView chatPanle;
    public EmailChatUI chatObj;
    public GameObject btnFriend;
    public GameObject btnReport;
    public GameObject btnGet;
    public GameObject btnGeted;
    /// <summary>
    /// btnReport's y position: the first value for system mail, the second for player mail.
    /// </summary>
    public int btnBackSysY = -80;
    public int btnBackY;
    public UIEmailAttach uiAttach;
    public UIGrid listShowGrid;
    private List<UIEmailAttach> _cardshowlist = new List<UIEmailAttach>();
    public UISendEmail uiSendEmail;
    public UIScrollView uiSView;
    private List<EmailChatUI> _emailChatList = new List<EmailChatUI>();
    /// <summary>
    /// Set by Load. It is true while conversation entries are shown, is passed to the send-email
    /// UI, and decides what happens after claiming attachments.
    /// </summary>
    private bool isChat;

    public void TryOpen(EmailData email, opencallback callback)
    {
        if (email.isLoad == false)
        {
            UIAlter.Open();
            UserEmail.LoadEmailDetail(MonoMainScene.mono, email, delegate(bool isFinish)
            {
                // On failure only the fail alert is shown, and the callback is never called.
                if (!isFinish)
                {
                    UIAlter.OpenFail();
                }
                else
                {
                    UIAlter.Close();
                    this.Load(email, callback);
                }
            });
        }
        else
        {
            this.Load(email, callback);
        }
    }

    protected override void OnDisable()
    {
        this.DestroyItem();
        base.OnDisable();
    }

    private void Load(EmailData email, opencallback callback)
    {
        this.DestroyItem();
        // The same buttons are reused for every email, so old handlers are cleared. System mail
        // leaves them null.
        UIEventListener.Get(this.btnFriend).onClick = null;
        UIEventListener.Get(this.btnReport).onClick = null;
        // The get button appears only when there are unclaimed attachments. Otherwise btnGeted
        // hides this view and shows the email UI again.
        if (!email.HasReceive && (email.attachmentList.Count > 0))
        {
            this.btnGet.SetActive(true);
            this.btnGeted.SetActive(false);
            UIEventListener.Get(this.btnGet).onClick = delegate(GameObject go)
            {
                this.GetEmailAtt(email);
            };
        }
        else
        {
            this.btnGet.SetActive(false);
            this.btnGeted.SetActive(true);
            UIEventListener.Get(this.btnGeted).onClick = delegate(GameObject go)
            {
                this.SetShow(false);
                GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
                nowScene.SetEmailUIShow(true);
            };
        }
        if (email.emailType == 1)
        {
            this.SetBtnBack(true);
            this.sysTitle.gameObject.SetActive(true);
            this.nameTitle.gameObject.SetActive(false);
            this.userName.text = string.Empty;
            this.btnReport.gameObject.SetActive(false);
            this.btnFriend.gameObject.SetActive(false);
        }
        else
        {
            this.SetBtnBack(false);
            this.sysTitle.gameObject.SetActive(false);
            this.nameTitle.gameObject.SetActive(true);
            this.userName.text = email.fromName;
            this.btnReport.gameObject.SetActive(true);
            this.btnFriend.gameObject.SetActive(true);
            UIEventListener.Get(this.btnReport).onClick = delegate(GameObject go)
            {
                this.uiSendEmail.Open(email.fromID, email.fromName, SendType.All, this.isChat, email.ID);
            };
            UIEventListener.Get(this.btnFriend).onClick = delegate(GameObject go)
            {
                UIAlter.Open(UIAlter.AlterType.Loading);
                NetManager.AddFriend(MonoMainScene.mono, string.Empty, string.Empty, email.fromID, delegate(NetReceive receive)
                {
                    if (!receive.isComplate)
                    {
                        UIAlter.Open(UIAlter.AlterType.LoadFail);
                    }
                    else
                    {
                        UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "添加好友成功", UIAlter.AlterICO.Arrow);
                    }
                });
            };
        }
        this.LoadAttachment(email);
        // Hides the template. LoadAttachment activates each clone itself.
        this.uiAttach.gameObject.SetActive(false);
        // The conversation layout is used only for non-system mail with a non-empty chat list.
        if ((email.emailType != 1) && ((email.emailChatItemList != null) && (email.emailChatItemList.Count != 0)))
        {
            this.chatPanle.gameObject.SetActive(true);
            this.chatPanle.verticalScrollBar.gameObject.SetActive(true);
            this.chatPanle.SetResetPosition();
            this.chatObj.SetShow(true);
            this.emailDes.gameObject.SetActive(false);
            this.isChat = true;
            for (int i = 0; i < email.emailChatItemList.Count; i++)
            {
                EmailChatUI item = PrefabHelper.InstantiatePrefab(this.chatObj.gameObject, this.chatPanle.gameObject).GetComponent<EmailChatUI>();
                item.SetShow(true);
                item.SetInfo(email.emailChatItemList[i]);
                this._emailChatList.Add(item);
                if (i != 0)
                {
                    // Each entry sits above the previous one by half of both label heights plus
                    // 10. Heights 40 and 60 give a step of 60.
                    item.transform.localPosition = this._emailChatList[i - 1].transform.localPosition + new Vector3(0f, (float) ((item.chatInfo.height + this._emailChatList[i - 1].chatInfo.height) / 2 + 10), 0f);
                }
                // The collider is 550 wide and as tall as the label.
                item.GetComponent<BoxCollider>().size = new Vector3(550f, (float) item.chatInfo.height);
            }
            // The chat template was shown only so the clones start visible; it is hidden again
            // here.
            this.chatObj.SetShow(false);
        }
        else
        {
            this.emailDes.gameObject.SetActive(true);
            this.chatPanle.verticalScrollBar.gameObject.SetActive(false);
            this.chatPanle.gameObject.SetActive(false);
            this.isChat = false;
            this.emailDes.text = email.contant;
        }
        if (callback != null)
        {
            base.OnTryOpen(null, callback);
        }
    }

    private void SetBtnBack(bool isSys)
    {
        // Only btnReport's y position changes; x and z are kept.
        Vector3 localPosition = this.btnReport.transform.localPosition;
        if (isSys)
        {
            localPosition.y = this.btnBackSysY;
        }
        else
        {
            localPosition.y = this.btnBackY;
        }
        this.btnReport.transform.localPosition = localPosition;
    }

    private void LoadAttachment(EmailData email)
    {
        email.attachmentList.ForEach(delegate(BagItem card)
        {
            UIEmailAttach cog = PrefabHelper.InstantiatePrefab(this.uiAttach.gameObject, this.listShowGrid.gameObject).GetComponent<UIEmailAttach>();
            cog.SetInfo(card, email.HasReceive);
            cog.gameObject.SetActive(true);
            UIEventListener.Get(cog.gameObject).onClick = delegate(GameObject go)
            {
                // HasReceive is read when the attachment is tapped, so attachments already claimed
                // ignore taps.
                if (!email.HasReceive)
                {
                    this.GetEmailAtt(email);
                }
            };
            this._cardshowlist.Add(cog);
        });
        // The grid is repositioned and the scroll view reset after all attachments are added.
        this.listShowGrid.repositionNow = true;
        this.uiSView.SetResetPosition();
    }

    public void DestroyItem()
    {
        foreach (UIEmailAttach item in this._cardshowlist)
        {
            item.DelThis();
        }
        foreach (EmailChatUI iui in this._emailChatList)
        {
            iui.DelThis();
        }
        this._emailChatList.Clear();
        this._cardshowlist.Clear();
    }

    private void GetEmailAtt(EmailData email)
    {
        GuideMgr.GetInstance().SendGuideMsg("点击领取附件");
        UIAlter.Open(UIAlter.AlterType.Loading);
        NetManager.GiveEmailAtt(MonoMainScene.mono, email.ID, delegate(NetReceive receive)
        {
            if (!receive.isComplate)
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
            else
            {
                // On success the attachments are cleared from the data. Plain mail then closes
                // this view and shows the email UI. Chat mail stays open and only swaps the get
                // button for the claimed one.
                email.ClearAttachment();
                if (!this.isChat)
                {
                    this.SetShow(false);
                    GameMainScene nowScene = MonoMainScene.GetNowScene<GameMainScene>();
                    nowScene.SetEmailUIShow(true);
                }
                else
                {
                    this.btnGet.SetActive(false);
                    this.btnGeted.SetActive(true);
                }
                UIAlter.Open(UIAlter.nowAlter.DefaultTitle, "领取附件成功", UIAlter.AlterICO.Arrow);
            }
        }
       );
    }

    public override void SetShow(bool bshow)
    {
        // Visibility goes through MonoMainScene.AddSetActive instead of SetActive.
        MonoMainScene.AddSetActive(base.gameObject, bshow);
    }
}
