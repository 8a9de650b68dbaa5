/*
 * Alpha tween that drives a UIPanel on the same object plus any panels in AppPanel, all set to the
 * same interpolated value.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Tween/Alphas")]
public class TweenAlphas : TweenAlpha
{
	public new float alpha
	{
		// Reads only the own panel, giving 0 when there is none.
		get
		{
			if (this.myPanel != null)
			{
				return this.myPanel.alpha;
			}
			return 0f;
		}
		set
		{
			if (this.myPanel != null)
			{
				this.myPanel.alpha = value;
			}
			if (this.AppPanel != null && this.AppPanel.Length > 0)
			{
				for (int i = 0; i < this.AppPanel.Length; i++)
				{
					this.AppPanel[i].alpha = value;
				}
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		this.alpha = Mathf.Lerp(this.from, this.to, factor);
	}

	private void Awake()
	{
		this.myPanel = base.GetComponent<UIPanel>();
	}

	private UIPanel myPanel;

	public UIPanel[] AppPanel;
}
