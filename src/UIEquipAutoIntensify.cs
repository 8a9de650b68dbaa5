/*
 * A dialog for raising an equipment card's star level several steps at once. Open sets the range
 * from one above the current StarNum up to the given maximum and starts at the maximum. It then
 * binds the slider, the plus and minus buttons, cancel and confirm. Each input recomputes
 * curLevel, the step count AddLevel and the cost from GetUpStarMoney, and reports through
 * onRefresh(true). Holding plus or minus repeats steps through Update, speeding up over three
 * seconds. Confirm sends the step count to EquipCardHelper.UpEquipStar.
 */
using UnityEngine;

public class UIEquipAutoIntensify : UIMessage
{
	public UISlider siderBtn;
	public GameObject addBtn;
	public GameObject cutBtn;
	public UILabel label_money;
	public UILabel label_Lv;

	private EquipCard _card;
	private int MaxValue = 0;
	private int MinValue = 0;
	private int curLevel = 0;
	private int useMoney = 0;
	public int AddLevel = 0;
	private IntensifyType intensifyType;
	private OnFinish onRefresh;

	public void Open(EquipCard card, int value, OnFinish onRefresh, OnBack onBack)
	{
		SetShow(true);
		Init(true);
		
		if (TweenBehavior == null)
		{
			TweenBehavior = new UIOneTween(this);
		}
		
		int increaseLevel = 0;
		MaxValue = 0;
		MinValue = 0;
		useMoney = 0;

		// Both bounds are still zero here, so UpSlider leaves the slider value untouched.
		siderBtn.value = 0f;
		UpSlider();

		_card = card;
		MaxValue = value;
		MinValue = card.StarNum + 1;
		this.onRefresh = onRefresh;
		
		curLevel = MaxValue;
		UpValue(curLevel);
		
		// Clearing first stops handlers from an earlier Open from stacking up.
		siderBtn.onChange.Clear();
		siderBtn.value = 1f;
		EventDelegate.Add(siderBtn.onChange, delegate() 
		{
			MaxValue = value;
			MinValue = card.StarNum + 1;
			// With StarNum 4 (minimum 5) and a maximum of 10, the range is 6. A value of 0.5 gives
			// 3 steps and level 7. A value of 0 gives 0 steps, raised to 1, and level 5.
			increaseLevel = (int)((MaxValue - MinValue + 1) * siderBtn.value);
			if (increaseLevel < 1)
            {
                increaseLevel = 1;
            }
			curLevel = card.StarNum + increaseLevel;
			useMoney = card.GetUpStarMoney(increaseLevel);
			label_money.text = useMoney.ToString();
			label_Lv.text = curLevel.ToString();
			AddLevel = increaseLevel;
			if (onRefresh != null)
			{	
                onRefresh(true);
            }
		});

		// Pressing applies one step at once and starts repeat mode; releasing sets Null, so Update
		// resets the timers.
		UIEventListener.Get(addBtn).onPress = delegate(GameObject go, bool onPress) {
			if (onPress) {
				intensifyType = IntensifyType.AddLevel;
				UpValue(1);
			} else {
				intensifyType = IntensifyType.Null;
			}
		};
		
		UIEventListener.Get(cutBtn).onPress =  delegate(GameObject go, bool onPress) {
			if (onPress) {
				intensifyType = IntensifyType.CutLevel;
				UpValue(1);
			} else {
				intensifyType = IntensifyType.Null;
			}
		};
		
		// The field is cleared, but the captured onRefresh parameter is still called with false.
		UIEventListener.Get(btnCencel).onClick = delegate(GameObject go) {
			siderBtn.onChange.Clear();
			this.onRefresh = null;
			Close();
			if (onRefresh != null)
			{	
				onRefresh(false);
			}
		};
		
		UIEventListener.Get(btnEnter).onClick = delegate(GameObject go) {
			UIMask.Open();
			// Step count: minimum 5 and level 7 give 3. On failure, onRefresh(false) and a message
			// follow; in both outcomes the mask and the dialog close.
			EquipCardHelper.UpEquipStar(this, Global.GetInstance().equipcards, _card, curLevel - MinValue + 1, delegate(bool chgok) 
			{
				if (chgok)
				{
					if (onBack != null) onBack();
				}
				else
				{
					if (onRefresh != null) onRefresh(false);
					UIAlter.ShowInfo("未强化成功");
				}
				this.onRefresh = null;
				siderBtn.onChange.Clear();
				
                UIMask.Close();
				Close();
			});
		};
		
		Show(true);
	}
	
	public void UpSlider()
	{
		UIProgressBar.current = siderBtn;
        // Skipped when MaxValue equals MinValue, which would divide by zero.
        if (MaxValue != MinValue)
        {
            // With minimum 5, maximum 10 and level 7, the slider is set to 0.4.
            siderBtn.value = (float)(curLevel - MinValue) / (MaxValue - MinValue);
        }
		UIProgressBar.current = null;
	}
	
	public void Update()
	{
		if (intensifyType == IntensifyType.Null)
		{
			ClearUp();
			return;
		}
		
		int value = HasUpdate();
		if (value > 0)
		{
			UpValue(value);	
		}
	}
	
	/// <summary>
	/// Moves one level in the held direction, clamps it to the range, then recomputes the steps,
	/// cost and labels and moves the slider to match.
	/// </summary>
	private void UpValue(int value)
	{
		int level = 0;
		switch (intensifyType)
		{
			case IntensifyType.AddLevel:
				curLevel++; 
				break; 
			case IntensifyType.CutLevel:
				curLevel--; 
				break;             
		}
		if (curLevel > MaxValue)
		{
			curLevel = MaxValue;
		}
		else if (curLevel < MinValue)
		{
			curLevel = MinValue;	
		}
		level = curLevel - MinValue + 1;
		useMoney = _card.GetUpStarMoney(level);
		label_money.text = useMoney.ToString();
		label_Lv.text = curLevel.ToString();		
		AddLevel = level;
		if (onRefresh != null)
		{	
			onRefresh(true);
		}
		UpSlider();
	}

	#region 长按加速

	private float mDelta = 0f;
	private bool mRealTime = false;

	private float msDelta = 0f;
	private int minFPS = 1;
	private int maxFPS = 30;
	private int space = 3;

	private void ClearUp()
	{
		mDelta = 0f;
		msDelta = 0f;
	}

	/// <summary>
	/// msDelta measures how long the button has been held, capped at space (3 s). It maps to n
	/// between 1 and 30 steps per second; holding for 1.5 s gives n = 15. A value is returned once
	/// mDelta passes 1/n, and one interval is consumed, so at most one step happens per frame.
	/// </summary>
	private int HasUpdate()
	{
		if (mRealTime) {
			mDelta += RealTime.deltaTime;
			msDelta += RealTime.deltaTime;
		} else {
			// mRealTime starts false, so mDelta follows scaled game time while msDelta always uses
			// RealTime.
			mDelta += Time.deltaTime;
			msDelta += RealTime.deltaTime;
		}

		if (msDelta > space)
		{
			msDelta = space;
		}

		int n = (int)Mathf.Lerp(minFPS, maxFPS, msDelta / space);
		float rate = 1.0f / n;
		if (rate < mDelta)
		{
			mDelta = (rate > 0f) ? mDelta - rate : 0f;
			return n;
		}
		return 0;
	}
	#endregion
}
