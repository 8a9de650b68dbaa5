/// <summary>
/// Plays a view's show/hide tweens (UIOneTween: one tween, UIListTween: all tweens of an object).
/// onBack runs once when the tween has finished.
/// </summary>
public interface UITweenBehavior
{
    /// <summary>
    /// Plays forward to show or in reverse to hide; onBack may be left out.
    /// </summary>
    void Show(bool isShow, OnBack onBack = null);

    /// <summary>
    /// With isReset the tween first jumps back to its start.
    /// </summary>
    void Show(bool isShow, bool isReset, OnBack onBack = null);
}
