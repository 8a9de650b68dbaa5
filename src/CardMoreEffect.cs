/*
 * Plays a group of card effects and then a main effect. The first entry of CardEffects sets the
 * timing: the others start at once without callbacks. When the first one ends, the main effect
 * starts and onMoreBack runs, while onFinish goes to the main effect.
 */
using UnityEngine;

public class CardMoreEffect : MonoBehaviour
{
    public EffectControl[] CardEffects;
    public EffectControl MainEffect;

    public void Load(OnBack onFinish)
    {
        if (MainEffect != null)
        {
            MainEffect.Load(onFinish);
        }
    }

    public void SetPlay(bool hasDlt, OnBack onMoreBack, OnBack onFinish = null)
    {
        // If CardEffects is null or empty, nothing plays and neither callback runs.
        if (CardEffects != null && CardEffects.Length > 0)
        {
            for (int i = 1; i < CardEffects.Length; i++)
            {
                // On the WP platform the extra effects are drawn at double scale.
                if (Global.platform == SysPlatform.WP)
                {
                    CardEffects[i].transform.localScale = new Vector3(2, 2, 1);
                }
                CardEffects[i].SetPlay(hasDlt, false, null);
            }
            CardEffects[0].SetPlay(hasDlt, false, () =>
            {
                if (Global.platform == SysPlatform.WP && MainEffect != null && MainEffect.name != "eftCardWake")
                {
                    MainEffect.transform.localScale = new Vector3(2, 2, 1);
                }
                if (MainEffect != null)
                {
                    MainEffect.SetPlay(hasDlt, true, onFinish);
                }
                if (onMoreBack != null)
                {
                    onMoreBack();
                }
            });
        }

    }

    public void OnDisable()
    {
        if (MainEffect != null)
        {
            MainEffect.Close();
        }
    }
}
