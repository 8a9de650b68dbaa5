/*
 * Plays a timed collect action. While enabled it locks input through SetShowLock, fills a progress
 * bar in steps, then reports the collection to the server and hides itself. Disabling releases the
 * lock, cancels any running timer and asks taskMapUI to resume automatic task movement.
 */
using UnityEngine;

public class CollectUI : MonoBehaviour
{
    private const int MAX_COLLECT_TIME = 50;
    public TaskMapUI taskMapUI;
    public UISprite progressBar;
    public string collectName;
    private GTimer _timer;
    /// <summary>
    /// Fill added per update; 50 updates of 0.02 add up to a full bar of 1.0, matching
    /// MAX_COLLECT_TIME.
    /// </summary>
    private static float COLLECT_NUM = 0.02f;

    private void OnEnable()
    {
        Global.GetInstance().SetShowLock(true);
        StartCollect();
    }

    private void OnDisable()
    {
        Global.GetInstance().SetShowLock(false);
        if (_timer != null)
        {
            _timer.DelThis();
            _timer = null;
        }
        taskMapUI.CheckAutoMoveTask();
    }

    private void StartCollect()
    {
        if (_timer != null)
        {
            // An earlier timer is removed first so two timers never drive the bar at once.
            _timer.DelThis();
            _timer = null;
        }
        progressBar.fillAmount = 0f;
        _timer = GTimer.AddTimer(MonoMainScene.mono, 100, MAX_COLLECT_TIME, OnUpdateCollect, OnFinishCollect);
    }

    private void OnUpdateCollect(object obj)
    {
        progressBar.fillAmount += COLLECT_NUM;
    }

    private void OnFinishCollect(object obj)
    {
        UIAlter.Open();
        NetManager.TaskCollect(MonoMainScene.mono, receive =>
        {
            if (!receive.isComplate)
            {
                UIAlter.OpenFail();
                // On failure, the retry click reloads the task list and refreshes the map before
                // showing the message.
                UIAlter.onClick = () => Global.GetInstance().usertask.LoadUserTask(MonoMainScene.mono, loadok =>
                {
                    taskMapUI.RefreshTask();
                    UIAlter.ShowInfo("接任务失败,请重试");
                });
            }
            else
            {
                MonoMainScene.RewardUI.AddInfo("[00FFFF]" + collectName + "[-]x1");
                UIAlter.Close();
            }
            // Hiding happens in both outcomes and triggers OnDisable, which releases the lock.
            gameObject.SetActive(false);
        });
    }
}
