/*
 * Shows a friend's details with action buttons. FriendInfoClick components each carry a button
 * type and forward OnClick to the matching FriendInfoUI method. Setting the friend or userinfo
 * property marks the view dirty, and the next Update redraws it, so drawing happens on a later
 * frame rather than inside the setter. OnTryOpen fetches the UserSample from the cache manager
 * when it is missing and opens only once it arrives. OnDisable clears both references.
 * UISendEmail.hasSendGold decides which of two buttons starts a chat and which sends gold or mail.
 */
using UnityEngine;

public enum FriendInfoClickType
{
	SeeTeam,
	SendMsg,
	GiveFlower,
	GiveGold,
	DelFriend,
	AddFriend
}

public class FriendInfoClick : MonoBehaviour
{
	public FriendInfoUI mainui;
	public FriendInfoClickType btntype;

	/// <summary>
	/// Dispatches on the type set on this button; the AddFriend case calls an empty method.
	/// </summary>
	private void OnClick()
	{
		switch (btntype)
		{
		case FriendInfoClickType.SeeTeam:
			mainui.OpenSeeTeam();
			break;
		case FriendInfoClickType.SendMsg:
			mainui.OpenSendMsg();
			break;
		case FriendInfoClickType.GiveFlower:
			mainui.OpenGiveFlower();
			break;
		case FriendInfoClickType.GiveGold:
			mainui.OpenGiveGold();
			break;
		case FriendInfoClickType.DelFriend:
			mainui.OnDelFriend();
			break;
		case FriendInfoClickType.AddFriend:
			mainui.OnAddFriend();
			break;
		}
	}
}

public class FriendInfoUI : UIBase 
{
    private FriendSample _friend;
	private UserSample _userinfo;
	private bool _canrefresh = false;
	
	public UICard avatar;
	public UILabel viplv;
	public UILabel teampower;
	public UILabel battleranking;	
	public UILabel userid;
	public UILabel intimacy;
	public UILabel signature;
    public GameObject btnGivegold;
    public GameObject btnClose;
    public UISendEmail senddlg;
    public UIMessage uiMessage;
    public UILabel labSendPrivate;
    public UILabel labSendEmail;

	public FriendSample friend
    {
        get{ return _friend; }
        set
        {
            _friend = value;
            _canrefresh = true;
        }
    }
	
	public UserSample userinfo
	{
		get{ return _userinfo; }
		set
        {
            _userinfo = value;
            _canrefresh = true;
        }
	}
	
	/// <summary>
	/// The flag is cleared before Refresh, so several assignments in one frame cause a single
	/// redraw.
	/// </summary>
	private void Update()
	{
		if (_canrefresh)
		{
			_canrefresh =false;
			Refresh();	
		}
	}
	
	/// <summary>
	/// Clears both references, so the next OnTryOpen must fetch the user data again.
	/// </summary>
	protected override void OnDisable()
	{
		_userinfo = null;
        _friend = null;
        senddlg.gameObject.SetActive(false);
	}
	
	private void Refresh()
	{
		RefreshLabel();
		RefreshBtn();	
	}
	
	private void RefreshLabel()
	{
        // With no friend set, intimacy shows 0.
        if (_friend == null)
        {
            intimacy.text = "0";
        }
        else
        {
            intimacy.text = _friend.intimacy.ToString();
        }
        avatar.Load(this, _userinfo, CardSize.Big, delegate()
        {
        }, true);
		// The labels read _userinfo directly, so it must be set before a refresh runs.
		viplv.text = _userinfo.viplv.ToString();
		teampower.text = _userinfo.teampower.ToString();
		battleranking.text = _userinfo.bettleranking.ToString();
		userid.text = _userinfo.playerid.ToString();
		signature.text = _userinfo.GetSignature();
	}
	
	private void RefreshBtn()
	{
	}
	
	#region button click
	
	public void OpenSeeTeam()
	{	
		InfoUIHelper.LookTeam(_userinfo.playerid, false);
	}

    public void OpenSendMsg()
    {
        if (UISendEmail.hasSendGold())
        {
            SendPrivChat();
        }
        else
        {
            senddlg.Open(_userinfo.playerid, _userinfo.playername, SendType.All, false, 0);
        }
    }
	
	public void OpenGiveFlower()
	{
		senddlg.Open(_userinfo.playerid, _userinfo.playername, SendType.Floor, false, 0);
	}
	
	public void OpenGiveGold()
	{
        if (UISendEmail.hasSendGold())
        {
            senddlg.Open(_userinfo.playerid, _userinfo.playername, SendType.Gold, false, 0);
        }
        else
        {
            SendPrivChat();
        }
	}

    private void SendPrivChat()
    {
        // Sex value 1 becomes true in the Chat constructor; other values become false.
        Chat chat = new Chat(_userinfo.playerid, _userinfo.staticid, _userinfo.icon, _userinfo.playername,
            _userinfo.maincard.Sex == 1 ? true : false, _userinfo.lv, _userinfo.guildID, _userinfo.viplv);
        InfoUIHelper.SendPrivChat(chat);
    }

    public void OnDelFriend()
    {
        if (_friend == null)
        {
            return;
        }
        // Deletes only after the confirmation; the window hides only when the server reports
        // success.
        uiMessage.Load("[4d2d09]是否确定删除 [ff3600]" + _friend.friendname + "[-] ？[-]", delegate
        {
            uiMessage.Close();
            Global.GetInstance().userfriend.DelFriend(this, _friend.friendid, delegate(bool delok)
            {
                if (delok) SetShow(false);
            });
        });
    }

    public void OnAddFriend()
    {
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        // Labels follow the branches in OpenSendMsg and OpenGiveGold. With gold gifting, the gold
        // button gives gold and the message button starts a chat. Without it, the message button
        // opens the mail dialog and the gold button starts a chat.
        if (UISendEmail.hasSendGold())
        {
            labSendPrivate.text = "赠送元宝";
            labSendEmail.text = "发起聊天";
        }
        else
        {
            labSendEmail.text = "发送信息";
            labSendPrivate.text = "发起聊天";
        }
        // With no friend, a message is shown and the window is not opened.
        if (_friend == null)
        {
            UIAlter.ShowInfo("好友信息为空!");
            return;
        }
        if (userinfo == null)
        {
            // The property assignment marks the view dirty, so the labels are drawn on the next
            // Update. On failure, a message is shown and the window stays closed.
            UserSampleCacheMgr.GetInstance().GetUserSample(this, _friend.friendid, delegate(UserSample user)
            {
                if (user == null)
                {
                    UIAlter.ShowInfo("加载好友信息失败!");
                }
                else
                {
                    userinfo = user;
                    base.OnTryOpen(objs, callback);
                }
            });
        }
        else
        {
            base.OnTryOpen(objs, callback);
        }
        
    }

    #endregion
	
    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
