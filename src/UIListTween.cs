/*
 * Wraps all UITweener components on one GameObject so they play forward or in reverse together.
 * The component list is fetched on first use and cached, so tweeners added later are not seen. The
 * static Load and Show create a fresh wrapper on each call.
 */
using UnityEngine;

public class UIListTween : UITweenBehavior
{
    public GameObject go;

    public UIListTween(UIBase mono)
    {
        go = mono.gameObject;
    }
    public UIListTween(GameObject go)
    {
        this.go = go;
    }
    private UITweener[] mTweens;
    public UITweener[] MTweens
    {
        get
        {
            if (mTweens == null)
            {
                mTweens = go.GetComponents<UITweener>();
            }
            return mTweens;
        }
    }
    public void Show(bool isShow, OnBack onBack = null)
    {
        Show(isShow, false, onBack);
    }
    public void Reset(bool isShow)
    {
        if (MTweens != null)
        {
            for (int i = 0; i < MTweens.Length; i++)
			    MTweens[i].ResetToForward(isShow);
        }
    }
    public void Show(bool isShow, bool isReset, OnBack onBack = null)
    {
        if (MTweens != null)
        {
            UITweener ui;
            bool hasAdd = false;
            for (int i = 0; i < MTweens.Length; i++)
            {
                ui = MTweens[i];
                // The finish callback goes only on the first tween whose style is Once, and it is
                // added as a one-shot. If no tween has that style, onBack never runs.
                if (onBack != null && !hasAdd && ui.style == UITweener.Style.Once) 
                {
                    
				    hasAdd = true;
				    EventDelegate.Add(ui.onFinished, delegate{
					    onBack();
				    }, true);

			    }
                if (isShow)
                {
                    // isReset rewinds each tween to its start before it plays forward; the reverse
                    // path never resets.
                    if (isReset)
                    {
                        ui.ResetToForward(isShow);
                    }
                    ui.PlayForward();
                }
                else
                {
                    ui.PlayReverse();
                }
            }
        }
    }


    public static UIListTween Load(GameObject go)
    {
        UIListTween tw = new UIListTween(go);
        return tw;
    }
    public static UIListTween Show(GameObject go, bool isShow, OnBack onBack)
    {
        UIListTween tw = Load(go);
        tw.Show(isShow, onBack);
        return tw;
    }
}
