/*
 * A row in the add-friend list that shows a requester's name, level, portrait and job icon. It
 * passes accept and reject clicks, with its FriendSample, to the owning FriendAddUI.
 */
using UnityEngine;

public class UserItemAddFriend : UIListItemMove {

	public UILabel friendname;
	public UILabel friendlv;
	public UILabel friendsite;
	public FriendAddUI mainui;
	public UICardICO friendIco;
	public UIJobICO jobico;

	public GameObject enterClick;
	public GameObject rejectClick;

	private FriendSample _friend;
	void Start ()
	{
        // The handlers are bound in Start, so a click before SetInfo passes a null friend.
        UIEventListener.Get(enterClick).onClick = OnEnterClick;
        UIEventListener.Get(rejectClick).onClick = OnRejectClick;
	}
	void OnEnterClick(GameObject obj)
    {
        mainui.OnEnterClick(_friend);
	}

    void OnRejectClick(GameObject obj)
    {
        mainui.OnRejectClick(_friend);
    }

	/// <summary>
	/// Deletes the 删除自身
	/// </summary>
	public override void DelThis ()
	{
		// After the base cleanup the GameObject is destroyed, so a deleted row cannot be reused.
		base.DelThis ();
		Destroy(gameObject);
		return;
	}

	public void SetInfo(FriendSample data)
	{
		_friend = data;
		Refresh();
	}
	
	void Refresh()
	{
		// Null data leaves the labels as they were.
		if(_friend == null)
			return;
		friendname.text = _friend.ToColorName();
		friendlv.text = _friend.lv.ToString();
		
		friendIco.Load((IPlayer)_friend);
        jobico.Load(_friend.maincard);
	}

}
