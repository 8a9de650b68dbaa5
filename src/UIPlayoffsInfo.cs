/*
 * Shows the playoff bracket for one round and one of two groups, A or B, with a countdown or
 * status text, cheering on matchups and paging between rounds. Refresh takes the current round and
 * the player's own group from GuildWarDataManager.playoffsInfo. The group toggles, the title,
 * swipes and the arrows all change _nowType or ckB and then reload the matchup list. Round changes
 * fetch data through GetPlayoffs once the tween or spring move ends. After a match's countdown
 * runs out, a GTimer keeps re-fetching the guild war info.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIPlayoffsInfo : UIBase
{
    public UIToggle togFirst, togSecond;
    public UILabel labTime;
    public UILabel labTimeTips;
    public UIStarTitle uiTitle;
    public GameObject btnBabelFight;


    public GameObject vsItem;
    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public GameObject btnLeft, btnRight, btnHelp;
    public UIBase viewHelp;

    protected bool _moving = false;
    List<UIVSItem> _cardshowlist = new List<UIVSItem>();

    private UIOneTween uiOneTweeen;
    private GuildPlayoffs info;

    private GTimer gTimer;

    public GuildTeamSortUI uiTeamSort;

    /// <summary>
    /// True while group B is displayed; it picks between FightListB and FightListA everywhere and
    /// is passed negated to GetPlayoffs.
    /// </summary>
    bool ckB;

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (gTimer != null)
            gTimer.Stop();
        uiOneTweeen = UIOneTween.Load(listScroll.gameObject);

        UIEventListener.Get(btnHelp).onClick = (GameObject go) => {
            MonoMainScene.GetNowScene<GameMainScene>().SetHelpInfoShow(true,E_GameHelpType.GuildWar);
        };

        CKBind();
        Refresh();

        base.OnTryOpen(objs, callback);
    }
    /// <summary>
    /// Every state branch counts down to EndTime. Only the last branch marks the round finished and
    /// clears the time label, and in round R2 it also stops polling.
    /// </summary>
    public void Refresh()
    {
        info = GuildWarDataManager.playoffsInfo;
        DateTime time = info.StartTime;
        //当前轮
        uiTitle.SetStep(info.Type, OnSltTitle);
        _nowType = info.Type;
        
        bool isFinish = false;
        
        if (info.isStar)
        {
            btnBabelFight.gameObject.SetActive(true);
        }
        else
        {
            btnBabelFight.gameObject.SetActive(false);
        }

        if (info.State == PlayoffsState.NONE)
        {
            labTimeTips.text = "下一轮开始";
            time = info.EndTime;
        }
        else if (info.State == PlayoffsState.First)
        {
            labTimeTips.text = "第一场结束";
            time = info.EndTime;
        }
        else if (info.State == PlayoffsState.Second)
        {
            labTimeTips.text = "第二场结束";
            time = info.EndTime;
        }
        else if (info.State == PlayoffsState.Third)
        {
            labTimeTips.text = "第三场结束";
            time = info.EndTime;
        }
        else 
        {
            labTimeTips.text = "当前比赛结束";
            time = info.EndTime;

            labTime.text = string.Empty;
            isFinish = true;

            if (info.Type == PlayoffsType.R2)
            {
                if (gTimer != null)
                    gTimer.Stop();
            }

        }

        if (!isFinish)
        {
            var wswath = labTime.GetComponent<UIStopWatch>();
            // Once server time has passed the target, the countdown stops, a status text is shown
            // and polling starts. Otherwise a countdown runs and fetches fresh info as soon as it
            // reaches zero.
            if (GameHeartMgr.GetInstance().ServerTime > time)
            {
                wswath.Stop();
                if (info.State == PlayoffsState.NONE)
                    labTime.text = "即将开始";
                else labTime.text = "战斗中...";
                labTime.color = NGUIText.ParseColor("00ff00", 0);
                LoadRefresh();
            }
            else
            {
                wswath.BeginToEasy(MonoMainScene.mono, time - GameHeartMgr.GetInstance().ServerTime, () =>
                {
                    labTime.text = string.Empty;
                    NowLoadRefresh();
                });
                labTime.color = NGUIText.ParseColor("ff3600", 0);
            }
        }

        // Shows the player's own group first: ckB and the toggles follow isFightA, and the list
        // loads for the current round without the slide-in tween.
        if (info.isFightA)
        {
            ckB = false;
            togFirst.value = true;
            togSecond.optionCanBeNone = true;
            togSecond.value = false;
            LoadBattlefie(info.FightListA[(int)info.Type],false);
        }
        else
        {
            ckB = true;
            togSecond.value = true;
            togFirst.optionCanBeNone = true;
            togFirst.value = false;
            LoadBattlefie(info.FightListB[(int)info.Type],false);
        }

        SetBtnTips();
    }

    /// <summary>
    /// Picking another round in the title works like a page change: the list tweens out and
    /// OnMoveFinished fetches that round.
    /// </summary>
    void OnSltTitle(PlayoffsType state)
    {
        if (state != _nowType)
        {
            _oldType = _nowType;
            _nowType = state;
            _moving = true;
            uiOneTweeen.Show(false, () => { OnMoveFinished(); });
        }
    }


    /// <summary>
    /// Replaces any running timer with a new one that calls NowLoadRefresh.
    /// </summary>
    private void LoadRefresh()
    {
        if (gTimer != null)
            gTimer.Stop();
        gTimer = GTimer.AddTimer(MonoMainScene.mono, 20000, (obj) =>
        {
            NowLoadRefresh();
        }, true);
    }

    /// <summary>
    /// Stops the timer during the request and restarts it afterwards whether or not the request
    /// succeeded, so polling continues after failures.
    /// </summary>
    private void NowLoadRefresh()
    {
        if (gTimer != null)
            gTimer.Stop();
        GuildWarDataManager.GetGuildWarInfo((isfinish) =>
        {
            if (isfinish)
            {
                // Redraws only when the round changed, or when the viewed round is current and the
                // player's own group (isFightA) is the one being viewed.
                if (info.TypeChange || (info.Type == _nowType && info.isFightA != ckB))
                {
                    info.TypeChange = false;
                    Refresh();
                }
            }
            LoadRefresh();
        },true);
    }

    /// <summary>
    /// Hides the old rows, then reuses or instantiates one UIVSItem per matchup; a null or empty
    /// list leaves everything hidden. isShow plays the slide-in tween, and the title status always
    /// follows _nowType.
    /// </summary>
    private void LoadBattlefie(List<GuildVSInfo> infos,bool isShow)
    {
        DestroyItem();
        if (infos != null && infos.Count > 0)
        {
            int count = 0;
            foreach (var item in infos)
            {
                UIVSItem cShow;
                if (_cardshowlist.Count > count)
                {
                    cShow = _cardshowlist[count];
                }
                else
                {
                    var cobj = PrefabHelper.InstantiatePrefab(vsItem, listShowGrid.gameObject);
                    cShow = cobj.GetComponent<UIVSItem>();
                    _cardshowlist.Add(cShow);
                }
                count++;
                // IsCheer true means no cheer handler is attached. A row can be cheered only in
                // the current round, before it starts (state NONE), and only when info.isCheer is
                // false; a cheer triggers an immediate re-fetch.
                bool IsCheer = info.isCheer;
                if (info.Type != _nowType || info.State != PlayoffsState.NONE)
                    IsCheer = true;
                if (!IsCheer)
                    cShow.onCheer = onCheer;

                cShow.Load(item, IsCheer,info.CheerFlower);

                cShow.name = count + "";
                cShow.gameObject.SetActive(true);
            }

            vsItem.SetActive(false);
            listShowGrid.repositionNow = true;
            listScroll.SetResetPosition();
        }
        if(isShow)
        uiOneTweeen.Show(true);

        uiTitle.SetStatus(_nowType);
    }

    public void onCheer()
    {
        NowLoadRefresh();
    }


    #region switch

    /// <summary>
    /// Each group toggle acts only when it actually switches group. It then tweens the list out and
    /// reloads the viewed round for the new group from data already held.
    /// </summary>
    public void CKBind()
    {

        UIEventListener.Get(togFirst.gameObject).onClick = (GameObject go) =>
        {
            if (ckB)
            {
                ckB = false;
                uiOneTweeen.Show(false, () =>
                {
                    SetBtnTips();
                    LoadBattlefie(info.FightListA[(int)_nowType],true);
                });
            }
        };

        UIEventListener.Get(togSecond.gameObject).onClick = (GameObject go) =>
        {
            if (!ckB)
            {
                ckB = true;
                uiOneTweeen.Show(false, () =>
                {
                    SetBtnTips();
                    LoadBattlefie(info.FightListB[(int)_nowType],true);
                });
            }
        };

        UIEventListener.Get(btnBabelFight).onClick = (GameObject go) =>
        {
            uiTeamSort.TryOpen(new object[1], (ui) =>
            {
                ui.SetShow(true);
            });
        };

        listScroll.onDragFinished += OnDragFinished;
        listScroll.OnSpringMoveFinished = OnMoveFinished;
    }

    /// <summary>
    /// A drag ending past MovePanelLength to the right goes one round back, and past it to the left
    /// goes one round forward. Nothing happens while a round change is pending.
    /// </summary>
    protected virtual void OnDragFinished()
    {
        if (_moving) return;
        var pos = listScroll.transform.localPosition;
        if (pos.x > Global.GetInstance().gameConfigData.MovePanelLength)//下一页
        {
            NextPage();
        }
        else if (pos.x < -Global.GetInstance().gameConfigData.MovePanelLength)//上一页
        {
            PrivPage();
        }

    }

    protected virtual void PrivPage()
    {
        if (SetPage(true))
            listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(-640f, listScroll.transform.localPosition.y, 0), 10);
    }


    protected virtual void NextPage()
    {
        if (SetPage(false))
            listScroll.springPanel.BeginMove(listScroll.gameObject, new Vector3(640f, listScroll.transform.localPosition.y, 0), 10);
    }

    /// <summary>
    /// Moves _nowType by one round, between 0 and the current round info.Type, and returns false at
    /// either end. Example: with info.Type at index 2 and _nowType at 2, isNext would give 3 and is
    /// refused. On success _moving is set so that OnMoveFinished fetches the new round.
    /// </summary>
    protected bool SetPage(bool isNext)
    {
        int i = (int)_nowType;
        if (isNext)
        {
            i++;
            if (i > (int)info.Type)
                return false;
        }
        else
        {
            i--;
            if (i < 0)
                return false;
        }

        _moving = true;
        _oldType = _nowType;
        _nowType = (PlayoffsType)i;
        return true;
    }
    /// <summary>
    /// Does its work only when a round change is pending, so spring moves after ordinary drags do
    /// nothing.
    /// </summary>
    protected void OnMoveFinished()
    {
        if (!_moving) return;
        _moving = false;
        uiOneTweeen.MTweens.ResetToForward(true);

        RefreshShowList();
        listScroll.ResetPosition();
    }

    /// <summary>
    /// Requests the viewed round and group. On failure the alert switches to the load-fail state
    /// and the list falls back to the previous round's data for that group.
    /// </summary>
    protected void RefreshShowList()
    {
        UIAlter.Open();

        GuildWarDataManager.GetPlayoffs(_nowType, !ckB, (isfinish) =>
        {
            if (isfinish)
            {
                UIAlter.Close();
                LoadBattlefie(ckB ? info.FightListB[(int)_nowType] : info.FightListA[(int)_nowType],true);
                SetBtnTips();
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
                LoadBattlefie(ckB ? info.FightListB[(int)_oldType] : info.FightListA[(int)_oldType],true);
            }
        });
    }

    /// <summary>
    /// When there is no group B and B is viewed, both arrows are hidden. Otherwise the right arrow
    /// is hidden on the current round and the left arrow on R16.
    /// </summary>
    private void SetBtnTips()
    {
        if (!info.hasFightB && ckB)
        {
            btnLeft.SetActive(false);
            btnRight.SetActive(false);
        }
        else
        {
            btnLeft.SetActive(true);
            btnRight.SetActive(true);
            if (_nowType == info.Type)
            {
                btnRight.SetActive(false);
            }
            if (_nowType == PlayoffsType.R16)
            {
                btnLeft.SetActive(false);
            }
        }
    }
    #endregion

    #region  UIOPEN

    public void UIOpen(UIBase uiBase)
    {
        uiBase.TryOpen(new object[1], (ui) =>
        {
            ui.SetShow(true);
        });
    }
    #endregion

    /// <summary>
    /// _oldType keeps the round to fall back to when GetPlayoffs fails.
    /// </summary>
    protected PlayoffsType _nowType, _oldType;

    public void DestroyItem()
    {
        foreach (var item in _cardshowlist)
        {
            item.UnActiveThis();
        }
    }

    /// <summary>
    /// The polling timer is deleted when the panel is hidden so it stops fetching.
    /// </summary>
    protected override void OnDisable()
    {
        base.OnDisable();
        if (gTimer != null)
        {
            gTimer.DelThis();
            gTimer = null;
        }

    }



}
