/*
 * Shows a team's head icons, the main card and team power, for the player's own team or for
 * another player's. OnTryOpen marks the team as the player's own when objs[0] is null and as
 * another's when it holds a card list; OnEnable and the UI events then redraw from the player's
 * data or from that list. Clicking the main head sends the main card to TeamCardInfoUI.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserTeamUI : UIBase {
	private const int MAX_TEAM_NUM = 4;

	public UICardICO mainHead;
	public GameObject headobj;
	public List<TeamCardHeadCog> teamHeadList;
	public UILabel teamPower;

	private List<RoleCard> _teamlist;
	private RoleCard _mainCard;

	/// <summary>
	/// Chooses which redraw OnEnable uses and whether the Refresh and SetTeam events apply.
	/// </summary>
	private bool _isMeTeam = true;
	/// <summary>
	/// The team number from RoleCardHelper.GetNowFlag; Refresh reads that team's fight cards.
	/// </summary>
	private int _flag = 1;

	void Start() {
		UIEventListener.Get (headobj).onClick = OnClickMainHead;
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		if(_isMeTeam) {
			Refresh();
		} else {
			RefreshOther();
		}
	}
	
	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		_flag = RoleCardHelper.GetNowFlag ();
		if (objs [0] == null) {
			_isMeTeam = true;
		} else {
			_isMeTeam = false;
		}
		_teamlist = objs [0] as List<RoleCard>;
		base.OnTryOpen (objs, callback);
	}
	
	public override void SetShow (bool bshow)
	{
		MonoMainScene.AddSetActive (gameObject, bshow);
	}
	
	public override void RecvUIEvent (string evename, object data)
	{
		switch (evename) {
		case "Refresh":
			if(_isMeTeam) {
				Refresh();
			}
			break;
		case "SetTeam":
			if(_isMeTeam) {
				// Events for the player's own team are ignored while another player's team is
				// shown.
				RefreshTeam(data as List<RoleCard>);
			}
			break;
		case "SetOtherTeam":
			_teamlist = data as List<RoleCard>;
			RefreshOther();
			break;
		}
	}
	
	private UserRoleCard _usercard {
		get {
			return Global.GetInstance().rolecards;
		}
	}
	
	private void OnClickMainHead(GameObject obj) {
		// No main card means the click does nothing.
		if (_mainCard == null) {
			return;
		}
		UIBaseMgr.GetInstance ().SendUIEvent ("TeamCardInfoUI", "SetCard", _mainCard);
	}
	
	private void RefreshTeam(List<RoleCard> list) {
		_teamlist = list;
		int num = 0;
		// i walks the head slots and num the list, skipping the main card. For example a list of
		// A, main, B fills the slots A, B, empty, empty; a main card at the end leaves its slot
		// empty.
		for (int i = 0; i < teamHeadList.Count; i++, num++) {
			if (num < _teamlist.Count) {
				if(_teamlist[num].isMainCard) {
					num++;
					if(num >= _teamlist.Count)
					{
						// The lock flag is the inverse of GetTeamPosOpen for the head slot, not
						// the list index.
						teamHeadList [i].SetInfo(null, !Global.GetInstance ().user.GetTeamPosOpen (i));
						continue;
					}
				}
				teamHeadList[i].SetInfo(_teamlist[num], !Global.GetInstance ().user.GetTeamPosOpen (i));
			} else {
				teamHeadList [i].SetInfo(null, !Global.GetInstance ().user.GetTeamPosOpen (i));
			}
		}
		teamPower.text = Global.GetInstance ().user.teampower.ToString ();
	}

	private void Refresh() {
		// Slots past the end of the list are cleared, and each slot is locked when its team
		// position is not open.
		_teamlist = _usercard.GetFightCardList (false, _flag);
		for (int i = 0; i < teamHeadList.Count; i++) {
			if(i < _teamlist.Count) {
				teamHeadList[i].SetInfo(_teamlist[i], !Global.GetInstance ().user.GetTeamPosOpen (i));
			} else {
				teamHeadList[i].SetInfo(null, !Global.GetInstance ().user.GetTeamPosOpen (i));
			}
		}
		teamPower.text = Global.GetInstance ().user.teampower.ToString ();
		_mainCard = Global.GetInstance().user.maincard;
		mainHead.Load(Global.GetInstance().user as IPlayer);
	}
	
	private void RefreshOther () {
		for (int i=0; i<teamHeadList.Count; i++) {
			// In another player's list, entry 0 is the main card, so the heads show entries from 1
			// onward and nothing is locked.
			if(i+1 < _teamlist.Count) {
				teamHeadList[i].SetInfo(_teamlist[i+1], false);
			} else {
				teamHeadList[i].SetInfo(null, false);
			}
		}
		// No power value is shown for another player's team.
		teamPower.text = "0";
		_mainCard = _teamlist[0];
		mainHead.Load (_mainCard as ICard);
	}
}
