/*
 * Turns a button into a countdown. Begin disables the collider, shows the seconds left in labTime
 * and ticks once per second through a GTimer until zero, then restores the saved label text,
 * re-enables the collider and calls onBack. Stop pauses the timer; Close deletes it, and OnDisable
 * calls Close when AutoDisable is set.
 */
using UnityEngine;
using signal.osnet.signals;
public class UIBtnWatch : UIBase
{
    /// <summary>
    /// 状态显示文本
    /// </summary>
    public UILabel labTime;
    /// <summary>
    ///原显示文本
    /// </summary>
    private string _name;
    /// <summary>
    /// 时间结束后自动销毁
    /// </summary>
    public bool AutoDisable;
    private GTimer gTimer;
    private int Second = 0;

    public void Begin(MonoBehaviour mono, int Second, OnBack onBack = null)
    {
        _name = labTime.text;
        labTime.text = Second.ToString();
        collider.enabled = false;
        this.Second = Second;
        if (gTimer != null)
        {
            gTimer.Start();
        }
        else
        {
            gTimer = GTimer.AddTimer(mono, 1000, new Signal.listen(obj =>
            {
                this.Second--;
                // Checked after decrementing, so Begin(mono, 3) shows 3, then 2, then 1, and
                // restores the label on the third tick; a Second of 0 or less also ends on the
                // first tick.
                if (this.Second < 1)
                {
                    labTime.text = _name;
                    collider.enabled = true;
                    if (gTimer != null)
                    {
                        gTimer.Stop();
                    }
                    if (onBack != null)
                    {
                        onBack();
                    }
                }
                else
                {
                    labTime.text = this.Second.ToString();
                }
            }), true);
        }
    }
    /// <summary>
    /// 战斗结束时，停止读秒
    /// </summary>
    public void Stop()
    {
        if (gTimer != null)
        {
            gTimer.Stop();
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (AutoDisable)
        {
            Close();
        }
    }

    /// <summary>
    /// 必须在适当时机Close,否则会影响其他使用
    /// </summary>
    public void Close()
    {
        if (gTimer != null)
        {
            gTimer.DelThis();
            gTimer = null;
        }
    }
}
