/*
 * Runs the shop window that hosts the prayer, point shop and third tab, plus a separate add-gold
 * dialog, according to a GoldShopDlgShowState passed when it opens. OnTryOpen lays out the tab
 * buttons by VIP level, keeps the caller's open callback and then either opens the add-gold dialog
 * (state 0) or switches to the tab at index state−1. The kept callback is completed at most once,
 * through InitFinish, when the tab reports whether it opened. While enabled, the window listens
 * for user updates and refreshes its gold and money labels. Disabling unhooks that listener and
 * clears the prayer data.
 */
using UnityEngine;

/// <summary>
/// Values 1 to 3 map to TabList indices 0 to 2 through value−1 in RefreshDlg. AddGold (0) sends the
/// window to the add-gold dialog instead. Pray and GoldShop are aliases of ShowPray and ShowShopUI.
/// </summary>
public enum GoldShopDlgShowState
{
    /// <summary>
    /// 祈福
    /// </summary>
    ShowPray = 1,
    /// <summary>
    /// 积分商店
    /// </summary>
    ShowShopUI = 2,
    /// <summary>
    /// 开箱子系统
    /// </summary>
    ShowNewGetWay = 3,
    AddGold = 0, Pray = ShowPray, GoldShop = ShowShopUI,
}


public class GoldShopMainUI : UITabControl 
{
    #region//模块对象
    public AddGoldUI addGoldDlg;
    public GoldShopUI goldShopDlg;
    public PrayUI prayDlg;
    public UILabel gold;
    public UILabel money;
    public GameObject closeBtn;

    #endregion
    


    #region//设置

    private GoldShopDlgShowState _dlgstate;

    /// <summary>
    /// Setting this only stores the value; nothing changes on screen until InitDlg runs, as
    /// GoldShopStateChgClick does right after assigning it.
    /// </summary>
    public GoldShopDlgShowState dlgstate
    {
        get { return _dlgstate; }
        set
        {
            if (_dlgstate == value)
                return;

            _dlgstate = value;
        }
    }

    #endregion
    

    #region//回调

    /// <summary>
    /// Held from OnTryOpen until the tab's open result arrives. InitFinish uses it once and then
    /// nulls it, so later tab switches made by clicks do not fire it again.
    /// </summary>
    private UIBase.opencallback _opencallback;

    #endregion
    /// <summary>
    /// Tab button layout values. In four-button mode the first button sits at x = -172 and each
    /// next one is 170 further along, so button 2 sits at -172 + 340 = 168. In three-button mode
    /// the first sits at -112 with a step of 218.
    /// </summary>
    float fourPos = -172;
    float fourspanPos = 170;
    float thspanPos = 218;
    float threePos = -112;
    protected override void Awake()
    {
        base.Awake();
    }

