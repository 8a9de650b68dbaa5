/*
 * Starts the Animation and keeps the "CloudMove" clip at real-time speed whatever Time.timeScale
 * is, and applies this again each time the speed button fires.
 */
using UnityEngine;

public class UIAnimationControl : MonoBehaviour 
{
	public UnityEngine.Animation animation;

	public UIBtnSpeed btnSpeed;

	void Start()
	{
		btnSpeed.onBack = new OnBack(SetPlay);
		SetPlay();
	}

	public void SetPlay()
	{
		animation.Play();
		// Dividing by timeScale cancels the global scaling; for example, a timeScale of 2 gives a
		// speed of 0.5.
		animation["CloudMove"].speed = 1f / Time.timeScale;
	}
}
