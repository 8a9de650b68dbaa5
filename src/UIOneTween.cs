/*
 * Drives a single UITweener on a GameObject: the first one found, or, with DefGroup nonzero, the
 * first whose tweenGroup matches. The choice is cached on first access, so DefGroup must be set
 * before MTweens, Show or Stop is used. Show can attach a one-shot finish callback and plays
 * forward or in reverse.
 */
using UnityEngine;
/// <summary>
/// 一个UIwaker单一动画
/// </summary>
public class UIOneTween : UITweenBehavior 
{
    public GameObject go;
    public OnBack onBack;
    public UIOneTween(UIBase mono)
    {
        go = mono.gameObject;
    }
    public UIOneTween(GameObject go)
    {
        this.go = go;
    }
    private UITweener mTweens;
    public int DefGroup = 0;
    public UITweener MTweens
    {
        get
        {
            if (mTweens == null)
            {
                // If no tweener has the group, mTweens stays null and the search repeats on every
                // access.
                if (DefGroup != 0)
                {
                    UITweener[] ts = go.GetComponents<UITweener>();
                    for (int i = 0; i < ts.Length; i++)
                    {
                        if (ts[i].tweenGroup == DefGroup)
                        {
                            mTweens = ts[i];
                            break;
                        }
                    }
                }
                else
                {
                    mTweens = go.GetComponent<UITweener>();
                }
            }
            return mTweens;
        }
    }
    public void Show(bool isShow, OnBack onBack = null)
    {
        Show(isShow,false,onBack);
    }
    public void Stop()
    {
        if (MTweens != null)
        {
            MTweens.Stop();
        }
    }
    public void Show(bool isShow,bool isReset, OnBack onBack = null)
    {
        if(MTweens != null)
        {
            // Without a callback, the onFinished list is cleared. This drops any one-shot
            // callbacks still attached from earlier Show calls on this tweener, including ones
            // made through other wrappers.
            if (onBack != null)
            {
                EventDelegate.Add(MTweens.onFinished, delegate { onBack(); }, true);
            }
            else
            {
                MTweens.onFinished.Clear();
            }
            // The reset happens before play in both directions, unlike UIListTween, where only
            // forward play resets.
            if (isReset)
            {
                MTweens.ResetToForward(isShow);
            }
            if (isShow)
            {
                MTweens.PlayForward();
            }
            else
            {
                MTweens.PlayReverse();
            }

        }
    }


    public static UIOneTween Load(GameObject go)
    {
        UIOneTween tw = new UIOneTween(go);
        return tw;
    }
    public static UIOneTween Show(GameObject go, bool isShow, OnBack onBack = null)
    {
        UIOneTween tw = Load(go);
        tw.Show(isShow, onBack);
        return tw;
    }
}
