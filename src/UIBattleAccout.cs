/*
 * Shows the end-of-battle settlement. Init records the starting level and experience rate and
 * picks the title image, and it must run before Load(Battlefield) because LoadInfo displays those
 * values. Load fills the labels and builds the reward icons. After 20 frames it shows the stars
 * and the panel, and after AniTime it runs ShowLV. ShowLV animates the experience bar, then
 * ShowLevelAdd reveals the rewards on a win or the fail help on a loss, and binds the buttons
 * after a 400 delay. The back button then either finishes or shows the level-up panel first,
 * depending on hasLvUp.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBattleAccout : UIBase
{
	public UIButton buttinTest;

	public GameObject objectTest;

	public GameObject ReBattle;
	/// <summary>
	/// Must be set before Awake, which picks uiname from it.
	/// </summary>
	public bool IsWin = false;

	private Battlefield battlefield;
	public int OldLevel;
	public float OldExpRate;
	public bool isUpgrade;
	public UISprite SpExpRate;
	public int MaxExpWithd;
	public UIBase battleAccount;
	public UIFriendAccout friendAccount;
	public GameObject uiBG;
	public GameObject uiBGBottom;
	public UIAnchor uiInfoAll;

	/// <summary>
	/// Pixel offset applied to uiInfoAll when a win has zero stars and the star row is hidden.
	/// </summary>
	public int moveTop = -170;

	private List<UICardICO> uiItems = new List<UICardICO>();

	protected override void Awake()
	{
		// uiname is switched before base.Awake runs.
		if (!IsWin)
		{
			uiname = "UIBattleAccoutFail";
		}

		base.Awake();
	}
	/// <summary>
	/// Title choice: a Scout battle where IsWin is set but the battlefield is not won shows
	/// "BattleOver". Other wins show winTop1 or winTop2 for 1 or 2 stars and winTop for any other
	/// count, 0 included. Losses keep the current title.
	/// </summary>
	public void Init(float expRate ,int lv)
	{
		OldExpRate = expRate;
		OldLevel = lv;
		if (IsWin &&
		    BattleManager.GetInstance().nowType == BattleType.Scout &&
		    !BattleManager.GetInstance().nowBattlefield.IsWin)
		{
			titleBG.BGImgName = "BattleOver";
		}
		else if (IsWin)
		{
			int star = BattleManager.GetInstance().nowBattlefield.StarCount;
			if (star == 1)
			{
				titleBG.BGImgName = "winTop1";
			}
			else if (star == 2)
			{
				titleBG.BGImgName = "winTop2";
			}
			else
				titleBG.BGImgName = "winTop";
		}
		
		topBG.LoadDynamicSprite(MonoMainScene.mono);
		titleBG.LoadDynamicSprite(MonoMainScene.mono);
		topBG.AutoDisplay = false;
		titleBG.AutoDisplay = false;
	}

	public void Load(Battlefield battlefield, OnBack onFinish, OnBack onBack, OnBack onReset)
	{
		TweenBehavior = new UIOneTween(this);
		this.battlefield = battlefield;
		battleAccount.SetShow(true);
		friendAccount.SetShow(false);
		onLvUpBack = onBack;
		this.onReset = onReset;
		LoadInfo(battlefield);
		LoadRewards(battlefield);
		// A zero-star win hides the star row and moves the info block by moveTop.
		if(IsWin && battlefield.StarCount == 0)
		{
			infoStar.gameObject.SetActive(false);
			uiInfoAll.GetComponent<UIAnchor>().pixelOffset = new Vector2(0,moveTop);
		}
				// After a 20-frame wait, the star count is set before the panel is shown.
				MonoMainScene.FrameUpdate(20, () =>
				{
					if (infoStar != null)
					{
						infoStar.SetStar(battlefield.StarCount);
					}
					Show(true, ()=>
					     {
						// Backgrounds whose textures are still missing once the panel is shown are
						// loaded again.
						if(
						   topBG.BGTexture == null || 
						   titleBG.BGTexture == null)
						{
							topBG.LoadDynamicSprite(MonoMainScene.mono);
							titleBG.LoadDynamicSprite(MonoMainScene.mono);
						}
						AniGO.SetActive(true);
						// ShowLV starts AniTime after the show completes; AniTime defaults to 0.
						GTimer.AddTimer(MonoMainScene.mono, AniTime, (obj)=>
						                {
							ShowLV(()=>
							       {
								//防止小卡片由于动画出现大小异常
								if(battleAccount.transform.localScale.x < 0.5f || battleAccount.transform.localScale.x > 1.1f)
									battleAccount.transform.localScale = new Vector3 (1f, 1f, 1f);

								if (onFinish != null)
									onFinish();
							});
						});
					});
				});
	}

	private void BGCKBind()
	{
	}

	private void CKBind()
	{
		// The handlers are assigned, not added, so each CKBind call replaces the previous ones.
		UIEventListener.Get(BtnBack).onClick = delegate(GameObject go)
		{
			UnityEngine.Debug.Log("点击返回："+hasLvUp);
			// hasLvUp is true only after ShowLV saw a level gain and before LvUpShow clears it.
			if(!hasLvUp){
				onLvUpBack();
			}else{
				ShowLvUp();
			}
		};
		UIEventListener.Get(BtnReset).onClick = delegate(GameObject go)
		{
			UnityEngine.Debug.Log("重播");
			if(onReset != null) onReset();
		};
	}

	/// <summary>
	/// Shows experience when RewardExp is non-zero and prestige otherwise, and hides a "+N" bonus
	/// when it is zero. Only the first BattlefieldItem is checked for the enemy formation. On a
	/// loss, it also fills the fail help with that formation and, when one exists, the formation
	/// that counters it.
	/// </summary>
	private void LoadInfo(Battlefield battlefield)
	{
		int addExp = BattleManager.GetInstance().AddExp;
		int addPrestige = BattleManager.GetInstance().AddPrestige;
		int addSilver = BattleManager.GetInstance().AddSilver;
		if (battlefield.RewardExp != 0)
		{
			goExp.SetActive(true);
			goExpLine.SetActive(true);
			labExp.text = battlefield.RewardExp.ToString();
			labExpA.text = (addExp == 0 ? string.Empty : "+" + addExp.ToString());
			goPrestige.SetActive(false);
		}
		else
		{
			goPrestige.SetActive(true);
			labPrestige.text = battlefield.RewardPrestige.ToString();
			labPrestigeA.text = (addPrestige == 0 ? string.Empty : "+" + addPrestige.ToString());
			goExp.SetActive(false);
		}

		if (enemyM != null && battlefield.Battlefields != null)
		{
			BattlefieldItem item = battlefield.Battlefields[0];
			if (item.Type == FieldType.Fight)
			{
				MatrixMethod matrix = Global.GetInstance().matrixData.GetMatrix(item.fightfield.EnemiFightID);
				if (matrix != null)
				{
					enemyM.text = "[FFCC00]对方[-]"
						+ "[00FFFF]" + matrix.Name + "[-]";
					if (!battlefield.IsWin)
					{
						uiFailHelp.chgMBtnText.text = "对方 " + matrix.Name + " 调整阵法克制";
						MatrixMethod matrixR = Global.GetInstance().matrixData.GetRestraintMatrix(matrix.ID);
						if (matrixR == null)
						{
							uiFailHelp.matrixInfo = "敌方使用" + matrix.Name;
						}
						else
						{
							uiFailHelp.matrixInfo = "敌方使用" + matrix.Name 
								+ "，使用" + matrixR.Name + "可以对其阵法进行克制";
						}
					}
				}
			}
		}
		labGold.text = battlefield.RewardSilver.ToString();
		labGoldA.text = (addSilver == 0 ? string.Empty : "+" + addSilver.ToString());
		labLevel.text = OldLevel.ToString();
		// For example, MaxExpWithd 200 and OldExpRate 0.35 give a 70-pixel bar.
		SpExpRate.width = (int)(MaxExpWithd * OldExpRate);
	}

	/// <summary>
	/// Overload for a friend result: it hides the level-up, animation and star parts and hands off
	/// to friendAccount. The onBack passed down runs the caller's onBack and then shows
	/// friendAccount. Exceptions are only logged.
	/// </summary>
	public void Load(HelperUser user, OnBack onBack, OnBack onFinish)
	{
		try
		{
			AniGO.SetActive(false);
			uiLvUp.Close();
			if (infoStar != null)
			{
				infoStar.gameObject.SetActive(false);
			}
			friendAccount.Load(user, () =>
			                   {
					if (onBack != null) onBack();
					friendAccount.SetShow(true);
				}, onFinish);
		}catch (System.Exception e)
		{
			UnityEngine.Debug.LogError(e.Message + "; Data:" + e.Data + ";Source: " + e.Source + ";Source:" + e.StackTrace+";InnerException:"+e.InnerException);
		}
	}

	public void Load(RoleCard crossCard, OnBack onBack, OnBack onFinish)
	{

	}

	public override void Show(bool isShow, OnBack onBack)
	{
		base.Show(isShow, onBack);
	}

	/// <summary>
	/// The template's tween is created once with a 0.3 duration. Each reward icon is cloned under
	/// uiGrid and added to uiItems, which only Close empties.
	/// </summary>
	public void LoadRewards(Battlefield battlefield)
	{
		if (battlefield.FinishRewards != null &&
		    battlefield.FinishRewards.Count > 0)
		{
			if (uiPrefabItme.TweenBehavior == null)
			{
				var tween = UIOneTween.Load(uiPrefabItme.gameObject);
				uiPrefabItme.TweenBehavior = tween;
				tween.MTweens.duration = 0.3f;
			}
			battlefield.FinishRewards.ForEach((card) => 
			                                  {
					var go = PrefabHelper.InstantiatePrefab(uiPrefabItme.gameObject, uiGrid.gameObject, true);
					var item = go.GetComponent<UICardICO>();
					item.CanClickShowInfo = true;
					item.Load(card.CardData, card.Count);
					uiItems.Add (item);
				});
			uiGrid.Reposition();
		}
	}

	private bool hasRewards()
	{
		if (battlefield.FinishRewards != null &&
		    battlefield.FinishRewards.Count > 0)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// When the user's level is above OldLevel, the bar fills to full width in 0.5 and then
	/// restarts from 0 at the new level. For example, 0.8 at level 5 rising to 0.2 at level 6 fills
	/// to MaxExpWithd, drops to 0, then grows to 0.2 × MaxExpWithd. It fills to full only once,
	/// however many levels were gained.
	/// </summary>
	public void ShowLV(OnBack onFinish)
	{
		User user = Global.GetInstance().user;
		OldExpRate = user.GetExpRate();
		if (user.lv > OldLevel)
		{
			OldLevel = user.lv;
			var tween = TweenWidth.Begin(SpExpRate, 0.5f, MaxExpWithd);
			hasLvUp = true;
			EventDelegate.Add(tween.onFinished, ()=>
			                  {
				labLevel.text = user.lv.ToString();
				SpExpRate.width = 0;
				ShowLevelAdd(user, onFinish);
			}, true);
		}
		else
		{
			ShowLevelAdd(user, onFinish);
		}
	}

	public void ShowLevelAdd(User user, OnBack onFinish)
	{
		// The bar tweens to the current rate's width, which is 0.5 × MaxExpWithd at a rate of 0.5.
		TweenWidth.Begin(SpExpRate, 0.5f, (int)(MaxExpWithd * user.GetExpRate()));
		if (IsWin)
		{
			UIOneTween.Show (ItemsBG, true,(() => {
				UIOneTween.Show(BtnGO, true);
			}));
			GTimer.AddTimer (MonoMainScene.mono, 500, (obj) => 
			{
				ShowItem(onFinish);
			});
		}
		else
		{
			// On a loss onFinish is passed only to uiFailHelp, so it is not called when
			// taskFightFail is set.
			if (!Global.GetInstance().taskFightFail)
			{
				uiFailHelp.SetShow(true, onFinish);
			}
			UIOneTween.Show(BtnGO, true);
			BGCKBind();
			GTimer.AddTimer(MonoMainScene.mono, 400, (obj) => 
			{
				CKBind();
			});
		}

	}

	/// <summary>
	/// Destroys the reward icons this screen created, then hides the panel.
	/// </summary>
	public void Close(OnBack onBack)
	{
		if (uiItems.Count > 0)
		{
			uiItems.ForEach(item => 
			             {
					Destroy(item.gameObject);
				});
			uiItems.Clear();
		}
		Show(false, onBack);
	}
	/// <summary>
	/// The first icon appears at once and the rest appear one per 200 through a repeating timer
	/// that runs Count − 1 times, each tick showing the next icon. The timer deletes itself when
	/// done. onFinish runs at once, without waiting for the icons.
	/// </summary>
	public void ShowItem(OnBack onFinish)
	{
		if (uiItems.Count > 0)
		{
			int index = 0;
			uiItems[index].Show(true, null);
			++index;
			if (uiItems.Count > 1)
			{
				GTimer.AddTimer(this, 200, uiItems.Count - 1, (obj) =>
				                {
						uiItems[index].Show(true, null);
						++index;
					}, (obj) => 
					{
						(obj as GTimer).DelThis();
					}, true);
			}
		}
		BGCKBind();
		GTimer.AddTimer(MonoMainScene.mono, 400, (obj) => 
		                {
				CKBind();
			});
		if (onFinish != null)
		{
			onFinish();
		}
	}
	/// <summary>
	/// On a win, the level-up panel loads after a 600 delay. On a loss, the settlement is hidden,
	/// the backgrounds switch to level-up images, and once the title image loads the panel is shown
	/// again and the level-up loads.
	/// </summary>
	private void ShowLvUp()
	{
		if(IsWin){
			GTimer.AddTimer(MonoMainScene.mono, 600, (obj) =>
			                {
					LvUpShow();
					uiLvUp.Load(OldLevel, onLvUpBack);
				});
		}else{

			battleAccount.TweenBehavior = new UIOneTween(battleAccount);
			battleAccount.Show(false, () =>
			                   {
				Close(null);
				labTitle.SetActive(false);
				battleAccount.gameObject.SetActive(false);
				titleBG.Close();
				topBG.Close();
				titleBG.BGTexture = null;
				topBG.BGTexture = null;
				titleBG.BGImgName = "LvUp";
				topBG.BGImgName = "BattleLightWin";
				topBG.LoadDynamicSprite(MonoMainScene.mono);
				titleBG.LoadDynamicSprite(MonoMainScene.mono, () => 
				                          {
						LvUpShow();
						GTimer.AddTimer(MonoMainScene.mono, 200, (ob) =>
						                {
								battleAccount.gameObject.SetActive(true);
								battleAccount.Show(true, () =>
								                   {
										uiLvUp.Load(OldLevel, onLvUpBack);
									});
							});
					});
			});
		}
	}

	private void LvUpShow()
	{
		if (infoStar != null)
		{
			infoStar.gameObject.SetActive(false);
		}
		AniGO.gameObject.SetActive(false);
		// Clearing the flag makes the next back press call onLvUpBack instead of showing the
		// level-up again.
		hasLvUp = false;
	}

	#region UI
	public UIBackground topBG;
	public UIBackground titleBG;
	public UIBattleStar infoStar;
	public UILvUpAccout uiLvUp;
	public UILabel enemyM;
	
	private bool hasLvUp = false;
	private OnBack onLvUpBack;
	private OnBack onReset;
	public UILabel labExp;
	public UILabel labPrestige;
	public UILabel labGold;
	public UILabel labExpA;
	public UILabel labPrestigeA;
	public UILabel labGoldA;
	public UILabel labLevel;
	public UIGrid uiGrid;
	public UICardICO uiPrefabItme;

	/// <summary>
	/// Delay after the panel is shown before the experience bar starts animating.
	/// </summary>
	public int AniTime=0;

	public GameObject BtnGO;
	public GameObject BtnBack;
	public GameObject BtnReset;

	public GameObject AniGO;
	public GameObject goExp;
	public GameObject goExpLine;
	public GameObject goPrestige;
	public UIFailHelp uiFailHelp;
	public GameObject ItemsBG;
	public GameObject labTitle;
	#endregion
}
