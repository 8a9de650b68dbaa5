/*
 * Holds one card slot in team sorting. SetInfo with null resets and hides the icon, and otherwise
 * loads the card. MoveDefPos tweens the card object back to the origin in 0.2 seconds.
 */
using UnityEngine;

public class GuildTeamSortCardCog : MonoBehaviour {

	public GameObject cardshow;

	public GameObject lockshow;

	private static Vector3 DEF_POS = new Vector3 (0, 0, 0);

	public bool isWaiting = false;

	private GuildBattleCard _card;

	public GuildBattleCard card{
		get{return _card;}
		set{this._card = value;}
	}
	
	public int intimacy {
		// An empty slot counts as intimacy 0.
		get { return _card == null ? 0 : _card.Intimacy; }
	}

	public void SetInfo(GuildBattleCard c){
		this._card = c;
		if(this._card == null){
            cardIco.Init(false);
			cardIco.SetShow(false);
		}else{
			cardIco.SetShow(true);
			cardIco.Load(this._card,true);
		}
	}

	// Use this for initialization
	void Start () {
		
	}

	public void MoveDefPos(){
		TweenPosition.Begin (this.cardshow, 0.2f, DEF_POS);
	}
	
	public bool locked {
		// Without a lockshow object the slot reads as unlocked, and setting locked does nothing.
		get { return lockshow == null ? false : lockshow.activeSelf; }
		set { if (lockshow != null) lockshow.SetActive(value); }
	}

	public UICardICO cardIco {
		// Looked up with GetComponent on every access.
		get { return this.cardshow.GetComponent<UICardICO> (); }
	}
}
