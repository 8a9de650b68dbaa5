/*
 * Shows one floating HUD label: Add sets its text and timing and activates the object, and Update
 * then drives the label's alpha, scale and a stored offset from three animation curves until the
 * longest curve ends, when the object deactivates itself. All calls share the single Entry in
 * myLab, so a new Add replaces the text and restarts the timing of the previous one.
 */
using System;
using UnityEngine;

[AddComponentMenu("NGUI/Examples/HUD Text")]
public class HUDSprite : MonoBehaviour
{
	/// <summary>
	/// Timing record for the label: time is when it was created, and stay is how long it holds
	/// before the offset and alpha curves begin.
	/// </summary>
	protected class Entry
	{
		public float time;

		public float stay;

		public float offset;

		public UILableSprite label;

		public string val = string.Empty;

		public float movementStart
		{
			get
			{
				return this.time + this.stay;
			}
		}
	}

	public UILableSprite label;

	public AnimationCurve offsetCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(3f, 40f)
	});

	public AnimationCurve alphaCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(1f, 1f),
		new Keyframe(3f, 0f)
	});

	public AnimationCurve scaleCurve = new AnimationCurve(new Keyframe[]
	{
		new Keyframe(0f, 0f),
		new Keyframe(0.25f, 1f)
	});

	private int counter;

	private HUDSprite.Entry myLab = new HUDSprite.Entry();

	/// <summary>
	/// Orders entries by movementStart, earliest first; equal starts compare as 0.
	/// </summary>
	private static int Comparison(HUDSprite.Entry a, HUDSprite.Entry b)
	{
		if (a.movementStart < b.movementStart)
		{
			return -1;
		}
		if (a.movementStart > b.movementStart)
		{
			return 1;
		}
		return 0;
	}

	private HUDSprite.Entry Create()
	{
		this.myLab.time = Time.realtimeSinceStartup;
		this.myLab.label = this.label;
		this.myLab.label.name = this.counter.ToString();
		return this.myLab;
	}

	public void Add(string text, string colorPrefix, float stayDuration)
	{
		if (!base.enabled)
		{
			return;
		}
		HUDSprite.Entry entry = this.Create();
		entry.stay = stayDuration;
		entry.label.SetText(text, colorPrefix, 0);
		base.gameObject.SetActive(true);
	}

	private void Update()
	{
		float realtimeSinceStartup = Time.realtimeSinceStartup;
		Keyframe[] keys = this.offsetCurve.keys;
		Keyframe[] keys2 = this.alphaCurve.keys;
		Keyframe[] keys3 = this.scaleCurve.keys;
		float time = keys[keys.Length - 1].time;
		float time2 = keys2[keys2.Length - 1].time;
		float time3 = keys3[keys3.Length - 1].time;
		// With the default curves the last keys are at 3, 3 and 0.25 seconds, so the label hides
		// once more than 3 seconds have passed since movementStart.
		float totalEnd = Mathf.Max(time3, Mathf.Max(time, time2));
		HUDSprite.Entry entry = this.myLab;
		// Negative while the stay period lasts.
		float elapsed = realtimeSinceStartup - entry.movementStart;
		entry.offset = this.offsetCurve.Evaluate(elapsed);
		entry.label.uiWidget.alpha = this.alphaCurve.Evaluate(elapsed);
		if (elapsed > totalEnd)
		{
			base.gameObject.SetActive(false);
		}
		// Scale is timed from creation, not from movementStart, so it grows in during the stay;
		// the clamp keeps it above zero.
		float scale = this.scaleCurve.Evaluate(realtimeSinceStartup - entry.time);
		if (scale < 0.001f)
		{
			scale = 0.001f;
		}
		entry.label.uiWidget.cachedTransform.localScale = new Vector3(scale, scale, scale);
	}
}
