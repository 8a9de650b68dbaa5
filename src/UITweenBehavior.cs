/// <summary>
/// Plays a view's show/hide tweens (UIOneTween: one tween, UIListTween: all tweens of an object).
/// onBack runs once when the tween has finished.
/// </summary>
public interface UITweenBehavior
{
    /// <summary>
    /// Plays forward to show or in reverse to hide, without a callback.
    /// </summary>
    void Show(bool isShow)
    {
        Show(isShow, null);
    }

    void Show(bool isShow, OnBack onBack);

    /// <summary>
    /// With isReset the tween first jumps back to its start.
    /// </summary>
    void Show(bool isShow, bool isReset, OnBack onBack);
}
