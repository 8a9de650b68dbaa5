/*
 * Picks the UIRoot manual height from the screen's height scale before UIRoot initializes. When
 * the scale is outside the configured range, CheckScaleLimit shrinks the camera rect to a centered
 * band, records the clamped scale and turns on the limit display; otherwise the camera covers the
 * full screen.
 */
using UnityEngine;

public class UIRootAuto : UIRoot
{
	public UIRootAuto.AutoType autoType;

	public UIRootAuto()
	{
	}

	/// <summary>
	/// RunScale goes first so UIRoot.Awake starts with the chosen manualHeight.
	/// </summary>
	public override void Awake()
	{
		this.RunScale();
		base.Awake();
	}

	public void RunScale()
	{
		if (Application.platform == RuntimePlatform.OSXEditor)
		{
			Config.ForceResetHeightScale();
		}
		// AutoType.None matches no case and leaves manualHeight unchanged.
		switch (this.autoType)
		{
		case UIRootAuto.AutoType.Scale:
			if (Config.IsDefScale)
			{
				this.manualHeight = 1136;
			}
			else
			{
				// CheckScaleLimit has already set manualHeight and RootScale when it returns true.
				if (this.CheckScaleLimit())
				{
					break;
				}
				// Example: a NowHeightScale of 1.5 gives manualHeight 960.
				this.manualHeight = (int)(640f * Config.NowHeightScale);
				Trace.LogWarning(string.Concat(new object[]
				{
					Screen.height,
					"*",
					Screen.width,
					" Scale:",
					Config.DefaultHeightScale,
					" | ",
					Config.NowHeightScale,
					" DH:",
					this.manualHeight
				}));
				Global.GetInstance().RootScale = new Vector2(Config.NowHeightScale, Config.DefaultHeightScale);
			}
			break;
		case UIRootAuto.AutoType.NoScale:
			if (this.CheckScaleLimit())
			{
				break;
			}
			this.manualHeight = 1136;
			break;
		}
	}

	private bool CheckScaleLimit()
	{
		Camera mainCamera = UICamera.mainCamera;
		Trace.LogWarning(string.Concat(new object[]
		{
			"CheckScaleLimit: now:",
			Config.NowHeightScale,
			" max:",
			Config.MaxHeightScale,
			" min:",
			Config.MinHeightScale
		}));
		// Above the maximum the view is letterboxed: the used height is cut by Max/Now and
		// centered vertically; for example height 1000, scale 2 and max 1.6 give 800.
		if (Config.NowHeightScale > Config.MaxHeightScale)
		{
			float usableHeight = Screen.height / Config.NowHeightScale * Config.MaxHeightScale;
			Config.ForceSetScale(Screen.width, usableHeight);
			this.manualHeight = 1136;
			if (mainCamera != null)
			{
				float heightFraction = usableHeight / Screen.height;
				// With heightFraction = 0.8 the view starts at y 0.1 and covers 80% of the height.
				mainCamera.rect = new Rect(0f, (1f - heightFraction) / 2f, 1f, heightFraction);
				Trace.Log("ShowScreen:" + mainCamera.rect);
			}
			Global.GetInstance().RootScale = new Vector2(Config.MaxHeightScale, Config.DefaultHeightScale);
			Trace.LogWarning(string.Concat(new object[]
			{
				Screen.height,
				"*",
				Screen.width,
				" Scale:",
				Config.DefaultHeightScale,
				" | ",
				MathHelper.ReservationFloat(usableHeight / (float)Screen.width, 2),
				" DH:",
				this.manualHeight
			}));
			MonoMainScene.SetLimitShow(true);
			return true;
		}
		// Below the minimum the view is pillarboxed: width 1000, scale 1.2 and min 1.5 give
		// usableWidth 800 and a rect starting at x 0.1 with width 0.8.
		if (Config.NowHeightScale < Config.MinHeightScale)
		{
			float usableWidth = (float)Screen.width * Config.NowHeightScale / Config.MinHeightScale;
			Config.ForceSetScale(usableWidth, (float)Screen.height);
			this.manualHeight = 960;
			if (mainCamera != null)
			{
				float widthFraction = Config.NowHeightScale / Config.MinHeightScale;
				mainCamera.rect = new Rect((1f - widthFraction) / 2f, 0f, widthFraction, 1f);
				Trace.Log("ShowScreen:" + mainCamera.rect);
			}
			Global.GetInstance().RootScale = new Vector2(Config.MinHeightScale, Config.DefaultHeightScale);
			Trace.LogWarning(string.Concat(new object[]
			{
				Screen.height,
				"*",
				Screen.width,
				" Scale:",
				Config.DefaultHeightScale,
				" | ",
				MathHelper.ReservationFloat((float)Screen.height / usableWidth, 2),
				" DH:",
				this.manualHeight
			}));
			MonoMainScene.SetLimitShow(true);
			return true;
		}
		// Within range the camera gets the full screen and the limit display is turned off.
		if (mainCamera != null)
		{
			mainCamera.rect = new Rect(0f, 0f, 1f, 1f);
		}
		MonoMainScene.SetLimitShow(false);
		return false;
	}

	private void OnGUI()
	{
	}

	public enum AutoType
	{
		Scale,
		NoScale,
		None
	}
}
