/*
 * Moves the object up in 80-unit steps during FixedUpdate, then calls back and destroys itself
 * after 30 steps.
 */
using System;
using UnityEngine;

public class UIBlackBGMove : MonoBehaviour
{
	private int i;
	public int frameNum;
	private int moveSpeed = 2;
	public bool isMove;
	
	private OnBack onBack;
	
	private int count;
	
	public void SetPlay(OnBack onBack)
	{
		this.isMove = true;
		base.gameObject.SetActive(true);
		this.onBack = onBack;
		this.count = 30;
	}
	
	private void FixedUpdate()
	{
		if (this.isMove)
		{
			// moveSpeed starts at 2 and rises every tick, so only every other FixedUpdate counts.
			// With frameNum 3, a step happens every 6 ticks, and the 30 steps (2400 units) take
			// about 180 ticks.
			if (this.moveSpeed % 2 == 0)
			{
				this.i++;
				if (this.i % this.frameNum == 0 && this.count > 0)
				{
					base.transform.localPosition += new Vector3(0f, 80f, 0f);
					this.count--;
					if (this.count == 0)
					{
						if (this.onBack != null)
						{
							this.onBack.Invoke();
						}
						this.isMove = false;
						this.Close();
					}
				}
			}
			this.moveSpeed++;
		}
	}
	
	private void Close()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
