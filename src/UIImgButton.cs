/*
 * Image button that shows one of three sprites: sleep at rest, over while hovered, click while
 * pressed. Releasing or leaving goes back to the sleep sprite through Refresh.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/ImgButton")]
public class UIImgButton : MonoBehaviour
{
	public UISprite sleepTarget;

	public UISprite overTarget;

	public UISprite clickTarget;

	protected bool mStarted;

	/// <summary>
	/// mStarted makes Init run once, since OnPress and OnHover also call Start when an event
	/// arrives first.
	/// </summary>
	private void Start()
	{
		if (!this.mStarted)
		{
			this.Init();
			this.mStarted = true;
		}
	}

	protected void Init()
	{
		if (this.sleepTarget != null)
		{
			this.sleepTarget.enabled = true;
		}
		if (this.overTarget != null)
		{
			this.overTarget.enabled = false;
		}
		if (this.clickTarget != null)
		{
			this.clickTarget.enabled = false;
		}
	}

	private void Refresh()
	{
		// Does nothing before Init has run or when there is no sleep sprite to show.
		if (this.mStarted && this.sleepTarget != null)
		{
			if (this.clickTarget != null)
			{
				this.clickTarget.enabled = false;
			}
			if (this.overTarget != null)
			{
				this.overTarget.enabled = false;
			}
			this.sleepTarget.enabled = true;
		}
	}

	public virtual void OnPress(bool isPressed)
	{
		if (!isPressed)
		{
			this.Refresh();
			return;
		}
		// A disabled component ignores press and hover, but release and hover-out still reset the
		// sprites.
		if (base.enabled)
		{
			if (!this.mStarted)
			{
				this.Start();
			}
			// Without a click sprite a press leaves the current sprites unchanged.
			if (this.clickTarget != null)
			{
				if (this.sleepTarget != null)
				{
					this.sleepTarget.enabled = false;
				}
				if (this.overTarget != null)
				{
					this.overTarget.enabled = false;
				}
				this.clickTarget.enabled = true;
			}
		}
	}

	public virtual void OnHover(bool isOver)
	{
		if (!isOver)
		{
			this.Refresh();
			return;
		}
		if (base.enabled)
		{
			if (!this.mStarted)
			{
				this.Start();
			}
			if (this.overTarget != null)
			{
				if (this.sleepTarget != null)
				{
					this.sleepTarget.enabled = false;
				}
				if (this.clickTarget != null)
				{
					this.clickTarget.enabled = false;
				}
				this.overTarget.enabled = true;
			}
		}
	}
}
