/*
 * Plays a battle card's animation clips and moves it with position tweens. GetAnimation maps each
 * CardAnimation kind to a clip name, and callers pick the top or bottom variant by passing
 * !IsPlayer as isTop. Some methods run the caller's callback at once or after a timer. Move,
 * MeleeAttack and Dead instead store the callback in a field, and it fires only when onFinish,
 * OnMeleeAttack or OnDead is called. Each outward move (ProtectMove, BeProtectMove, DodgeBeAttack)
 * saves a start position that its matching Back call tweens to, so a second move before the Back
 * overwrites the saved position.
 */
using UnityEngine;
using System;


public class UIAnimation : UIBase
{
	/// <summary>
	/// Clip player whose clip names come from GetAnimation; only BeProtectMove and ProtectMove
	/// check it for null before use.
	/// </summary>
	public Animation animation;
	public GameObject spriteCardAnimation;
	public GameObject spriteCardTransform;
	public const int depthConst = 400;
	public const int depthConst2 = 800;

	/// <summary>
	/// Set by Move and fired by onFinish; it stays assigned afterwards, so each later onFinish call
	/// runs it again.
	/// </summary>
	public OnBack onBack;

	/// <summary>
	/// Local-space offsets added to a card's position; for example, a player card at local (100,
	/// -200) moves to (60, -250) with BeProtectMovePosPlayer.
	/// </summary>
	public static Vector3 BeProtectMovePos = new Vector3(-40f, 50f);
	public static Vector3 BeProtectMovePosPlayer = new Vector3(-40f, -50f);
	public static Vector3 DodgeBeAttackPos = new Vector3(-40f, 0);

	/// <summary>
	/// Durations passed to TweenPosition.Begin for the protect moves and their returns.
	/// </summary>
	public const float ProtectMoveTime = 0.3f;
	
	public const float DodgeMoveTime = 0.15f;

	private Vector3 attackPosition;
	/// <summary>
	/// Holds only the most recent tween; every CardMove or MoveBack replaces it.
	/// </summary>
	private TweenPosition moveTween;
	private Vector3 oldPosition;
	private UIBattleCard cardProtectobj;
	private OnBack onMeleeAttack;
	/// <summary>
	/// World position saved by BeProtectMove and read only by BeProtectBack.
	/// </summary>
	private Vector3 protectPos;
	/// <summary>
	/// World position saved by ProtectMove and read only by ProtectBack.
	/// </summary>
	private Vector3 _backPos;
	/// <summary>
	/// Local position saved by DodgeBeAttack; DodgeBack tweens back to it in local space.
	/// </summary>
	private Vector3 dodgePosLocal;
	private OnBack onDead;

	/// <summary>
	/// For Attack and BeAttack the top card gets the plain clip name, but for MeleeAttack the top
	/// card gets the "2" clip. Any kind not listed returns an empty string.
	/// </summary>
	private string GetAnimation(CardAnimation type, bool isTop)
	{
		switch(type)
		{
		case CardAnimation.Attack:
			return isTop ? "DefaultAttack" : "DefaultAttack2";
		case CardAnimation.BeAttack:
			return isTop ? "OnAttack" : "OnAttack2";
		case CardAnimation.MeleeAttack:
			return isTop ? "MeleeAttack2" : "MeleeAttack";
		case CardAnimation.DistantAttack:
			return "DistantAttack";
		case CardAnimation.DodgeBeAttack:
			return "DodgeBeAttack";
		case CardAnimation.Move:
			return "CardMove";
		case CardAnimation.Dead:
			return "Dead";
		case CardAnimation.Idle:
			return "CardIdle";
		}
		return string.Empty;
	}

	private Vector3 GetBeProtectPos(bool isTop, UIBattleCard card)
	{
		if (isTop)
		{
			return card.transform.localPosition + BeProtectMovePos;
		}
		else
		{
			return card.transform.localPosition + BeProtectMovePosPlayer;
		}
	}

	void Start()
	{

	}

	public void onFinish()
	{
		if (onBack != null)
			onBack();
	}

	public void AniOver()
	{
		Idle();
	}

	public void StopIdle()
	{
		animation.Stop("CardIdle");
	}

	/// <summary>
	/// The callback runs before the hit clip starts, so the caller's next step goes ahead without
	/// waiting for the animation.
	/// </summary>
	public void BeAttack(UIBattleCard defCard, OnBack onFinish)
	{
		onFinish();
		animation.CrossFade(GetAnimation(CardAnimation.BeAttack, !defCard.IsPlayer), 0.05f, PlayMode.StopAll);
	}

	public void Move(OnBack onFinish)
	{
		// The callback is only stored here; it runs when onFinish is called.
		onBack = onFinish;
		animation.CrossFade(GetAnimation(CardAnimation.Move, true), 0.05f, PlayMode.StopAll);
	}

