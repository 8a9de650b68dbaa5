/*
 * Displays one daily activity or task row and its action buttons for the DayTaskUI that owns it.
 * SetInfo stores the entry and redraws the name, description, progress and reward text from it. It
 * then picks which button or marker to show from the entry's state. Claiming is delegated back to
 * mainUI. The go button, shown only for tasks with a linked dialog, opens that dialog and hides
 * the HuangGong main UI.
 */
using UnityEngine;

public class DayTaskItemCog : UIListItemMove
{
    public DayTaskUI mainUI;
    public UILabel taskName;
    public UILabel taskInfo;
    public UILabel taskRate;
    public UILabel taskReward;
    public GameObject goBtn;
    public GameObject getRewardBtn;
    public GameObject noFinish;
    public GameObject finished;
    IDayActive _dayActive;
    void Awake()
    {
        UIEventListener.Get(goBtn).onClick = OnGo;
        UIEventListener.Get(getRewardBtn).onClick = OnGetReward;
    }

    /// <summary>
    /// Runs the base cleanup before destroying the row's object.
    /// </summary>
    public override void DelThis()
    {
        base.DelThis();
        Destroy(gameObject);
    }

    void OnGo(GameObject obj)
    {
        // Only task entries carry a linked dialog; other entry types do nothing here.
        if (_dayActive is TaskInfo)
        {
            TaskInfo _taskInfo = _dayActive as TaskInfo;
            MonoMainScene.GetNowScene<GameMainScene>().OpenUIEx(_taskInfo.TaskData.taskLinkDlg);
            MonoMainScene.GetNowScene<GameMainScene>().SetHuangGongUIShow(false);
        }
    }

    void OnGetReward(GameObject obj)
    {
        mainUI.OnGetReward(_dayActive);
    }

    public void SetInfo(IDayActive dayactive)
    {
        this._dayActive = dayactive;
        Refresh();
    }

    void Refresh()
    {
        taskName.text = _dayActive.GetName();
        taskInfo.text = _dayActive.GetIntro();
        taskRate.text = _dayActive.GetProcess();
        taskReward.text = _dayActive.GetReward();
        RefreshBtn();
    }

    void RefreshBtn()
    {
        // The go button is hidden by default. It is shown again only for an unfinished task with a
        // link, where it replaces the not-finished marker. States not listed leave the other
        // widgets as they were.
        goBtn.SetActive(false);
        switch (_dayActive.GetState())
        {
            case DayActiveState.Geting:
                getRewardBtn.SetActive(false);
                noFinish.SetActive(true);
                finished.SetActive(false);
                if (_dayActive is TaskInfo)
                {
                    TaskInfo _taskInfo = _dayActive as TaskInfo;
                    if (_taskInfo.TaskData.hasTaskLink)
                    {
                        goBtn.SetActive(true);
                        noFinish.SetActive(false);
                    }
                }
                break;
            case DayActiveState.CanGet:
                getRewardBtn.SetActive(true);
                noFinish.SetActive(false);
                finished.SetActive(false);
                break;
            case DayActiveState.Geted:
                getRewardBtn.SetActive(false);
                noFinish.SetActive(false);
                finished.SetActive(true);
                break;
        }
    }
}
