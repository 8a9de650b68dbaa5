/*
 * Fades a black background in and out through a tween, creating a UIOneTween on spriteBlackBG when
 * none is assigned.
 */
using UnityEngine;

public class UIBigSpaceBlackBG : MonoBehaviour
{
	public UITweenBehavior TweenBehavior;
	public UISprite spriteBlackBG;
	
	public void SetPlay()
	{
		base.gameObject.SetActive(true);
		if (this.TweenBehavior == null)
		{
			this.TweenBehavior = new UIOneTween(this.spriteBlackBG.gameObject);
		}
		this.TweenBehavior.Show(true, null);
	}
	
	public void Close(OnBack onBack)
	{
		if (this.TweenBehavior == null)
		{
			this.TweenBehavior = new UIOneTween(this.spriteBlackBG.gameObject);
		}
		// The object is deactivated and onBack is called only after the fade-out tween completes.
		this.TweenBehavior.Show(false, delegate
		{
			base.gameObject.SetActive(false);
			if (onBack != null)
			{
				onBack.Invoke();
			}
		});
	}
}
