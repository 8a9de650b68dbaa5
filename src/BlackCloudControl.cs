/*
 * Plays a cloud transition: the background sprite loads, the object is shown and its scale tween
 * restarts. A one-shot finish handler then reports back to the caller. Init only preloads the
 * background.
 */
using UnityEngine;

public class BlackCloudControl : MonoBehaviour
{
    public TweenScale tweenScale;
    public UIBackground uiBG;

    public void Play(OnBack onFinish)
    {
            // The handler is added as one-shot, so each Play call runs onFinish at most once, and
            // repeated Play calls do not stack handlers.
            EventDelegate.Add(tweenScale.onFinished, delegate()
            {
                if (onFinish != null)
                    onFinish();
            }, true);

            uiBG.LoadDynamicSprite(MonoMainScene.mono, delegate
            {
                // The object is activated and the tween restarted only after the sprite has loaded
                // and a short timer of 50 has run.
                GTimer.AddTimer(MonoMainScene.mono, 50, delegate(object obj)
                {
                    gameObject.SetActive(true);
                    tweenScale.ResetToForward();
                });
            });
    }

    public void Init()
    {
        uiBG.LoadDynamicSprite(MonoMainScene.mono, delegate
        {

        });
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