    void Start()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Paired with the remove in OnDisable, so labels only track user changes while the window
        // is enabled.
        Global.GetInstance().Event_UserUpdate.add(OnUpdateUser);
        GuideMgr.GetInstance().SendGuideMsg("打开商城界面");
    }
    protected override void OnDisable()//关闭
    {
        // Reset on close together with the prayer data. PrayUI.Clear hides its reward popup.
        Global.GetInstance().cancelCheckRefresh = false;
        GuideMgr.GetInstance().SendGuideMsg("关闭祈福界面");
        base.OnDisable();

        Global.GetInstance().userPray.Clear();
        prayDlg.Clear();

        Global.GetInstance().Event_UserUpdate.remove(OnUpdateUser);
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }

    void OnUpdateUser(object obj)
    {
        RefreshBag();
    }

    public GameObject otopBar;
    public GameObject topBar;

    public UIAnchor[] uiCKBtn;
    public UIAnchor[] uiUnCKBtn;

    public UISprite[] uiCKSpri;
    public UISprite[] uiUnCKSpri;
    public void RefershCK()
    {
        // When the VIP level reaches LookAdPrayLv, the last unchecked button is shown and buttons
        // use the narrower four-button spacing. Otherwise that button is hidden and the rest
        // spread wider. uiUnCKBtn, uiCKSpri and uiUnCKSpri must be at least as long as uiCKBtn.
        if (Global.GetInstance().gameConfigData.LookAdPrayLv <= Global.GetInstance().user.viplv)
        {
            for (int i = 0; i < uiCKBtn.Length; i++)
            {
                uiCKBtn[i].pixelOffset = new Vector2(fourPos + fourspanPos * i, 1);
                uiUnCKBtn[i].pixelOffset = new Vector2(fourPos + fourspanPos * i, 1);
                // Only the final entry is toggled; the earlier buttons keep their active state.
                if (i + 1 == uiCKBtn.Length)
                { 
                    uiUnCKBtn[i].gameObject.SetActive(true);
                }
                uiCKSpri[i].width = (int)fourspanPos;
                uiUnCKSpri[i].width = (int)fourspanPos;
            }
        }
        else
        {
            for (int i = 0; i < uiCKBtn.Length; i++)
            {
                uiCKBtn[i].pixelOffset = new Vector2(threePos + thspanPos * i, 1);
                uiUnCKBtn[i].pixelOffset = new Vector2(threePos + thspanPos * i, 1);
                if (i + 1 == uiCKBtn.Length)
                { 
                    uiUnCKBtn[i].gameObject.SetActive(false);
                }

                uiCKSpri[i].width = (int)thspanPos;
                uiUnCKSpri[i].width = (int)thspanPos;
            }
        }
    }

    protected override void OnTryOpen(object[] objs, UIBase.opencallback callback)
    {
        RefershCK();
        // objs[0] must hold a GoldShopDlgShowState or an int value castable to it, or the unboxing
        // cast throws.
        dlgstate = (GoldShopDlgShowState)objs[0];
        _opencallback = callback;
        // _opencallback must be stored before this, because RefreshDlg's callbacks read it.
        InitDlg();
    }

    void InitFinish(bool initok)
    {
        if (_opencallback != null)
        {
            // The base open runs only on success. On failure the callback is dropped without being
            // called.
            if (initok) base.OnTryOpen(null, _opencallback);
            _opencallback = null;
        }
    }

    public override void SetShow(bool bshow)
    {
        if (!bshow)
        {
            // The add-gold dialog is hidden only when this window hides; showing it is left to
            // RefreshDlg.
            addGoldDlg.SetShow(bshow);
        }
        gameObject.SetActive(bshow);
    }

    public void InitDlg()
    {
        RefreshDlg();
        RefreshBag();
    }

    void RefreshDlg()
    {
        switch (_dlgstate)
        {
            // AddGold: once the add-gold dialog opens, the caller's callback gets this window,
            // then this window deactivates itself and the add-gold dialog is shown in its place.
            case 0:
                {
                    addGoldDlg.TryOpen(null, (ui) =>
                    {
                        if (_opencallback != null)
                        {
                            _opencallback(this);
                        }
                        gameObject.SetActive(false);
                        ui.SetShow(true);
                    });
                }
                break;
            default:
                addGoldDlg.SetShow(false);
                // For example, ShowNewGetWay (3) opens TabList[2] and ShowPray (1) opens
                // TabList[0].
                OnTabEnable(TabList[(int)_dlgstate - 1]);
                break;
        }
    }

    private void RefreshBag()
    {
        // The label update is queued on MonoMainScene.mainCallBack instead of being applied here.
        // The values are read when that event runs.
        MonoMainScene.mainCallBack.Add(new MainCallEvent(null, (obj) =>
        {
            gold.text = Global.GetInstance().user.GetAllGold().ToString();
            money.text = Global.GetInstance().user.money.ToString();
        }));
    }

    public override void OnTabEnable(UIBaseTab tab)
    {
        // The prayer tab is skipped while its feature is closed. InitFinish is not reached on this
        // path, so _opencallback stays pending.
        if (tab as PrayUI && !InfoUIHelper.IsOpenFun(OpenFunType.Pray))//祈福界面
            return;


        // The tab is opened with a one-element array holding null. A null ui in the reply means it
        // failed to open.
        tab.TryOpen(new object[1], (ui) =>
        {
            if (ui == null)
            {
                InitFinish(false);
                return;
            }
            base.OnTabEnable(tab);
            InitFinish(true);
            // When nowTabIdx is 2, topBar is shown instead of otopBar; every other tab shows
            // otopBar.
            if (nowTabIdx == 2)
            {
                otopBar.SetActive(false);
                topBar.SetActive(true);
            }
            else
            {
                otopBar.SetActive(true);
                topBar.SetActive(false);
            }
        }, true);
    }

    public bool isOpen
    {
        get 
        {
            if (this.activeSelf)
                return true;
            return false;
        }
    }
}
