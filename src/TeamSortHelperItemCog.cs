/*
 * One row in the helper list, showing a friend or other player who can join the fight; clicking it
 * reports the row to the list screen. SetInfo stores the player and fills the labels, and DelThis
 * removes the row's object.
 */
using UnityEngine;

public class TeamSortHelperItemCog : UIListItemMove {
	public UICardICO cardIcon;
	public UILabel cardName;
	public UILabel cardLv;
	public UILabel intimacy;
	public GameObject inviteInfoShow;
	public UILabel inviteCount;
	public UILabel addEffect;
	public TeamSortSelectHelperUI mainui;
	public UIJobICO jobico;

	public HelperUser helperUser;

	void OnClick() {
		mainui.OnClickHelper (this);
	}

	public override void DelThis() {
		base.DelThis ();
		// The row's GameObject is destroyed as well, because each row is a clone made by the list
		// screen.
		Destroy (gameObject);
	}

	public void SetInfo(HelperUser user) {
		helperUser = user;
		Refresh ();
	}

	private void Refresh() {
		// A missing player, or a friend with no card to lend, hides the row instead of showing
		// blank labels.
		if (helperUser == null || 
		    (helperUser.isFriend && helperUser.card == null)) {
			gameObject.SetActive(false);
			return;
		}
		jobico.Load (helperUser.card);
		cardIcon.Load (helperUser as IPlayer);
		cardName.text = helperUser.ToColorName ();
		cardLv.text = helperUser.level.ToString ();
		intimacy.text = helperUser.intimacy.ToString ();
		addEffect.text = helperUser.AddProperty;
		// Only friends have a help limit count, so the invite block is shown for friends and
		// hidden for other players.
		if(helperUser.isFriend) {
			inviteInfoShow.SetActive(true);
			inviteCount.text = helperUser.friendInfo.HelpLimitCount.ToString();
		} else {
			inviteInfoShow.SetActive(false);
		}
	}
}
