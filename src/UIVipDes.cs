/*
 * Shows one VIP level's perks, lets the player page through all levels, and shows the player's own
 * VIP progress. Load sets the level and hooks the scroll view's drag and spring events. OnEnable
 * and every finished page turn rebuild the perk rows through baseLoad. A page turn first changes
 * _nowLV and then springs the list sideways. Only OnMoveFinished redraws, and _moving blocks
 * overlapping turns.
 */
using UnityEngine;
using System.Collections.Generic;


public class UIVipDes : UIBase {
    /// <summary>
    /// NGUI color-tagged text: {0} is the current VIP level, {1} the amount left to spend, and {2}
    /// the next level.
    /// </summary>
    private const string strVIP = "[FFFF00]当前[-] [00FF00]VIP{0}[-] [FFFF00]再购[-] [EEEEEE]{1}[-] [FFFF00]元宝升[-] [00FF00]VIP{2}[-]";

    public UILabel labTitle;
    public HelpItemShowCog itemShow;
    public GameObject NoteShowObj;

    public GameObject btnLeft;
    public GameObject btnRight;

    public UIScrollView listScroll;

    public UILabel LabVipDes;

    public int progresWidth;
    public UISprite uiProgres;

    public GameObject addGoldBtn;

    int _nowLV;
    /// <summary>
    /// Paging wraps between _minPage and _maxPage, so level 0 can be shown only through Load. With
    /// 11 entries in vipData, pages run 1 to 10, and NextPage from 10 goes to 1.
    /// </summary>
    int _minPage = 1;
    int _maxPage;
    bool _moving;


    List<HelpItemShowCog> _noteshowlist = new List<HelpItemShowCog>();



    protected override void Awake()
    {
        base.Awake();

        UIEventListener.Get(addGoldBtn).onClick = OnOpenGoldShop;
    }

    void OnOpenGoldShop(GameObject obj)
    {
        InfoUIHelper.ShowAddGold();
        SetShow(false);
    }



    public void Load(int vipLV)
    {
        _nowLV = vipLV;
        listScroll.onDragFinished += OnDragFinished;
        listScroll.OnSpringMoveFinished = OnMoveFinished;
        SetShow(true);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        baseLoad();
        listScroll.SetResetPosition();
    }


    void baseLoad()
    {
        VipItem showitem = Global.GetInstance().vipData[_nowLV];
        _maxPage = Global.GetInstance().vipData.Length - 1;

        labTitle.text = "VIP" + showitem.Level;

        DestroyItems();

        // Intro holds semicolon-separated lines. Each row is placed under the previous one, and
        // the first row gets null.
        string[] allInfo = showitem.Intro.Split(';');

        itemShow.gameObject.SetActive(true);
        for (int i = 0; i < allInfo.Length; i++)
        {
            string info = allInfo[i];
            GameObject prefab = PrefabHelper.InstantiatePrefab(itemShow.gameObject, NoteShowObj);
            HelpItemShowCog itemCog = prefab.GetComponent<HelpItemShowCog>();
            itemCog.SetInfo(info, i > 0 ? _noteshowlist[i - 1].gameObject : null);
            _noteshowlist.Add(itemCog);
        }
        itemShow.gameObject.SetActive(false);

        ViewHelper.GridRePosition(_noteshowlist, UIGrid.Arrangement.Vertical, 0);


        btnLeft.SetActive(true);
        btnRight.SetActive(true);
        // The left button calls NextPage and the right one calls PrivPage, matching the drag
        // handling, where a leftward drag also calls NextPage.
        UIEventListener.Get(btnLeft).onClick = go => NextPage();
        UIEventListener.Get(btnRight).onClick = go => PrivPage();


        // The progress text and bar use the player's own level, not the page being shown. For
        // example, vipExp 300 against an Exp of 1000 gives 700 more to spend and a fill of 0.3.
        User user = Global.GetInstance().user;
        VipItem vip = Global.GetInstance().vipData[user.viplv];
        if (Global.GetInstance().vipData.IsMax(user.viplv))
        {
            LabVipDes.text = "[FFFF00]当前 [00FF00]VIP" + user.viplv + "[-]，您已是最高级VIP [-]";
        }
        else
        {
            LabVipDes.text = string.Format(strVIP, user.viplv, vip.Exp - user.vipExp, user.viplv + 1);
        }

        uiProgres.width = progresWidth;
        uiProgres.fillAmount = (float)user.vipExp / (float)vip.Exp;
    }

    void DestroyItems()
    {
        foreach (var pair in _noteshowlist)
        {
            Destroy(pair.gameObject);
        }

        _noteshowlist.Clear();
    }










    void OnDragFinished()
    {
        if (_moving)
            return;

        Vector3 pos = listScroll.transform.localPosition;
        // A drag past MovePanelLength in either direction turns the page, and a shorter drag
        // leaves it unchanged.
        if (pos.x > Global.GetInstance().gameConfigData.MovePanelLength)
        {
            PrivPage();
        }
        else if (pos.x < -Global.GetInstance().gameConfigData.MovePanelLength)
        {
            NextPage();
        }
    }

    void PrivPage()
    {
        if (_maxPage == 0)
            return;

        --_nowLV;

        if (_nowLV < _minPage)
            _nowLV = _maxPage;

        _moving = true;
        // The spring moves the list 640 units right. The new level is drawn only when
        // OnMoveFinished fires.
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640, listScroll.transform.localPosition.y, 0), 10f);
    }
    void NextPage()
    {
        if (_maxPage == 0)
            return;

        ++_nowLV;
        if (_nowLV > _maxPage)
            _nowLV = _minPage;

        _moving = true;
        listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640, listScroll.transform.localPosition.y, 0), 10f);
    }

    void OnMoveFinished()
    {
        if (!_moving)
            return;

        // _moving is cleared before baseLoad so that the next drag can start a new turn.
        // ResetPosition then returns the list for the new content.
        _moving = false;

        baseLoad();

        listScroll.ResetPosition();
    }
}
