/*
 * Shows the crit multiplier badge on a reward line, only for the multipliers 2, 3, 5 and 10.
 */
using UnityEngine;

public class RewardCritCog : MonoBehaviour
{
    public UISprite crShow;
    public TweenPosition moveTween;
    public TweenAlpha alphaTween;

    OnBack _onBack;

    void Awake()
    {
        moveTween.onFinished.Add(new EventDelegate(OnFinish));
    }

    /// <summary>
    /// For a listed multiplier the callback waits until the move tween finishes; any other value, 1
    /// included, calls it at once and hides the badge.
    /// </summary>
    public void Show(int cr, OnBack onBack)
    {
        switch (cr)
        {
            case 2:
            case 3:
            case 5:
            case 10:
                crShow.spriteName = "任务_" + cr + "倍暴击";
                _onBack = onBack;


                moveTween.ResetToBeginning();
                moveTween.PlayForward();

				alphaTween.ResetToBeginning();
				alphaTween.PlayForward();

                gameObject.SetActive(true);
                break;
            default:
                if (onBack != null) { onBack(); }
                gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Sets the badge for the same multipliers, with no tweens and no callback; it is used when a
    /// line copies another line.
    /// </summary>
    public void SetCr(int cr)
    {
        switch (cr)
        {
            case 2:
            case 3:
            case 5:
            case 10:
                crShow.spriteName = "任务_" + cr + "倍暴击";
                gameObject.SetActive(true);
                break;
            default:
                gameObject.SetActive(false);
                break;
        }

    }

    void OnFinish()
    {
        if (_onBack != null) { _onBack(); }
    }
}
