/*
 * Shows the server clock as 24-hour HH:mm, updated by an OTimer with a 1000 interval while
 * enabled.
 */
using UnityEngine;

public class SysTimeCog : MonoBehaviour
{
    public UILabel systime;
    private OTimer _timer;

    private void OnUpdateTime(object obj)
    {
        systime.text = GameHeartMgr.GetInstance().ServerTime.ToString("HH:mm");
    }

    private void OnEnable()
    {
        // The timer is created once and reused; enabling just restarts it, and the label is set at
        // once rather than waiting for the first tick.
        if (_timer == null)
        {
            _timer = new OTimer(MonoMainScene.mono, 1000);
            _timer.onTimer.add(OnUpdateTime);
        }
        _timer.Start();
        systime.text = GameHeartMgr.GetInstance().ServerTime.ToString("HH:mm");
    }

    private void OnDisable()
    {
        _timer.Stop();
    }
}
