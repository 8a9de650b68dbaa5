/*
 * Runs the level-up overlay after a battle. Load shows the mask and account panel, then after 10
 * frames and an AniTime timer hands the current level to UILvUpAccout. Close hides the overlay and
 * resets the child for the next use. LoadImg preloads the two backgrounds.
 */
using UnityEngine;

public class UILvUpControl : UIBase
{
    public UIPanel panel;
    public UILvUpAccout uiLvUp;
    public int AniTime;
    public UIBackground lvbg;
    public UIBackground lvSpriteBG;
    private OnBack onLvUpBack;

    public GameObject battleAccount;
    public GameObject goMask;

    private bool hasReset;
    private UIListTween uiListTween;

    public void Load(OnBack onFinish,OnBack onBack)
    {
        
        // A new tween controller is made on every Load, and the panel alpha is set back to 1 so
        // the overlay is visible again.
        TweenBehavior = new UIOneTween(this);
        panel.alpha = 1f;
        onLvUpBack = onBack;
        ShowInfo();
        goMask.SetActive(true);
        battleAccount.SetActive(true);

        MonoMainScene.FrameUpdate(10, delegate
        {
            GTimer.AddTimer(MonoMainScene.mono, AniTime, delegate(object obj)
            {
                // If the account panel's scale is outside 0.9 to 1.1 when the timer fires, it
                // snaps to 1.
                if (battleAccount.transform.localScale.x > 1.1f || battleAccount.transform.localScale.x < 0.9f)
                {
                    battleAccount.transform.localScale = new Vector3(1, 1);
                }
                uiLvUp.Load(Global.GetInstance().user.lv, onLvUpBack);
            });
        });
    }

    public void LoadImg()
    {
        // Both backgrounds reload if either texture is missing. In the overload, onBack waits only
        // for lvbg, or runs at once when both are already loaded.
        if (lvbg.BGTexture == null || lvSpriteBG.BGTexture == null)
        {
            lvbg.LoadDynamicSprite(MonoMainScene.mono);
            lvSpriteBG.LoadDynamicSprite(MonoMainScene.mono);
        }
    }

    public void LoadImg(OnBack onBack)
    {
        if (lvbg.BGTexture == null || lvSpriteBG.BGTexture == null)
        {
            lvbg.LoadDynamicSprite(MonoMainScene.mono, onBack);
            lvSpriteBG.LoadDynamicSprite(MonoMainScene.mono);
        }
        else
        {
            if (onBack != null)
                onBack();
        }
    }
    
   
    void CKBind()
    {
        
     
        UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
        {
            Debug.Log("点击背景");
            onLvUpBack();
        };
    }

    private void ShowInfo()
    {
        // hasReset starts false, so the account tween replays only on a Load that follows Close.
        if (hasReset)
        {
            if (uiListTween == null)
            {
                uiListTween = UIListTween.Load(battleAccount);
                
                uiListTween.Show(true, true);
            }
            else
            {
                uiListTween.Show(true, true);
            }
            hasReset = false;
        }
    }


    public void Close(OnBack onBack = null)
    {
        hasReset = true;
        // From level 40, both backgrounds display automatically; below it, only lvSpriteBG does.
        if (Global.GetInstance().user.lv >= 40)
        {
            lvbg.AutoDisplay = true;
            lvSpriteBG.AutoDisplay = true;
        }
        else
        {
            lvbg.AutoDisplay = false;
            lvSpriteBG.AutoDisplay = true;
        }
        // The child panel, mask and account panel are turned off only after the hide animation
        // completes, and onBack runs last.
        Show(false, delegate()
        {
            uiLvUp.Close();
            goMask.SetActive(false);
            battleAccount.SetActive(false);
            if (onBack != null)
                onBack();
        });
    }
}
