/*
 * Lets the player wake a chosen card to its next wake level. It shows the current card beside a
 * copy built one wake level higher. For a main card it compares fight power, fetched from the
 * server by MainRefersh; for other cards it compares aptitude. It lists the wake materials and
 * enables the wake action only when aptitude, quality, materials and silver all pass.
 * `_selectCard` is the state that Refersh, the button handlers and InitView share. Refersh rebinds
 * the wake button on every call. InitView, which also runs on disable, clears the selection and
 * blanks the view.
 */
using UnityEngine;
using System;

public class CardWakeUI : UIBaseTab
{
    /// <summary>
    /// Caches a positive unlock check. Once it is true, isFunOpen stops asking InfoUIHelper.
    /// </summary>
    public bool IsOpen;
    public UIBG bg;

    public SelectCardUI selectUI;
    //*选择神将
    public GameObject btnSltCard;

    public UICard cardShowOld;
    public UICard cardShow;
    public GameObject cardMask;

    public UILabel labTitleOld;
    public UILabel labMainTitleOld;
    public UILabel labValueOld;

    public UILabel labTitle;
    public UILabel labMainTitle;
    public UILabel labValue;

    public CardEItemIcon[] cardICOs;

    //*消耗材料
    public GameObject btnWake;
    public UILabel labUseSliv;

    public UIMessage uiMessage;
    public UICardWakeOver uiWakeOver;
    public CardMoreEffect effectControl;

    /// <summary>
    /// The card being previewed. Null means nothing is selected, and Refersh then falls through to
    /// InitView.
    /// </summary>
    private RoleCard _selectCard;

    /// <summary>
    /// Set only by MainRefersh from the server reply. For a main card Refersh shows it as the value
    /// after waking.
    /// </summary>
    private int MainForce;  //角色觉醒后的战力.
    /// <summary>
    /// Filled in by Refersh from the material icons and read later by the wake click handler.
    /// </summary>
    private bool IsEnough; //觉醒材料是否足够
    protected OpenFunType FunType = OpenFunType.CardWake;
    // Use this for initialization
    void Start()
    {
        InitBG();
    }

    void InitBG()
    {
        // Hides both lower corner parts of the shared background for this tab.
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }
    /// <summary>
    /// 判断功能是否开启
    /// </summary>
    /// <returns></returns>
    public bool isFunOpen()
    {
        // Only a positive result is cached, so while the function is locked every call queries
        // InfoUIHelper again.
        if (IsOpen == false)
        {
            if (!InfoUIHelper.IsOpenFun(this.FunType))
            {
                return false;
            }
            IsOpen = true;
        }
        return IsOpen;
    }

    #region 主界面逻辑

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (!this.isFunOpen())
        {
            // A locked function goes to the base failure path and skips all setup below.
            base.OnOpenFail(objs, callback);
            return;
        }
        _selectCard = null;
        // objs[0] is indexed directly, so callers must pass an array of at least one element. An
        // object that is not a RoleCard becomes null through `as`.
        if (objs[0] != null)
        {
            _selectCard = objs[0] as RoleCard;
        }
        // The select button handler is reassigned on every open and replaces the previous one.
        UIEventListener.Get(btnSltCard).onClick = delegate (GameObject go)
        {
            selectUI.TryOpen(CardSelectType.WarkCard, delegate (UIBase ui)
            {
                // Installed after the select UI has opened. A main card needs a fresh MainForce
                // from the server first, so its hide-and-refresh runs inside the MainRefersh
                // callback.
                selectUI.onSltOne = delegate (object obj)
                {
                    _selectCard = obj as RoleCard;
                    if (_selectCard.isMainCard == true)
                    {
                        MainRefersh(() =>
                        {
                            selectUI.SetShow(false);
                            this.Refersh(true);
                        });
                    }
                    else
                    {
                        selectUI.SetShow(false);
                        this.Refersh(true);
                    }
                };
                selectUI.SetShow(true);
            });
        };

