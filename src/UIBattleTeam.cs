/*
 * Manages one side of a battle as six card slots, so that team-wide actions can be run over the
 * cards that are actually shown. Load fills the slots from a RoleCardList and counts the
 * asynchronous card loads until all have finished. It then starts the bench-show pass. LoadBench
 * refills a single slot from TeamCards, which Load must have set first. The shared nowCards list
 * decides which slots every later call (names, blood bars, moves, idles) reaches.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIBattleTeam : UIBase {
	public const int Count = 6;

	/// <summary>
	/// Slot index i holds the card at team position i + 1; the array is expected to be filled with
	/// six cards before Awake runs.
	/// </summary>
	public UIBattleCard[] uiCard = new UIBattleCard[Count];
	public RoleCardList TeamCards;
	public bool IsPlayer = false;
	/// <summary>
	/// Progress counter for Load: each shown card adds one when its load is started and one when
	/// its callback runs.
	/// </summary>
	private int AsynCount;

	/// <summary>
	/// The slots in play, in slot order; the last entry is the one that receives the completion
	/// callback in ShowCard and Moves.
	/// </summary>
	public List<UIBattleCard> nowCards = new List<UIBattleCard>();

	protected override void Awake ()
	{
		base.Awake ();
	
		//初始化所有角色
		for (int i = 0; i < Count; i++) {
			uiCard[i].Init(false);

			uiCard[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 加载 并且 显示 角色 图像，名字，血量
	/// </summary>
    public void Load(MonoBehaviour mono, bool IsPlayer, RoleCardList TeamCards, OnBack onBack,bool isShow)
    {
        try
        {
            // Counts living cards in positions up to six; twice this number is the value AsynCount
            // must reach before the team is shown.
            int cardCount = 0;
            for (int i = 0; i < TeamCards.Count; i++)
                if (TeamCards[i].Location <= 6 && TeamCards[i].NowHP > 0)
                {
                    cardCount++;
                }

            CardSize cardSize = CardSize.Item;
            this.AsynCount = 0;
            nowCards = new List<UIBattleCard>();
            UIBattleCard uiCard = null;
            this.TeamCards = TeamCards;
            for (int i = 0; i < Count; i++)
            {
                // Positions are 1-based, so slot 0 asks for position 1.
                RoleCard nowCard = RoleCardHelper.GetRoleCard(i + 1, TeamCards);

                if (nowCard != null && nowCard.NowHP != 0)
                {
                    uiCard = this.uiCard[i];
                    uiCard.IsPlayer = IsPlayer;
                    if (nowCard.Type == RoleCardType.Boss)
                    {
                        // A boss sitting at slot index 1 or 4 is nudged 94 units up or down, but
                        // only from the origin, so a second load does not shift it again; any
                        // non-boss card resets the slot to the origin.
                        if (i == 1 && uiCard.transform.localPosition == new Vector3(0f, 0f, 0f))
                            uiCard.transform.localPosition += new Vector3(0f, 94f, 0f);
                        else if (i == 4 && uiCard.transform.localPosition == new Vector3(0f, 0f, 0f))
                            uiCard.transform.localPosition -= new Vector3(0f, 94f, 0f);
                    }
                    else
                        uiCard.transform.localPosition = new Vector3(0f, 0f, 0f);

                    if (!uiCard.gameObject.activeSelf)
                        uiCard.gameObject.SetActive(true);

                    this.AsynCount++;

                    this.nowCards.Add(uiCard);

                    cardSize = nowCard.Type == RoleCardType.Boss ? CardSize.Boss : CardSize.Item;
                    
                    // Example: with 3 living cards the target is 6; the three dispatches bring
                    // AsynCount to 3, and the third callback brings it to 6, which resets it and
                    // shows the team once. The target assumes every counted card is also one shown
                    // here.
                    uiCard.Load(mono, nowCard, cardSize, (OnBack)(() =>
                    {
                        this.AsynCount++;
                        if (this.AsynCount == cardCount * 2)
                        {
                            this.AsynCount = 0;

                            this.ShowCard(true, onBack);
                        }
                    }), false);
                }
            }
        }
        catch (System.Exception e)
        {
            // The exception is only logged, so onBack is not called when loading fails.
            Trace.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source
                 + ";Source:" + e.StackTrace + ";InnerException:" + e.InnerException);
        }
    }

	/// <summary>
	/// 替补 ，如果替补位置有人显示 则 播放替补特效
	/// </summary>
	public void LoadBench(int BenchIndex, int Local, bool hasShowName,OnBack onBack,UIEffect uiEffect)
	{
		// Local must resolve to a card in TeamCards, because the card's Type is read below without
		// a null check.
		RoleCard nowCard = RoleCardHelper.GetRoleCard(Local,TeamCards);
		
		UIBattleCard uiCard = this.uiCard[BenchIndex-1];
		if (!uiCard.gameObject.activeSelf)
			uiCard.gameObject.SetActive(true);
		
		// Clears the slot's previous state before the new card is loaded into it.
		uiCard.Close();
		
		if (nowCard.Type == RoleCardType.Boss)
		{
			// BenchIndex is 1-based, so 2 and 5 match the slot indices 1 and 4 used in Load.
			if (BenchIndex == 2 && uiCard.transform.localPosition == new Vector3(0f, 0f, 0f))
				uiCard.transform.localPosition += new Vector3(0f, 94f, 0f);
			else if (BenchIndex == 5 && uiCard.transform.localPosition == new Vector3(0f, 0f, 0f))
				uiCard.transform.localPosition -= new Vector3(0f, 94f, 0f);
		}
		else
			uiCard.transform.localPosition = new Vector3(0f, 0f, 0f);

		// Appended unless the slot is already listed, so later team-wide calls also reach this
		// slot.
		if (!nowCards.Contains(uiCard))
			nowCards.Add(uiCard);

		// Steps run in sequence: load, then the optional name, then the bench effect at the card's
		// world position, then BenchShow (which carries onBack) and the blood bar.
		uiCard.Load(MonoMainScene.mono, nowCard, nowCard.Type == RoleCardType.Boss ? CardSize.Boss : CardSize.Item,(OnBack)(()=>{

			if(hasShowName)
				uiCard.ShowName();

			uiEffect.BenchEffect(uiCard.transform.position,(OnBack)(()=>{
				uiCard.BenchShow(true,onBack);
				uiCard.BloodShow();
			}));

		}),false);
	}

	/// <summary>
	/// 逐个显示角色
	/// </summary>
	public void ShowCard(OnBack onBack,bool isShow)
	{
		int i = 0;
		// Only the last card gets onBack, so it runs once; with an empty list and isShow true it
		// is never called.
		int cardCount = nowCards.Count;
		if(isShow)
			nowCards.ForEach(uicard => {

				i++;

				if(cardCount == i)
					uicard.Show(true,onBack);
				else
					uicard.Show(true,null);
			});
		else
		{
			if(onBack != null)
				onBack();
		}
	}

	/// <summary>
	/// 替补显示
	/// </summary>
	public void ShowCard(bool isShow,OnBack onBack)
	{
		// This is the overload Load calls once every card has finished loading; as in the other
		// overload, only the last card carries onBack.
		int i=0;
		int cardCount = nowCards.Count;
		if(isShow)
		    nowCards.ForEach (uicard => {
				i++;
				if(cardCount == i)
					uicard.BenchShow(true,onBack);
				else
					uicard.BenchShow(true,null);
			});
		else
		{
			if(onBack != null)
				onBack();
		}
	}

	/// <summary>
	/// 战斗结算
	/// </summary>
    public void BattleReset()
    {
        // Covers all six slots, not only those in nowCards.
        for (int i = 0; i < Count; i++)
        {
            this.uiCard[i].Show(true, null);
        }
    }

    /// <summary>
    /// 初始化所有角色
    /// </summary>
    public void Reset()
    {
        // Matches Awake; nowCards is left as it is until the next Load replaces it.
        for (int i = 0; i < Count; i++)
        {
            this.uiCard[i].Init(false);

            this.uiCard[i].gameObject.SetActive(false);
        }
    }
	
	public void BloodShow()
	{
		nowCards.ForEach (uicard => {
			uicard.BloodShow();
		});
	}

	public void BloodClose()
	{
		nowCards.ForEach (uicard => {
			uicard.BloodClose();
		});
	}

	public void Moves(OnBack onBack)
	{
		// Needs at least one card in nowCards. A single card moves at once and gets onBack
		// directly.
		if(nowCards.Count == 1)
		{
			nowCards[0].uiAnimation.Move(onBack);
			return;
		}

		nowCards[0].uiAnimation.Move(null);
		int i=1;
		// The remaining cards move from timer callbacks. With 3 cards, card 0 moves now, the first
		// callback moves card 1 with no callback, and the second moves card 2 with onBack, because
		// Count == i + 1.
		OTimer.AddTimer(this,100,nowCards.Count -1,arg=>{

			if(nowCards.Count == i+1)
				nowCards[i].uiAnimation.Move(onBack);
			else
				nowCards[i].uiAnimation.Move(null);
			i++;
		}, true);
	}

	public void Idles()
	{
		nowCards.ForEach (uicard => {
			uicard.uiAnimation.Idle();
		});
	}

	public void ShowName()
	{
		nowCards.ForEach (uicard => {
		    uicard.ShowName();
		});
	}

	public void CloseName()
	{
		nowCards.ForEach (uicard => {
			uicard.CloseName();
		});
	}
}
