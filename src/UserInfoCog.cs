/*
 * Drives the player info bar: name, gold, money, level, VIP level, stamina bar and head icon, plus
 * buttons for pay, daily reward, mail, VIP details and activities. While enabled it listens for
 * user and new-state events. A user update only sets a flag, and the redraw happens in the next
 * Update, so several updates in one frame cause one Refresh. Red-dot tips for mail, daily reward
 * and activities come from NewStateMgr. Once the activities button is clicked, its tip stays
 * hidden for the rest of the session through a static flag shared by every instance.
 */
using UnityEngine;

public class UserInfoCog : MonoBehaviour
{
    public UILabel username;

    public UILabel gold;

    public UILabel money;

    public UILabel lv;

    public UISprite headimg;

    public UIAtlas uiCardAlter;

    public UISprite sp;

    public UILabel vipLv;

    public UILabel spText;

    public GameObject newStateShow;

    public GameObject vipShow;

    public GameObject emailBtn;

    public GameObject infoBtn;

    public UserExInfoCog exInfoShow;

    public GameObject VIPBtn;

    public GameObject ActivitiesBtn;

    public GameObject ActivitiesTips;

    private static bool IsClickActivities = false;

    /// <summary>
    /// 是否需要更新界面
    /// </summary>
    private bool _bRefresh;

    public GameObject btnGold;
    public GameObject btnMoney;
    public GameObject btnDay;
    public GameObject dayTips;
    public GameObject btnPay;
    void Awake()
    {
        // The info button uses onPress, so the extra user info shows only while the button is held
        // and hides again on release.
        UIEventListener.Get(infoBtn).onPress = OnClickShowInfo;
        UIEventListener.Get(VIPBtn).onClick = OnClickVIP;
        UIEventListener.Get(ActivitiesBtn).onClick = OnClickActivities;
        UIEventListener.Get(btnPay).onClick = (obj) =>
        {
			InfoUIHelper.ShowAddGold();
        };
        UIEventListener.Get(btnDay).onClick = (obj) =>
        {
            InfoUIHelper.ShowDayReward();
        };

        UIEventListener.Get(emailBtn).onClick = (obj) =>
        {
            GameMainScene maincom = MonoMainScene.GetNowScene<GameMainScene>();
            if (maincom != null)
            {
                maincom.SetEmailUIShow(true);
            }
        };
    }


    void Start()
    {
    }

    void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps hidden instances from handling
        // these events.
        Global.GetInstance().Event_UserUpdate.add(OnUpdateUser);
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
        Refresh();
    }

    void OnDisable()
    {
        Global.GetInstance().Event_UserUpdate.remove(OnUpdateUser);
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    void OnClickShowInfo(GameObject obj, bool bPress)
    {
        exInfoShow.gameObject.SetActive(bPress);
    }

    void OnClickVIP(GameObject obj)
    {
        InfoUIHelper.ShowVIPDes(Global.GetInstance().user.viplv);
    }

    void OnClickActivities(GameObject obj)
    {
        MonoMainScene.GetNowScene<GameMainScene>().SetActivityNoteUIShow(true);
        if (!IsClickActivities)
        {
            IsClickActivities = true;
            ActivitiesTips.SetActive(false);
        }
    }

    void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.NewEmail));
        dayTips.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayReward));
        // After the first activities click, this tip is never shown again by this path or by
        // Refresh.
        if (!IsClickActivities)
        {
            ActivitiesTips.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.ActivitiesTips));
        }
    }

    void Update()
    {
        if (_bRefresh)
        {
            _bRefresh = false;
            Refresh();
        }
    }

    void OnUpdateUser(object obj)
    {
        _bRefresh = true;
    }

    public void Refresh()
    {
        User user = Global.GetInstance().user;
        username.text = user.maincard.ToColorName();

        gold.text = user.ToAllGoldString();
        money.text = user.ToMoneyString();

        lv.text = user.lv.ToString();
        vipShow.SetActive(user.viplv > 0);
        vipLv.text = user.viplv.ToString();

        sp.fillAmount = user.GetSpRate();
        spText.text = user.ToSpString();

        // The card icon from uiCardAlter is assigned first so the head shows at once. For a custom
        // head it is replaced when GetHeaderAtlas calls back.
        headimg.atlas = uiCardAlter;
        headimg.spriteName = user.maincard.GetIcon();

        if (user.IsCustomHeader)
        {
            var maincom = MonoMainScene.GetNowScene<MonoMainScene>();
            maincom.GetHeaderAtlas(user.PlayerID, (atlas, sprname) =>{
                headimg.atlas = atlas;
                headimg.spriteName = sprname;
            });
        }

        dayTips.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayReward));
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.NewEmail));
        if (!IsClickActivities)
        {
            ActivitiesTips.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.ActivitiesTips));
        }
    }

    public void RefreshDIcon()
    {
        // Only for custom heads, the head object is switched off and on again so the sprite
        // redraws.
        if (Global.GetInstance().user.IsCustomHeader)
        {
            //强制刷新图片
            this.headimg.gameObject.SetActive(false);
            this.headimg.gameObject.SetActive(true);
        }
    }

}
