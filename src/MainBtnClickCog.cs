/*
 * Bottom main-screen button that forwards its click, tagged with its MainBtnType, to the shared
 * MainBtnCog. It also shows or hides a "new" marker from NewStateMgr whenever the global new-state
 * event fires. It subscribes to that event only while enabled.
 */
using UnityEngine;

/// <summary>
/// 主界面底部按钮组件
/// </summary>
public class MainBtnClickCog : MonoBehaviour
{
    /// <summary>
    /// 按钮类型
    /// </summary>
    public MainBtnType btnType;

    /// <summary>
    /// 主按钮组件
    /// </summary>
    public MainBtnCog mainBtn;

    /// <summary>
    /// 新状态显示
    /// </summary>
    public GameObject newStateShow;

    private void OnEnable()
    {
        // Subscribe first, then set the marker once, because the event only reports later changes.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
        if (newStateShow != null)
        {
            newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(this));
        }
    }

    private void OnDisable()
    {
        // Unsubscribing here keeps disabled or destroyed buttons from receiving new-state updates.
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    private void OnRefreshState(object obj)
    {
        if (newStateShow != null)
        {
            newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(this));
        }
    }

    private void OnClick()
    {
        mainBtn.OnClickBtn(btnType);
    }
}
