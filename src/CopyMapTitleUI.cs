/*
 * Title bar showing the user's sp, gold and money, plus lingyu points in the copy view or shentong
 * points on the task map. While enabled, it subscribes to user updates and queues a redraw on
 * MonoMainScene.mainCallBack instead of redrawing inside the event.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;

public class CopyMapTitleUI : UIBase
{
    public GameObject shentongShow;
    public GameObject lingyuShow;

    public UILabel userSp;
    public UILabel shentong;
    public UILabel lingyu;
    public UILabel userGold;
    public UILabel userMoney;

    public GameObject btnGold;
    public GameObject btnMoney;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
        Global.GetInstance().Event_UserUpdate.add(OnUpdateUser);
        // Handlers are assigned rather than added, so re-enabling does not stack them.
        UIEventListener.Get(btnGold).onClick = (obj) => 
        {
            InfoUIHelper.ShowAddGold();
        };
        UIEventListener.Get(btnMoney).onClick = (obj) =>
        {
            InfoUIHelper.BuySilver(null);
        };
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Unsubscribing here pairs with the subscription made in OnEnable.
        Global.GetInstance().Event_UserUpdate.remove(OnUpdateUser);
    }

    private void OnUpdateUser(object obj)
    {
        MonoMainScene.mainCallBack.Add(new MainCallEvent(null, OnRefresh));
    }

    private void OnRefresh(object obj)
    {
        Refresh();
    }

    private void Refresh()
    {
        User user = Global.GetInstance().user;
        userSp.text = user.sp.ToString();
        userGold.text = user.ToAllGoldString();
        userMoney.text = user.ToMoneyString();

        // When neither state applies, both panels keep their previous visibility.
        if (Global.GetInstance().gamewindowstate == GameWindowState.Copy)
        {
            lingyuShow.SetActive(true);
            shentongShow.SetActive(false);

            lingyu.text = user.lingYuPoint.ToString();
        }
        else if (NewGameHelper.IsLockToTaskMap() || Global.GetInstance().gamewindowstate == GameWindowState.TaskMap)
        {
            lingyuShow.SetActive(false);
            shentongShow.SetActive(true);

            shentong.text = user.shenTongPoint.ToString();
        }
    }
}
