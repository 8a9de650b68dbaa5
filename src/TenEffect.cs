/*
 * Wraps the main reward effect. SetPlay creates a one-shot tween on first use, scales the effect
 * and plays it. When the effect ends, it activates the sprite animation a frame later, runs the
 * tween, and then calls onFinish. Close stops the tween and restores full alpha.
 */
using UnityEngine;
using System.Collections;

public class TenEffect:MonoBehaviour
{
    public EffectControl MainEffect;

    public UIWidget uiWidget;
    private UIOneTween uiTween;
    public void Load(OnBack onFinish)
    {
        MainEffect.Load(onFinish);
    }
    public void SetPlay(bool hasDlt, OnBack onFinish)
    {
        if (uiTween == null)
        {
            uiTween = UIOneTween.Load(this.gameObject);
        }
        var scale = Global.GetInstance().RootScale;
        var size = 2.5f;
        // The base size of 2.5 is corrected by the root's aspect. For example, root scale (1, 0.8)
        // gives 2.5 / 0.8 * 1 = 3.125.
        if (scale.y != scale.x)
        {
            size = size / scale.y * scale.x;
        }
        MainEffect.gameObject.transform.localScale = new Vector3(size, size);
        MainEffect.SetPlay(hasDlt, false, () =>
        {
            //特效播放完成。
            if (MainEffect.spriteAnimation != null)
            {
                // The coroutine is started on MonoMainScene.mono, so it belongs to that behaviour
                // rather than this one.
                MonoMainScene.mono.StartCoroutine(OnUpdateActiveList());
            }
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }
    IEnumerator OnUpdateActiveList()
    {
        //等一帧
        yield return new WaitForEndOfFrame();
        MainEffect.spriteAnimation.gameObject.SetActive(true);
        uiTween.Show(true, null);         
    }
    /// <summary>
    /// uiTween is created only by SetPlay, so SetPlay must have run before Close.
    /// </summary>
    public void Close()
    {
        uiTween.Stop();
        uiWidget.alpha = 1f;
    }

}
