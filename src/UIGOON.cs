/*
 * Shows a prompt that pulses with a scale tween while visible. Clicking the prompt calls the
 * onBack field.
 */
using UnityEngine;

public class UIGOON : UIBase
{
    public UISprite uiLabel;
    public OnBack onBack;
    public TweenScale tScale;

    public void Start()
    {
        uiLabel.alpha = 0;
        TweenBehavior = new UIOneTween(this);
    }

    public override void Show(bool isShow, OnBack onBack)
    {
        if (isShow)
        {
           
            // The onBack here is the parameter, not the field. The pulse starts only after the
            // show animation completes; on hide it stops before the hide animation.
            base.Show(isShow, () =>
            {
                PlayPingPang(true);
                if (onBack != null) onBack();
            });
        }
        else
        {
            PlayPingPang(false);
            base.Show(isShow, onBack);
        }
    }

    public void Init(bool Show)
    {
        uiLabel.alpha = Show ? 1 : 0;
    }

    private void OnClick()
    {
        if (onBack != null)
        {
            onBack();
        }
    }

    public void PlayPingPang(bool isShow)
    {
        if (isShow)
        {
            tScale.enabled = true;
            tScale.PlayForward();
        }
        else
        {
            tScale.enabled = false;
        }
    }
}
