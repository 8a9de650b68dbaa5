/*
 * Holds one formation slot's card object and tweens it back to the slot's fixed resting position,
 * for example after a drag.
 */
using UnityEngine;

public class TeamSortCardCog : MonoBehaviour {
	public GameObject cardshow;

	public UIBattleCard card {
		get {
			return cardshow.GetComponent<UIBattleCard>();
		}
	}

	private static Vector3 DEF_POS = new Vector3(0,80,0);

	// Use this for initialization
	void Start () {
	
	}

	public void MoveDefPos() {
		TweenPosition.Begin (cardshow, 0.2f, DEF_POS);
	}
}
