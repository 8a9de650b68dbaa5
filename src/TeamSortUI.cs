/*
 * Shows the fight formation: Refresh loads the chosen team's cards and formation into the slots,
 * drags swap cards between slots, and formation buttons change the formation id. OnTryOpen resets
 * the helper and the change flags before OnEnable calls Refresh. When the fight is started, these
 * flags decide whether the new order and formation, only the formation, or nothing is sent to the
 * server before StartFight hands over the helper and starts the attack.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeamSortUI : UIBase {
	public UIBG bg;
	public List<TeamSortCardCog> cardShowList;
	public List<UIDragDropItemEx> cardDragList;
	public List<MatrixSelectClick> matrixSelectList;
	public GameObject clickFight;

	public UILabel addInfo;
	public UILabel decInfo;
	public UILabel matrixName;
	public UILabel restraintName;
	public UIBackground uiBG;
	
	private HelperUser _helperUser;
	/// <summary>
	/// Set once the card order differs from the saved one; OnFight then sends the whole formation.
	/// </summary>
	protected bool _doSortTeam = false;
	/// <summary>
	/// Set once the formation id differs from the saved one; OnFight then sends the new id.
	/// </summary>
	protected bool _doChgMatrix = false;
	private GameObject _lastDragObj;
	protected int _matrixMethodId = -1;
	/// <summary>
	/// The team number from RoleCardHelper.GetNowFlag; Refresh reads the formation id for teams 1,
	/// 2 and 3.
	/// </summary>
	private int _flag = 1; 
	public int matrixMethodId {
		get {
			return _matrixMethodId;
		} set {
			// The guide message is sent even when the same id is set again; only a real change
			// marks the formation as changed and redraws it.
			GuideMgr.GetInstance().SendGuideMsg("阵法调整");
			if(_matrixMethodId == value) {
				return;
			}
			_matrixMethodId = value;
			_doChgMatrix = true;
			RefreshMatrix();
		}
	}
	
	protected override void Awake() {
		base.Awake ();
		foreach (UIDragDropItemEx drag in cardDragList) {
			drag.onDragDropContainer = OnDragDropContainer;
		}
		UIEventListener.Get (clickFight).onClick = OnFight;
		InitBG ();
	}
	
	private void InitBG() {
		bg.downLeft.SetActive (false);
		bg.downRight.SetActive (false);
	}
	
	protected virtual void OnFight(GameObject obj) {
		if (_doSortTeam) {
			// friendLocation is the helper's 1-based slot. The slot holding the helper's card gets
			// it and is left null in cards; with no helper, the last empty slot gets it because
			// the loop runs on. For example a helper card in the third slot gives friendLocation
			// 3.
			int friendLocation = Global.GetInstance().user.friendLocation;
			RoleCard[] cards = new RoleCard[RoleCardHelper.MAX_FIGHT_CARD];
			for(int i=0; i<cardShowList.Count; i++) {
				UICard card = cardShowList[i].card;
				if(_helperUser != null && _helperUser.card == card.NowCard) {
					friendLocation = i + 1;
				} else {
					cards[i] = card.NowCard;
					if(_helperUser == null && card.NowCard == null) {
						friendLocation = i + 1;
					}
				}
			}
			// -1 is sent as the formation id when only the order changed.
			RoleCardHelper.ChgCardsFormation(this, Global.GetInstance().rolecards, friendLocation, cards, _doChgMatrix?_matrixMethodId:-1, _flag, (bool chgok) => {
				if(chgok) {
					StartFight ();
				}
			});
		} else if(_doChgMatrix) {
			RoleCardHelper.UpdateMatrixMethodId(this, _matrixMethodId, _flag, (bool chgok) => {
				if(chgok) {
					StartFight ();
				}
			});
		} else {
			StartFight();
		}
	}
	
	public virtual void StartFight() {
		GuideMgr.GetInstance ().SendGuideMsg ("阵法界面开始战斗");
		// The chosen helper is stored globally before the attack begins.
		if (_helperUser != null) {
			Global.GetInstance().userHelpers.selectHelperUser = _helperUser;
		}
		InfoUIHelper.BeAttack ();
	}
	
	// 选择战斗时，重置卡牌层次，使卡牌显示正常
	protected void RefreshLayer() {
		for (int i=0; i<cardShowList.Count; i++) {
			UICard card = cardShowList [i].card;
			// All cards go back to the same base depth and panel layer after a drag or drop.
			card.nowSprite.depth = 500;
			card.SetPanelLayer (0);
		}
		_lastDragObj = null;
	}
	
	// 拖动时，调整卡牌层次，使牌显示在最上层
	protected void OnDragCard(GameObject obj, Vector2 delta) {
		// The depth change is made once per drag; later drag events for the same card return
		// early.
		if (_lastDragObj == obj)
						return;
		
		_lastDragObj = obj;
		UICard card = obj.GetComponent<UICard> ();
		card.nowSprite.depth = 1200;
		card.SetPanelLayer (700);
	}
	
	// 卡牌替换阵位
	private void OnDragDropContainer(GameObject self, GameObject targht, bool bCollide) {
		// The dragged card's parent holds the slot's TeamSortCardCog.
		TeamSortCardCog srcCog = self.transform.parent.gameObject.GetComponent<TeamSortCardCog> ();
		// 拖动到界外
		if (!bCollide || targht == null || self.transform.parent.gameObject == targht) {
			srcCog.MoveDefPos();
			RefreshLayer();
			return ;
		}
		
		// 获取目标阵位
		TeamSortCardCog targehtCog = targht.GetComponent<TeamSortCardCog> ();
		// The drop may land on another slot's card instead of the slot; then that card's parent
		// slot is used.
		if (targehtCog == null) {
			UICard targhtCard = targht.GetComponent<UICard>();
			if(targhtCard == null) {
				srcCog.MoveDefPos();
				RefreshLayer();
				return;
			}
			targehtCog = targhtCard.transform.parent.gameObject.GetComponent<TeamSortCardCog>();
			if(targehtCog == null) {
				Trace.Log ("targhtcard is null");
				srcCog.MoveDefPos();
				RefreshLayer();
				return;
			}
		}
		
		// The two card objects swap parents and slot references, then both tween to their slot's
		// resting position.
		srcCog.cardshow.transform.parent = targehtCog.transform;
		targehtCog.cardshow.transform.parent = srcCog.transform;
		GameObject obj = srcCog.cardshow;
		srcCog.cardshow = targehtCog.cardshow;
		targehtCog.cardshow = obj;
		srcCog.MoveDefPos();
		targehtCog.MoveDefPos();
		RefreshLayer();
		// Any swap marks the order as changed, even when a card is moved back to where it started.
		_doSortTeam = true;
	}
	
	protected virtual void Refresh() {
		switch(_flag){
		case 1:
			_matrixMethodId = Global.GetInstance ().user.matrixMethodId;
			break;
		case 2:
			_matrixMethodId = Global.GetInstance ().user.matrixMethodId2;
			break;
		case 3:
			_matrixMethodId = Global.GetInstance ().user.matrixMethodId3;
			break;
		}

		RoleCard[] rolecards;
		// An id of 0 for team 2 or 3 means that team has no formation yet, so team 1's cards and
		// formation are loaded and both flags are set so OnFight saves them for this team.
		if(_matrixMethodId == 0 && _flag > 1){
			rolecards = Global.GetInstance().rolecards.GetFightCards (true, 1);
			_matrixMethodId = Global.GetInstance ().user.matrixMethodId;
			_doSortTeam = true;
			_doChgMatrix = true;
		}
		else{
			rolecards = Global.GetInstance().rolecards.GetFightCards (true, _flag);
		}
		// A helper with no saved slot takes the first empty slot, and that slot is written
		// straight into the global user data.
		bool bHelper = _helperUser != null && Global.GetInstance().user.friendLocation == 0;
		for (int i=0; i<rolecards.Length; i++) {
			RoleCard card = rolecards[i];
			if(bHelper && card == null) {
				Global.GetInstance().user.friendLocation = i + 1;
				_doSortTeam = true;
				bHelper = false;
			}
			// The helper's card replaces whatever is in its slot.
			if(i == Global.GetInstance().user.friendLocation-1 && _helperUser != null) {
				card = _helperUser.card;
			}
			
			if(card == null) {
				// Empty slots are hidden and their card cleared, so OnFight reads null for them.
				cardShowList[i].card.Panel.alpha = 0;
				cardShowList[i].card.NowCard=null;
				continue;
			} 
			
			// Drag events are hooked only on slots that hold a card.
			UIEventListener.Get(cardShowList[i].card.gameObject).onDrag = OnDragCard;
			cardShowList[i].card.LoadMove(MonoMainScene.mono, card, CardSize.Middle, ()=>{}, true);
		}
		RefreshLayer ();
		
		RefreshMatrix ();
	}
	
	protected void RefreshMatrix() {
		RefreshMatrixBtn ();
		MatrixMethod method = Global.GetInstance ().matrixData.GetMatrix (_matrixMethodId);
		// Buttons are still redrawn for an id with no formation data, but the text labels keep
		// their old values.
		if (method == null) {
			return;
		}
		addInfo.text = method.addInfo;
		decInfo.text = method.decInfo;
		matrixName.text = method.Name;
		restraintName.text = method.restraintMatrix.Name;
	}
	
	private void RefreshMatrixBtn() {
		foreach (MatrixSelectClick cog in matrixSelectList) {
			cog.CheckShow(_matrixMethodId);
		}
	}

	protected override void OnTryOpen (object[] objs, opencallback callback)
	{	
		_flag = RoleCardHelper.GetNowFlag ();
		_helperUser = null;
		_doSortTeam = false;
		_doChgMatrix = false;
		// objs[0] is a HelperUser when a helper was picked; anything else leaves the fight without
		// one.
		if (objs [0] != null && objs [0] is HelperUser) {
			_helperUser = objs [0] as HelperUser;
		}

		// The screen opens only after the background sprite has loaded.
		uiBG.LoadDynamicSprite(MonoMainScene.mono, ()=>{
			base.OnTryOpen (objs, callback);
		});
	}
	
	public override void SetShow (bool bshow)
	{
		MonoMainScene.AddSetActive (gameObject, bshow);
	}
	
	protected override void OnEnable ()
	{
		base.OnEnable ();
		Refresh ();
	}	
}
