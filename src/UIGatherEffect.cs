/*
 * Plays the gather animation and activates the object. The animation's finish hook, replaced on
 * each call, hides the object and then runs the caller's callback.
 */
using UnityEngine;

public class UIGatherEffect : MonoBehaviour {

    public Animation gatherEffect;

    public void SetPlay( OnBack onFinish )
    {
        gatherEffect.Play();
        gameObject.SetActive(true);
        UIAnimationEvent.Get(gatherEffect.gameObject).onFinish = () =>
        {
            Close();
            if (onFinish != null) {
                onFinish();
            }
        };
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
