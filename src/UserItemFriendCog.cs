/*
 * A row in the friend list that shows name, intimacy, level, portrait, job icon and the
 * AddProperty text. Clicking it asks FriendListUI to open the info dialog for its friend.
 */
using UnityEngine;

public class UserItemFriendCog : UIListItemMove {

	public UILabel friendname;
    public UILabel friendnum;
	public UILabel friendlv;
	public UILabel friendsite;
	public FriendListUI mainui;
	public UICardICO friendIco;
	public UIJobICO jobico;
    public UILabel addEffect;

	private FriendSample _friend;
	void Start () {
	
	}



	
	void OnClick()
	{
		// Passes the friend stored by SetInfo, which is null if SetInfo has not been called.
		mainui.OpenFriendInfo(_friend);
	}

	/// <summary>
	/// Deletes the 删除自身
	/// </summary>
	public override void DelThis ()
	{
		base.DelThis ();
		// After the base cleanup the GameObject is destroyed, which is how FriendListUI clears a
		// page.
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
		// Null data leaves every label unchanged.
		if(_friend == null)
			return;
        friendname.text = _friend.ToColorName();
        friendnum.text = _friend.intimacy.ToString();
		friendlv.text = _friend.lv.ToString();

		friendIco.Load((IPlayer)_friend);
        addEffect.text = _friend.AddProperty;
        jobico.Load(_friend.maincard);
	}
}