        // Fills the view before the base open completes. If nothing was passed in, Refersh ends in
        // InitView.
        Refersh(true);
        bg.helpType = E_GameHelpType.CardWake;
        base.OnTryOpen(objs, callback);
    }

    void MainRefersh(OnBack onback)
    {
        UIAlter.Open();
        // The loading overlay opened above is closed only when the reply is complete. On a failed
        // reply the overlay stays and onback is never called.
        NetManager.CardWakeForce(MonoMainScene.mono, delegate (
            NetReceive receive)
        {
            if (receive.isComplate == true)
            {
                UIAlter.Close();
                // int.Parse throws if the server's string is not an integer.
                this.MainForce = int.Parse(receive.body.strData);
                if (onback != null)
                {
                    onback();
                }
            }
        });
    }


    #endregion
    /// <summary>
    /// 刷新视图
    /// </summary>
    public void Refersh(bool LoasMe)
    {
        if (_selectCard != null)
        {
            if (LoasMe)
            {
                cardShowOld.Load(MonoMainScene.mono, _selectCard, CardSize.Big, delegate ()
                {
                }, true);
            }
            // A preview card at the next wake level. It feeds the right-hand card display and the
            // uiWakeOver comparison.
            RoleCard card = new RoleCard(_selectCard, _selectCard.WakeLV + 1);
            cardShow.Load(MonoMainScene.mono, card, CardSize.Big, delegate ()
            {

            }, true);
            uiWakeOver.LoadOld(_selectCard, card);
            //*属性
            labValueOld.gameObject.SetActive(true);
            labValue.gameObject.SetActive(true);
            // Main cards compare fight power (current Force against MainForce); other cards
            // compare aptitude.
            if (_selectCard.isMainCard == true)
            {
                //* 觉醒前属性
                labTitleOld.gameObject.SetActive(false);
                labTitle.gameObject.SetActive(false);
                labMainTitle.gameObject.SetActive(true);
                labMainTitleOld.gameObject.SetActive(true);
                labValueOld.text = _selectCard.Force.ToString();
                labValue.text = "[00ff00]" + MainForce.ToString() + "[-]";
            }
            else
            {
                //* 觉醒前属性.
                labTitleOld.gameObject.SetActive(true);
                labTitle.gameObject.SetActive(true);

                labMainTitle.gameObject.SetActive(false);
                labMainTitleOld.gameObject.SetActive(false);
                // Example: with NeedApt 10, MaxAptitude 20 and Aptitude 12, the label reads
                // "12/20". At 10 or below, the current aptitude is wrapped in a color tag.
                if (_selectCard.Aptitude > _selectCard.wakeConfig.NeedApt)
                {
                    labValueOld.text = _selectCard.Aptitude.ToString() + "/" + _selectCard.MaxAptitude.ToString();
                }
                else
                {
                    labValueOld.text = "[ff3600]" + _selectCard.Aptitude.ToString() + "[-]/" + _selectCard.MaxAptitude.ToString();
                }
                //* 觉醒后属性
                labValue.text = "[00ff00]" + (_selectCard.Aptitude+_selectCard.wakeConfig.AddApt).ToString() + "/" + (_selectCard.MaxAptitude+ _selectCard.wakeConfig.AddMaxApt).ToString() + "[-]";
            }           
            //消耗材料需要物品 和 银两(银两在UI最左侧)
            labUseSliv.text = "[FFCC00]消耗银两[-]  " + _selectCard.wakeConfig.UseSilver;
            // IsEnough becomes the AND of IsEnough across the shown material icons. Once one icon
            // reports false, later icons are no longer consulted.
            IsEnough = true;
            for (int i = 0; i < cardICOs.Length; i++)
            {
                CardEItemIcon ico = cardICOs[i];
                // Icons past the material count are hidden. Materials past the icon count are
                // neither shown nor checked.
                if (i < _selectCard.wakeConfig.UseMaterials.Count)
                {
                    ico.gameObject.SetActive(true);
                    ico.SetInfo(_selectCard.wakeConfig.UseMaterials[i], i);
                    if(IsEnough == true)
                    {
                        IsEnough = ico.IsEnough;
                    }
                }
                else
                {
                    ico.gameObject.SetActive(false);
                }
            }
            effectControl.Load(null);
            //控制遮罩显示
            if (_selectCard.Aptitude >= _selectCard.wakeConfig.NeedApt
                && _selectCard.Quality >= _selectCard.wakeConfig.NeedQuality
                && IsEnough)
            {
                _selectCard.hasWake = true;
            }
            else
            {
                _selectCard.hasWake = false;
            }
            cardMask.SetActive(!_selectCard.hasWake);

            //*觉醒
            UIEventListener.Get(btnWake).onClick = delegate (GameObject go)
            {
                if (_selectCard.Aptitude < _selectCard.wakeConfig.NeedApt)
                {
                    UIAlter.ShowInfo("成长需要达到[00ff00]" + _selectCard.wakeConfig.NeedApt + "[-]，才可以觉醒");
                    return;
                }
                if (_selectCard.Quality < _selectCard.wakeConfig.NeedQuality)
                {
                    UIAlter.ShowInfo("品质需要达到[00ff00]" + CardStyle.GetQualityName(_selectCard.wakeConfig.NeedQuality) + "[-]，才可以觉醒");
                    return;
                }
                if (IsEnough == false)
                {
                    UIAlter.ShowInfo("觉醒材料不足！");
                    return;
                }
                // A silver shortfall returns here without a message of this handler's own.
                if (!InfoUIHelper.HasSilver(_selectCard.wakeConfig.UseSilver))
                {
                    return;
                }
                uiMessage.Load("[4d2d09]觉醒条件满足，是否决定觉醒？[-]", delegate ()
                {
                    uiMessage.Close();
                    UIAlter.Open();
                    // The loading overlay stays up unless the reply is complete. Nothing here
                    // handles a failed reply.
                    NetManager.CardWake(MonoMainScene.mono, _selectCard.ID, delegate (
                        NetReceive receive)
                        {
                            if (receive.isComplate == true)
                            {
                                UIAlter.Close();
                                // When the card is at its maximum wake level, the selection is
                                // dropped, so the later Refersh resets the view and the top-level
                                // message is shown.
                                if (_selectCard.WakeLV == _selectCard.CardData.MaxWakeLV)
                                {
                                    _selectCard = null;
                                }
                                // The input mask covers the effect playback and the 500 ms timer,
                                // and is released before the result panel loads.
                                UIMask.Open();
                                effectControl.SetPlay(false, delegate ()
                                {
                                    GTimer.AddTimer(MonoMainScene.mono, 500,
                                    delegate (object obj)
                                    {
                                        UIMask.Close();
                                        uiWakeOver.LoadNew(delegate ()
                                        {
                                            // A main card must refetch its fight power before
                                            // redrawing. Any other outcome redraws directly.
                                            if (_selectCard != null && _selectCard.isMainCard == true)
                                            {
                                                this.MainRefersh(delegate () { Refersh(true); });
                                            }
                                            else
                                            {
                                                if (_selectCard == null)
                                                {
                                                    UIAlter.ShowInfo("恭喜，该神将觉醒已达到最高等级！");
                                                }
                                                Refersh(true);
                                            }
                                        });
                                    });
                                }, null);
                            }
                        });
                }, true);
            };
        }
        else
        {
            // With no card selected, every label, card and button binding is reset.
            InitView();
        }
    }
    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        // Notifies the guide system by message text when this tab is enabled.
        GuideMgr.GetInstance().SendGuideMsg("打开觉醒界面");
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        // Resetting on disable means reopening the tab never shows a stale card or a live wake
        // button.
        base.OnDisable();
        //在结束的时候回复初识控制
        this.InitView();
    }
    /// <summary>
    /// 初始化视图
    /// </summary>
    public void InitView()
    {
        _selectCard = null;
        labTitleOld.gameObject.SetActive(false);
        labMainTitleOld.gameObject.SetActive(false);
        labValueOld.gameObject.SetActive(false);

        labTitle.gameObject.SetActive(false);
        labMainTitle.gameObject.SetActive(false);
        labValue.gameObject.SetActive(false);

        //*Card Icon
        cardShowOld.Close();
        cardShow.Close();
        cardMask.SetActive(false);
        //* 消耗材料
        //界面默认为消耗为0
        labUseSliv.text = "[FFCC00]   暂无银两消耗[-]";         
        for (int i = 0; i < cardICOs.Length; i++)
        {
            cardICOs[i].gameObject.SetActive(false);
        }
        // Unbinding the wake button makes clicks with no card selected do nothing.
        UIEventListener.Get(btnWake).onClick = null;
    }

    public override void SetShow(bool bshow)
    {
        // Visibility goes through MonoMainScene.AddSetActive instead of toggling the GameObject
        // directly.
        MonoMainScene.AddSetActive(this.gameObject, bshow);
    }
}