	public void Idle()
	{
		try
		{
			// PlayNow starts idle at once instead of waiting in the queue; any exception is logged
			// and swallowed.
			animation.CrossFadeQueued(GetAnimation(CardAnimation.Idle, true), 0.05f, QueueMode.PlayNow);
		}catch(Exception e)
		{
			Trace.Log(e.Message+"  " + e.Source);
		}
	}

	public void MeleeAttackMove(UIBattleCard attcard, OnBack onFinish)
	{
		animation.CrossFade(GetAnimation(CardAnimation.Attack, !attcard.IsPlayer), 0.05f, PlayMode.StopAll);
		// The callback waits for a 300 delay on OTimer and does not depend on the clip ending.
		OTimer.AddTimer(MonoMainScene.mono, 300, (e) =>
		{
			onFinish();
		});
	}

	public void MeleeAttack(UIBattleCard attcard, OnBack onFinish)
	{
		// Stored until OnMeleeAttack is called; a new MeleeAttack replaces an earlier callback
		// that has not fired.
		onMeleeAttack = onFinish;
		animation.CrossFade(GetAnimation(CardAnimation.MeleeAttack, !attcard.IsPlayer), 0.05f, PlayMode.StopAll);
	}

	//在近战攻击动画播到攻击时调用的方法
	public void OnMeleeAttack()
	{
		if(onMeleeAttack != null) 
			onMeleeAttack();
	}

	public void DistantAttack(UIBattleCard attcard, OnBack onFinish)
	{
		animation.CrossFade(GetAnimation(CardAnimation.DistantAttack, !attcard.IsPlayer), 0.05f, PlayMode.StopAll);
		// The callback runs right after the clip starts, without waiting for it to finish.
		onFinish();
	}

	public void BeProtectMove(UIBattleCard card)
	{
		if (animation != null) animation.Stop("CardIdle");
		// The world position is saved even though the move below is in local space, because
		// BeProtectBack tweens back in world space.
		protectPos = card.transform.position;
		CardMove(card, GetBeProtectPos(!card.IsPlayer, card), ProtectMoveTime, null, false);
	}

	public void BeProtectBack(UIBattleCard card)
	{
		MoveBack(card.gameObject, ProtectMoveTime, protectPos, null, true);
	}

	public void ProtectMove(UIBattleCard card, Vector3 movePos, OnBack onFinish)
	{
		if (animation != null) animation.Stop("CardIdle");
		_backPos = card.transform.position;
		CardMove(card, movePos, ProtectMoveTime, onFinish, true);
	}

	public void ProtectBack(UIBattleCard card, OnBack onFinish)
	{
		MoveBack(card.gameObject, ProtectMoveTime, _backPos, onFinish, true);
	}

	/// <summary>
	/// Snaps both the card and this object to their parent's origin with no tween and no callback.
	/// </summary>
	public void DieBack(UIBattleCard card)
	{
		card.transform.localPosition = Vector3.zero;
		transform.localPosition = Vector3.zero;
	}

	public void CardMove(UIBattleCard card, Vector3 movePos, float moveTime, OnBack onFinish, bool isWorldPostion)
	{
		moveTween = TweenPosition.Begin(card.gameObject, moveTime, movePos, isWorldPostion);
		moveTween.enabled = false;
		if (onFinish != null)
		{
			// The oneShot flag true removes this handler after it fires once, so a reused tween
			// does not call old callbacks again.
			EventDelegate.Add(moveTween.onFinished, delegate() {
				onFinish();
			}, true);
		}
		moveTween.PlayForward();
	}

	/// <summary>
	/// The oldPosition parameter hides the field of the same name, which this method never touches.
	/// </summary>
	public void MoveBack(GameObject obj, float moveTime, Vector3 oldPosition, OnBack onFinish, bool isWorldPos = true)
	{
		moveTween = TweenPosition.Begin(obj, moveTime, oldPosition, isWorldPos);
		moveTween.enabled = false;
		// Always added, so every return also resumes idle, before the caller's callback runs.
		EventDelegate.Add(moveTween.onFinished, delegate(){
			Idle();
			if(onFinish != null)
			{
				onFinish.Invoke();
			}
		}, true);
		moveTween.PlayForward();
	}

	public void DodgeBeAttack(UIBattleCard card, OnBack onFinish)
	{
		dodgePosLocal = card.transform.localPosition;
		// For example, a card at local (0, -200) dodges to (-40, -200) over DodgeMoveTime.
		var pos = DodgeBeAttackPos + card.transform.localPosition;
		CardMove(card, pos, DodgeMoveTime, onFinish, false);
	}

	public void DodgeBack(UIBattleCard card, OnBack onFinish)
	{
		MoveBack(card.gameObject, DodgeMoveTime, dodgePosLocal, onFinish, false);
	}

	public void Dead(OnBack onFinish)
	{
		// Stored until OnDead is called.
		onDead = onFinish;
		animation.CrossFade(GetAnimation(CardAnimation.Dead, true), 0.05f, PlayMode.StopAll);
	}

	public void OnDead()
	{
		if (onDead != null)
			onDead();
	}
}
