/*
 * Animates an experience bar's fill. Load sets the starting fill, and Up tweens from it to a new
 * rate over 0.5. UpLv first fills the bar to full, then tweens from zero to the new rate and calls
 * onBack as that second tween starts. OldRate takes the new rate when the first tween of either
 * animation finishes.
 */
using UnityEngine;

public class UIUpLv : MonoBehaviour
{
    #region//模块对象

    /// <summary>
    /// 经验节点
    /// </summary>
    public UISprite uiBar;

    #endregion

    #region//数据

    private float OldRate;

    #endregion

    /// <summary>
    /// 载入
    /// </summary>
    public void Load(float OldRate)
    {
        uiBar.fillAmount = OldRate;

        this.OldRate = OldRate;
    }

    public void Up(float NewRate)
    {
        UITweenValue sliderTween = UITweenValue.Begin(uiBar, 0.5f, (factor) =>
        {
            // For example, with OldRate 0.4 and NewRate 0.9, factor 0.5 gives 0.4 + 0.5 * 0.5 =
            // 0.65.
            uiBar.fillAmount = OldRate + (NewRate - OldRate) * factor;
        });

        EventDelegate.Add(sliderTween.onFinished, () => { OldRate = NewRate; }, true);
    }

    public void UpLv(float NewRate, OnBack onBack)
    {
        UITweenValue sliderTween = UITweenValue.Begin(uiBar, 0.5f, (factor) =>
        {
            uiBar.fillAmount = OldRate + (1 - OldRate) * factor;
        });

        EventDelegate.Add(sliderTween.onFinished, () => 
            {
                UITweenValue.Begin(uiBar, 0.5f, (factor) =>
                {
                    // The second stage starts from empty: OldRate 0.7 and NewRate 0.3 animate 0.7
                    // to 1, then 0 to 0.3.
                    uiBar.fillAmount = NewRate * factor;
                });
                if (onBack != null)
                    onBack();
                OldRate = NewRate; 
            }, true);
    }
}
