/*
 * Plays one floating combat number: sets the label's text, colour prefix and depth, then plays the
 * animation clip named after the BeNumType value. It hides itself when the animation's finish
 * event fires, and that inactive state is what marks it free for reuse in UIBeNumber.
 */
using UnityEngine;

public class NumSprite : MonoBehaviour
{
	public UILableSprite label;
	public Animation aniCurve;
	private UIAnimationEvent aniEvent;
	private int labelDepth;
	
	public void Play(string text, string colorPrefix, int depth)
	{
		this.Play(text, colorPrefix, BeNumType.BeNum, depth);
	}
	
	public void Play(string text, string colorPrefix, BeNumType type, int depth)
	{
		this.labelDepth = depth;
		base.gameObject.SetActive(true);
		this.label.SetText(text, colorPrefix, this.labelDepth);
		this.label.gameObject.SetActive(true);
		if (this.aniEvent == null)
		{
			// The event component is fetched once, and its finish callback is replaced on every
			// play.
			this.aniEvent = UIAnimationEvent.Get(this.aniCurve.gameObject);
		}
		this.aniEvent.onFinish = new OnBack(this.OnFinish);
		this.aniCurve.CrossFadeQueued(type.ToString(), 0.1f, QueueMode.PlayNow);
	}
	
	public void OnFinish()
	{
		base.gameObject.SetActive(false);
	}
}
