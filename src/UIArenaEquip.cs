/*
 * Drives the arena and tower screens of a UI built on NGUI-style widgets. UIArenaMain opens the
 * arena once both its background sprite and its arena data are loaded, then fills UIArenaList with
 * opponent cards and routes attack and inspect clicks back to itself, which checks cooldown, free
 * attempts and rank on the server before opening team selection. UIArenaRank and UIArenaRankItem
 * show the top-rank list, and UICDMessage is the cooldown-clear prompt. The Babel classes cover
 * the tower's reward bag animation, the fight selection rows, the main button and panel wrappers,
 * and re-equipping a hero followed by a reload of the tower data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the opponent list. Row objects are kept in _cardshowlist and reused across loads, and new
/// rows are cloned from the leftItem or rightItem template.
/// </summary>
public class UIArenaList : UIBase
{

    public delegate void OnClickArena(ArenaCard arenaCard);

    public UIGrid listShowGrid;
    public UIScrollView listScroll;
    public UIArenaItem leftItem;
    public UIArenaItem rightItem;
    public GameObject owerBg;

    /// <summary>
    /// Cards of the current load. Load replaces the whole list and does not copy it.
    /// </summary>
    protected List<ArenaCard> _cardlist = new List<ArenaCard>();
    /// <summary>
    /// Row components in display order. Rows are only deactivated, never removed, so the list only
    /// grows over the object's lifetime.
    /// </summary>
    private List<UIArenaItem> _cardshowlist = new List<UIArenaItem>();

    /// <summary>
    /// 1-based position of the player's own card, used to size the scroll area. It is not reset
    /// between refreshes, so if no row belongs to the player it keeps the earlier value.
    /// </summary>
    private int size;
    public UIArenaList.OnClickArena OnAtkArena;
    public UIArenaList.OnClickArena OnSltArena;

    /// <summary>
    /// Creates the tween only on the first load. It hides the old rows before binding the new
    /// cards, so when the new list is shorter the surplus rows stay inactive. The callback runs
    /// synchronously once the rows are rebuilt.
    /// </summary>
    public void Load(List<ArenaCard> cards, OnBack callback)
    {
        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }
        DestroyItem();
        _cardlist = cards;
        Refresh();
        
        if (callback != null)
        {
            callback();
        }
    }

    public void Refresh()
    {
        OnRefreshShowList();
    }

    private void OnRefreshShowList()
    {
        // item is a 1-based counter. Row n reuses _cardshowlist[n-1] when it exists, otherwise it
        // gets a new clone.
        int item = 0;
        // New rows go into _temp and are appended after the loop, so during the loop the Count
        // test only sees rows from earlier loads.
        List<UIArenaItem> _temp = new List<UIArenaItem>();

        foreach (ArenaCard res in _cardlist)
        {
            UIArenaItem cog = null;
            item++;
            if (_cardshowlist.Count >= item)
            {
                cog = _cardshowlist[item - 1].GetComponent<UIArenaItem>();
            }
            else
            {
                GameObject go;
                // Odd positions clone the left template and even positions the right, so rows
                // alternate sides. With 5 cards and 3 existing rows, rows 1 to 3 are reused, row 4
                // is cloned from rightItem and row 5 from leftItem. Reused rows keep the side they
                // were created with, which matches because indices are stable.
                if (item % 2 == 0)
                {
                    go = rightItem.gameObject;
                }
                else
                {
                    go = leftItem.gameObject;
                }
                GameObject obj = PrefabHelper.InstantiatePrefab(go, listShowGrid.gameObject);
                cog = obj.GetComponent<UIArenaItem>();
                _temp.Add(cog);
            }
            cog.gameObject.SetActive(true);
            cog.name = item.ToString();

            // cog is declared inside the loop, so each closure captures its own row. The first
            // callback attacks that row's card. The second opens the team dialog for the player's
            // own row and otherwise inspects the opponent.
            cog.SetInfo(res, new OnBack(() => 
            {
                OnAtkArena(cog.card);//攻击
            }), new OnBack(() => 
            {
                if (cog.isOwer)
                {
                    MonoMainScene.GetNowScene<GameMainScene>().SetTeamDlgShow(true);
                } 
                else
                {
                    OnSltArena(cog.card);
                }
            }));

            // isOwer is read after SetInfo, which sets it from the card.
            if (cog.isOwer)
            {
                size = item;
            }
        }

        if (_temp.Count > 0)
        {
            _cardshowlist.AddRange(_temp);
        }

        // The templates sit under the layout, so they are hidden after every refresh to keep them
        // out of the list.
        leftItem.gameObject.SetActive(false);
        rightItem.gameObject.SetActive(false);
        // The scroll height changes only when the player's row lies past the third position,
        // presumably so it can be scrolled into view. The height is computed from that position,
        // the grid cell height, 0.8f and 350.
        if (size > 3)
        {
            listScroll.SetScrollHeight(size, listShowGrid.cellHeight, 0.8f, 350);
        }
        listShowGrid.repositionNow = true;
    }

    /// <summary>
    /// Turns click colliders on or off for every row ever created, including inactive ones.
    /// </summary>
    public void SetCollider(bool isOpen)
    {
        foreach (UIArenaItem item in _cardshowlist)
        {
            item.SetCollider(isOpen);
        }
    }

    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    /// <summary>
    /// Deactivates rows without destroying them, so the next Load can reuse them.
    /// </summary>
    public void DestroyItem()
    {
        foreach (UIArenaItem item in _cardshowlist)
        {
            item.UnActiveThis();
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}

/// <summary>
/// Arena main screen. Opening waits on two asynchronous jobs, the background sprite and the arena
/// data, joined through isBGOK and isNetOK in LoadInfo. isFR switches between the opponent list and
/// the fight-record view.
/// </summary>
public class UIArenaMain : UIBase
{

    #region 初始化
    /// <summary>
    /// Once true, later opens skip the feature-unlock check.
    /// </summary>
    public bool IsOpen = false;

    protected OpenFunType FunType = OpenFunType.Arena;

    public UILabel labIndex;
    public UILabel labPrestige;
    public UILabel labCount;
    public UILabel labTime;

    public GameObject btnBuyCount;
    public GameObject btnReceive;

    public UIBackground uiBG;
    public UIBagMessage uiBagMessage;
    public UIBuyMessage uiBuyMessage;
    public UIPanel uiPanel;
    public UIArenaList uiArenas;
    public UIArenaFR uiArenaFR;
    public GameObject goFR;
    public UIBtnWatch btnRefersh;
    public GameObject btnBackFR;
    public UICDMessage uiCDTips;
    public UIArenaEquipList uiEquipList;

    /// <summary>
    /// Join flags for the background and network loads. LoadInfo acts only when both are true and
    /// then clears both.
    /// </summary>
    private bool isBGOK = false;
    private bool isNetOK = false;

    public string DGetTips = "点击领取";

    /// <summary>
    /// Rank of the last inspected opponent, set by SltArena.
    /// </summary>
    public int LookRank = 0;
    /// <summary>
    /// Rich-text template filled with the player's current rank for the reward dialog.
    /// </summary>
    private string ReMessage = "[4d2d09]当前排名[ff3600] {0}[-]，排名奖励为[-]";

    private UIOneTween backFRTW;//底部动画

    /// <summary>
    /// Static, so the record or list choice carries over between instances and reopenings.
    /// </summary>
    public static bool isFR;
    public bool isGetReward;
    public bool isCDTime;
    private ArenaInfo arenaInfo;
    public TeamSortMainUI teamSortUI;

    #endregion

    /// <summary>
    /// True when the data load came from opening the screen. On a failed load this makes the window
    /// state go back to GameMain, and the refresh button clears it.
    /// </summary>
    private bool _tryOpenRefresh = false;

    #region 父类方法
    protected override void OnEnable()
    {
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-ChangAn");
        base.OnEnable();
    }

    /// <summary>
    /// Hides the list, records and their buttons so the next SetState can play their show tweens
    /// from a hidden state.
    /// </summary>
    protected override void OnDisable()
    {
        uiArenas.gameObject.SetActive(false);
        btnRefersh.gameObject.SetActive(false);
        uiArenaFR.gameObject.SetActive(false);
        btnBackFR.gameObject.SetActive(false);
        base.OnDisable();
    }

    /// <summary>
    /// Fails the open when the feature is locked and the screen has never been opened. Otherwise it
    /// starts the background load and either fetches fresh data, when the server flagged a rank
    /// refresh or no cards are cached, or reuses ArenaNetManager.arenaInfo at once. Whichever of
    /// the two finishes last triggers LoadInfo with the open callback. Exceptions here are
    /// swallowed.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        try
        {
            if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
            {
                base.OnOpenFail(objs, callback);
                InfoUIHelper.FailState();
                return;
            }

            // Both flags are cleared before the loads start so a stale true from an earlier open
            // cannot let LoadInfo run too early.
            _tryOpenRefresh = true;
            IsOpen = true;

            isBGOK = false;
            isNetOK = false;

            arenaInfo = ArenaNetManager.arenaInfo;

            uiBG.LoadDynamicSprite(MonoMainScene.mono, () =>
            {
                isBGOK = true;
                LoadInfo(callback);
            });

            UIEventListener.Get(btnRefersh.gameObject).onClick = onRefersh;

            if (ArenaNetManager.ArenaRankRefresh || arenaInfo.ArenaCards.Count == 0)
            {
                LoadRerfersh(callback);
            }
            else
            {
                isNetOK = true;
                LoadInfo(callback);
            }
        }
        catch
        {
        }
    }
    #endregion

    #region 刷新

    //refresh按钮点击
    private void onRefersh(GameObject go)
    {
        //由onRefersh调用的TryOpen不利用此参数刷新按钮是否刷新
        _tryOpenRefresh = false;
        // The background is already loaded when the button is pressed, so only the network flag
        // has to arrive for LoadInfo to run. Passing a null callback keeps LoadInfo from calling
        // base.OnTryOpen again.
        isBGOK = true;
        // Starts a 5-unit countdown on the refresh button.
        btnRefersh.Begin(MonoMainScene.mono, 5);
        LoadRerfersh(null);
    }

    /// <summary>
    /// Chooses between GetArenaInfo and GetFArenaInfo based on ArenaRefreshF. On success it stores
    /// the new info, clears the refresh flags and signals LoadInfo. On failure it shows a load-fail
    /// alert, and when the load came from opening the screen it also sets the window state back to
    /// GameMain.
    /// </summary>
    public void LoadRerfersh(opencallback callback)
    {
        if (!ArenaNetManager.ArenaRefreshF)
        {
            ArenaNetManager.GetArenaInfo(MonoMainScene.mono, (bool isfinish) =>
            {
                if (isfinish)
                {
                    arenaInfo = ArenaNetManager.arenaInfo;
                    ArenaNetManager.ArenaRankRefresh = false;
                    isNetOK = true;
                    LoadInfo(callback);
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);

                    if (_tryOpenRefresh)
                    {
                        if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                        {
                            Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                        }
                    }
                }
            });
        }
        else
        {
            ArenaNetManager.GetFArenaInfo(MonoMainScene.mono, (bool isfinish) =>
            {
                if (isfinish)
                {
                    arenaInfo = ArenaNetManager.arenaInfo;
                    ArenaNetManager.ArenaRankRefresh = false;
                    ArenaNetManager.ArenaRefreshF = false;
                    isNetOK = true;
                    LoadInfo(callback);
                }
                else
                {
                    UIAlter.Open(UIAlter.AlterType.LoadFail);

                    if (_tryOpenRefresh)
                    {
                        if (Global.GetInstance().gamewindowstate != GameWindowState.GameMain)
                        {
                            Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
                        }
                    }
                }
            });
        }
    }

    /// <summary>
    /// Runs fully only on the second of the two completions. It rebinds the view-switch, reward and
    /// equip-conversion handlers each time by replacing the delegates rather than adding to them,
    /// so repeated loads do not stack handlers. The open is completed through base.OnTryOpen only
    /// when a callback was passed, which is the path from OnTryOpen.
    /// </summary>
    public void LoadInfo(opencallback callback)
    {
        if (isBGOK == true && isNetOK == true)
        {
            isBGOK = false;
            isNetOK = false;
            SetState();

            UIEventListener.Get(goFR).onClick = delegate(GameObject go)
            {
                isFR = true;
                SetState();
            };

            UIEventListener.Get(btnBackFR).onClick = delegate(GameObject go)
            {
                isFR = false;
                SetState();
            };

            UIEventListener.Get(btnReceive).onClick = delegate(GameObject go)
            {
                LoadArenaReward();
            };

            // After an equip conversion the header labels are refreshed, but only while this
            // screen is active.
            uiEquipList.onConver = delegate()
            {
                if (activeSelf)
                {
                    Refresh();
                }
            };

            CKBind();
            
            UIAlter.Close();

            if (callback != null)
            {
                base.OnTryOpen(null, callback);
            }
        }
    }

    /// <summary>
    /// Both toggle buttons are made unclickable while views switch, and each is re-enabled only in
    /// the completion callback of the show tween that ends the switch.
    /// </summary>
    private void SetState()
    {
        goFR.collider.enabled = false;
        btnBackFR.collider.enabled = false;

        // The tween objects are created once. uiArenas.TweenBehavior being null marks the first
        // call, and the other two are built in the same branch.
        if (uiArenas.TweenBehavior == null)
        {
            uiArenas.TweenBehavior = UIOneTween.Load(uiArenas.gameObject);
            uiArenaFR.TweenBehavior = UIOneTween.Load(uiArenaFR.gameObject);

            UIOneTween tw = UIOneTween.Load(btnRefersh.gameObject);
            tw.DefGroup = 4;
            btnRefersh.TweenBehavior = tw;
        }

        // Record view: hides the list, then fetches records. On success it shows the record panel
        // and the back button. On failure it shows the list again so the screen is not left empty.
        if (isFR)
        {
            uiArenas.gameObject.SetActive(false);
            btnRefersh.gameObject.SetActive(false);
            uiArenas.listScroll.verticalScrollBar.gameObject.SetActive(false);

            Refresh();

            ArenaNetManager.GetArenaFightRecord(MonoMainScene.mono, (bool isSucce) =>
            {
                if (isSucce)
                {
                    uiArenaFR.Load(ArenaNetManager.ArenaFightRecords);
                    uiArenaFR.gameObject.SetActive(true);
                    goFR.gameObject.SetActive(false);
                    btnBackFR.gameObject.SetActive(true);
                    uiArenaFR.Show(true, () =>
                    {
                        btnBackFR.collider.enabled = true;
                    });
                }
                else
                {
                    uiArenas.Show(true, delegate()
                    {
                        goFR.collider.enabled = true;
                    });
                }
            });

        }
        else
        {
            uiArenaFR.gameObject.SetActive(false);

            Refresh();

            // List view: rebuilds rows first, then after a 200-unit timer shows the list and
            // refresh button with their tweens. goFR becomes clickable when the list tween
            // finishes.
            uiArenas.Load(arenaInfo.ArenaCards, delegate()
            {
                goFR.gameObject.SetActive(true);
                btnBackFR.gameObject.SetActive(false);

                GTimer.AddTimer(MonoMainScene.mono, 200, (object obj) =>
                {
                    uiArenas.gameObject.SetActive(true);
                    btnRefersh.gameObject.SetActive(true);

                    uiArenas.Show(true, delegate()
                    {
                        goFR.collider.enabled = true;
                    });
                    btnRefersh.Show(true, null);

                });
            });

            uiArenas.listScroll.verticalScrollBar.gameObject.SetActive(true);
        }
    }
    #endregion

    #region 刷新排名

    public void CKBind()
    {
        // Routes row clicks from the list into this screen. LoadInfo calls it after every load.
        uiArenas.OnAtkArena = new UIArenaList.OnClickArena(AtkArena);
        uiArenas.OnSltArena = new UIArenaList.OnClickArena(SltArena);
    }

    /// <summary>
    /// Opens the reward dialog only when the info holds at least one reward item.
    /// </summary>
    public void LoadArenaReward()
    {
        List<BagItem> temp = arenaInfo.Reward;

        if (temp.Count > 0)
        {
            OpenArenaReward(temp);
        }
    }

    //开启排名奖励
    public void OpenArenaReward(List<BagItem> arenaReward)
    {
        uiBagMessage.Load(arenaReward, string.Format(ReMessage, arenaInfo.Ranking), null, true);
    }

    public void AtkArena(ArenaCard arenaCard)
    {
        AtkArena(arenaCard.Ranking);
    }

    /// <summary>
    /// With a cooldown running it shows the timer and the clear-cooldown prompt. With no free
    /// attempts it offers to buy more. Otherwise it asks the server for the current rank before
    /// starting a fight.
    /// </summary>
    public void AtkArena(int Ranking)
    {
        if (isCDTime)
        {
            LoadWatch();
            LoadCDClear();
        }
        else
        {
            if (arenaInfo.FreeCount == 0)
            {
                buyCount();
            }
            else if (arenaInfo.FreeCount <= 0)
            {
                print("购买挑战次数");
            }
            else
            {
                UIAlter.Open();
                ArenaNetManager.GetMyRank(MonoMainScene.mono, (bool suc) =>
                {
                    if (suc)
                    {
                        UIAlter.Close();
                        // A changed server rank means the shown opponents are stale, so the
                        // alert's click runs the same path as the refresh button.
                        if (arenaInfo.Ranking != ArenaNetManager.MyRank)
                        {
                            UIAlter.onClick = delegate()
                            {
                                onRefersh(null);
                            };
                            UIAlter.ShowInfo("您的名次已变动，需要刷新!");
                        }
                        else if (Ranking > 10 && arenaInfo.Ranking + 10 < Ranking)
                        {
                            UIAlter.ShowInfo("请不要虐待新手~");
                        }
                        else
                        {
                            Debug.Log("AttRank:" + Ranking);
                            // The target rank is stored globally for the battle, then team
                            // selection opens in arena mode.
                            Global.GetInstance().BattleRank = Ranking;
                            teamSortUI.TryOpen(new object[] { false, BattleType.Arena}, delegate(UIBase ui)
                            {
                                ui.SetShow(true);
                            });
                        }
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Remembers the rank and opens the opponent's team view.
    /// </summary>
    public void SltArena(ArenaCard arenaCard)
    {
        LookRank = arenaCard.Ranking;
        InfoUIHelper.LookTeam(arenaCard.PlayerID, false);
    }

    #endregion

    #region 刷新显示

    /// <summary>
    /// Updates rank, prestige and free-attempt labels. When no attempts are left it swaps the count
    /// label for a buy button. isCDTime is set true first and cleared only when LoadWatch reports
    /// no remaining time or its timer ends. The cooldown prompt pops up only in the list view.
    /// </summary>
    public void Refresh()
    {
        labIndex.text = arenaInfo.Ranking.ToString();
        labPrestige.text = Global.GetInstance().user.prestige.ToString();
        labCount.text = arenaInfo.FreeCount.ToString();

        if (arenaInfo.FreeCount == 0)
        {
            labCount.gameObject.SetActive(false);
            btnBuyCount.SetActive(true);
            UIEventListener.Get(btnBuyCount).onClick = delegate(GameObject go)
            {
                buyCount();
            };
        }
        else
        {
            btnBuyCount.SetActive(false);
            labCount.gameObject.SetActive(true);
        }

        isCDTime = true;
        if (LoadWatch().Ticks > 0)
        {
            if (!isFR)
            {
                LoadCDClear();
            }
        }
        else
        {
            isCDTime = false;
        }
    }

    /// <summary>
    /// Starts the cooldown countdown on the prompt's label and returns the remaining time. When the
    /// countdown ends, the callback clears isCDTime and closes the prompt.
    /// </summary>
    private TimeSpan LoadWatch()
    {
        return InfoUIHelper.LoadStopWatch(arenaInfo.CDTime, arenaInfo.LoadTime, uiCDTips.labTime, delegate()
        {
            isCDTime = false;
            uiCDTips.Close();
        });
    }

    /// <summary>
    /// 加载余下清理CD时间
    /// </summary>
    private void LoadCDClear()
    {
        // isBuy, set by UICDMessage.Load from the VIP level, decides whether confirming spends
        // gold or only closes the prompt. Without enough gold it opens the gold shop instead of
        // calling the server. A successful clear zeroes CDTime locally so later LoadWatch calls
        // report no cooldown.
        uiCDTips.Load(arenaInfo.CDVipLV, arenaInfo.CDPrice, delegate()
        {
            if (uiCDTips.isBuy)
            {
                if (!Global.GetInstance().user.CanDecGold(arenaInfo.CDPrice))
                {
                    MonoMainScene.GetNowScene<GameMainScene>().SetGoldShopUIShow(true, GoldShopDlgShowState.AddGold);
                    uiCDTips.Close();
                    UIAlter.ShowInfo("元宝不足");

                    return;
                }

                UIAlter.Open();
                ArenaNetManager.ClearCD(MonoMainScene.mono, (bool isfinish) =>
                {
                    if (isfinish)
                    {
                        UIAlter.ShowInfo("清除成功");
                        isCDTime = false;
                        arenaInfo.CDTime = new TimeSpan();
                        uiCDTips.Close();
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });


            }
            else
            {
                uiCDTips.Close();
            }
        }, true);
    }

    #endregion

    #region 购买次数处理
    /// <summary>
    /// Checks gold locally before calling the server. On success it refreshes the labels, which
    /// hides the buy button if attempts were added. Without enough gold it closes the dialog and
    /// then opens the gold purchase flow.
    /// </summary>
    public void buyCount()
    {
        uiBuyMessage.LoadArenaCount(arenaInfo.BuyGold, arenaInfo.BuyCount, delegate()
        {
            if (Global.GetInstance().user.CanDecGold(arenaInfo.BuyGold))
            {
                UIAlter.Open();
                ArenaNetManager.BuyCount(MonoMainScene.mono, arenaInfo, false, delegate(bool isFinish)
                {
                    if (isFinish)
                    {
                        UIAlter.Close();
                        Refresh();
                        uiBuyMessage.Close();
                    }
                    else
                    {
                        UIAlter.OpenFail();
                    }
                });
            }
            else
            {
                uiBuyMessage.Close(delegate()
                {
                    InfoUIHelper.BuyGlod(null);
                });
            }
        }, true);
    }
    #endregion

    public void Destroy()
    {
        uiArenas.DestroyItem();
    }

    public void Init(bool isShow)
    {
        // Shows or hides the whole panel through alpha alone. Active state and colliders do not
        // change.
        uiPanel.alpha = (isShow == true ? 1 : 0);
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}

/// <summary>
/// Top-rank list loaded from the server on every open. Rows are reused by index like UIArenaList,
/// but all come from one template.
/// </summary>
public class UIArenaRank : UIBase
{

    private ArenaInfo arenaInfo;

    public UIArenaRankItem rankItem;
    public UIBG uiBG;


    public UIGrid listShowGrid;
    public UIScrollView listScroll;

    public int LookRank = 0;

    protected List<ArenaCard> _cardlist = new List<ArenaCard>();
    private List<UIArenaRankItem> _cardshowlist = new List<UIArenaRankItem>();

    /// <summary>
    /// The open completes only after GetTopList succeeds. On failure the load-fail alert stays up
    /// and the callback is never invoked.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {

        UIAlter.Open();
        arenaInfo = ArenaNetManager.arenaInfo;
        ArenaNetManager.GetTopList(MonoMainScene.mono, arenaInfo, delegate(bool isfinish)
        {
            if (isfinish)
            {
                UIAlter.Close();
                LoadRank(callback);
            }
            else
            {
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    /// <summary>
    /// Hides old rows, binds arenaInfo.TopArenaCards and builds rows, then completes the open.
    /// </summary>
    public void LoadRank(opencallback callback)
    {

        DestroyItem();
        _cardlist = arenaInfo.TopArenaCards;

        Refresh();

        if (callback != null)
        {
            base.OnTryOpen(null, callback);
        }
    }



    /// <summary>
    /// item is 0-based here. Row n reuses _cardshowlist[n] when Count &gt; n, otherwise a clone is
    /// appended at once, so Count stays equal to item for later positions. The page label is always
    /// set to "1/1".
    /// </summary>
    public void Refresh()
    {
        int item = 0;
        uiBG.dlText.text = "1/1";
        
        foreach (ArenaCard res in _cardlist)
        {
            UIArenaRankItem cog = null;
            if (_cardshowlist.Count > item)
            {
                cog = _cardshowlist[item].GetComponent<UIArenaRankItem>();
            }
            else
            {
                GameObject obj =
                    PrefabHelper.InstantiatePrefab(rankItem.gameObject, listShowGrid.gameObject);
                cog = obj.GetComponent<UIArenaRankItem>();
                _cardshowlist.Add(cog);
            }
            cog.gameObject.SetActive(true);
            cog.name = item.ToString();

            // cog is loop-local, so each inspect callback uses its own row's card.
            cog.SetInfo(res, delegate()
            {
                SltArena(cog.card);
            });

            item++;
        }

        rankItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }


    public void SltArena(ArenaCard arenaCard)
    {
        LookRank = arenaCard.Ranking;
        InfoUIHelper.LookTeam(arenaCard.PlayerID, false);
    }

    protected override void OnDisable()
    {
        DestroyItem();
        base.OnDisable();
    }

    public void DestroyItem()
    {
        foreach (UIArenaRankItem item in _cardshowlist)
        {
            item.UnActiveThis();
        }
    }

}

/// <summary>
/// One row of the top list. isOwer hides the inspect button on the player's own entry.
/// </summary>
public class UIArenaRankItem : UIBase
{


    public UICardICO uiCard;
    public UILabel labName;
    public UILabel labPower;

    public UIJobICO uiJob;

    public UILabel labTop;
    public UISprite imgTop;

    public GameObject btnLook;

    private ArenaCard _card;
    public bool isOwer = false;

    public ArenaCard card
    {
        get 
        {
            return _card;
        }
    }

    public void UnActiveThis()
    {
        gameObject.SetActive(false);
    }

    public void DelThis()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// Stores the card and recomputes isOwer from the player id on every call, since rows are
    /// reused for different cards. The click listener is replaced each time and ignores a null
    /// callback.
    /// </summary>
    public void SetInfo(ArenaCard card, OnBack onClick)
    {
        _card = card;
        isOwer = false;
        if (card.PlayerID == Global.GetInstance().user.playerid)
        {
            isOwer = true;

            btnLook.SetActive(false);
        }
        else
        {
            btnLook.SetActive(true);
        }

        Refresh();

        UIEventListener.Get(btnLook.gameObject).onClick = delegate(GameObject go)
        {
            if (onClick != null)
            {
                onClick();
            }
        };
    }

    private void Refresh()
    {

        // No-op until SetInfo has supplied a card.
        if (_card == null)
        {
            return;
        }

        uiCard.Load((IPlayer)_card);
        labName.text = CardStyle.ToColorName(_card.GetCard().GetBGType, _card.PlayerName);
        labPower.text = _card.Power.ToString();
        uiJob.Load(_card.GetCard());

        // Ranks 1 to 3 use a medal sprite chosen by CardStyle.GetRankImg, and lower ranks use a
        // text label.
        if (_card.Ranking > 3) {
            labTop.gameObject.SetActive(true);
            imgTop.gameObject.SetActive(false);
            labTop.text = "排名：" + _card.Ranking;
        }
        else
        {
            labTop.gameObject.SetActive(false);
            imgTop.gameObject.SetActive(true);
            imgTop.spriteName = CardStyle.GetRankImg(_card.Ranking);
        }
    }
}

public class UICDMessage : UIMessage
{

    public bool isBuy = false;
    public UILabel labTime;
    public UILabel labBuy;
    public UILabel labVipTips;
    public string strBuy = "[4d2d09]是否花费 [ff3600]{0}[-] 元宝清除当前冷却时间[-]";
    public string strVipTips = string.Empty;

    /// <summary>
    /// Players below the required VIP level get the tips text and isBuy false, so confirming only
    /// closes the prompt. Others get the price message and isBuy true. The base Load is then called
    /// with an empty message and the given callback.
    /// </summary>
    public void Load(int VipLv, int BuyPrice, OnBack onBack, bool isShow)
    {
        if (Global.GetInstance().user.viplv < VipLv)
        {
            isBuy = false;
            labVipTips.gameObject.SetActive(true);
            labBuy.gameObject.SetActive(false);
            labVipTips.text = strVipTips;
        }
        else
        {
            isBuy = true;
            labBuy.gameObject.SetActive(true);
            labVipTips.gameObject.SetActive(false);
            labBuy.text = string.Format(strBuy, BuyPrice);
        }
        Load(string.Empty, onBack, isShow);
    }
}

/// <summary>
/// Tower floor reward animation. Show puts the closed bag up, clicking the bag runs the caller's
/// callback, and Load then opens the bag, lists the rewards and plays the light effect. Load needs
/// Show to have run first, because the tweens are created there.
/// </summary>
public class BabelBagEffect : MonoBehaviour
{

    public UIBackground bag;
    public UIBackground bagOpen;
    public UICardICO uiCard;
    public UIBackground lightBG;
    public GameObject mask;

    UIListTween bagTween;
    UIListTween bagOpenTween;
    UIListTween lightBGTween;

    /// <summary>
    /// Floor number shown in the reward message.
    /// </summary>
    int count;

    public UIBagMessage uiMessage;

    /// <summary>
    /// Resets every part to the closed-bag state and clears the mask click. The tweens are built
    /// once, with bagTween being null marking the first call, and bagOpen's sprite is loaded only
    /// then. Later calls reset the open-bag tween instead. The bag tween plays after its sprite
    /// loads.
    /// </summary>
    public void Show(int count, OnBack onFinish)
    {
        this.count = count;
        gameObject.SetActive(true);
        bag.gameObject.SetActive(true);
        bagOpen.gameObject.SetActive(false);
        uiCard.gameObject.SetActive(false);
        lightBG.gameObject.SetActive(false);
        mask.gameObject.SetActive(false);

        UIEventListener.Get(mask.gameObject).onClick = null;

        if (bagTween == null)
        {
            bagTween = UIListTween.Load(bag.gameObject);
            bagOpenTween = UIListTween.Load(bagOpen.gameObject);
            bagOpen.LoadDynamicSprite(MonoMainScene.mono);
            lightBGTween = UIListTween.Load(lightBG.gameObject);
        }
        else
        {
            bagOpenTween.Reset(true);
        }

        bag.LoadDynamicSprite(MonoMainScene.mono, () =>
        {
            bagTween.Show(true);
        });

        UIEventListener.Get(bag.gameObject).onClick = (obj) =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        };
    }

    /// <summary>
    /// Shows the mask and the open bag. When its tween ends it shows the reward message with the
    /// floor number, and closing that message shows the light effect and then calls onBack.
    /// </summary>
    public void Load(List<BagItem> bagItem, OnBack onBack)
    {
        mask.gameObject.SetActive(true);
        bag.gameObject.SetActive(false);
        bagOpen.gameObject.SetActive(true);
        bagOpenTween.Show(true, () =>
        {
            uiMessage.Load(bagItem, string.Format("[4d2d09]恭喜你通关[-][ff3600] 第{0}层[-]", count), () =>
            {
                uiMessage.Close(delegate()
                {
                    lightBG.gameObject.SetActive(true);
                    lightBGTween.Show(true);
                    if (onBack != null)
                    {
                        onBack();
                    }
                });
            }, false);

        });
    }

    /// <summary>
    /// Closes the three background pieces before deactivating the effect.
    /// </summary>
    public void Close()
    {
        bag.Close();
        bagOpen.Close();
        lightBG.Close();
        gameObject.SetActive(false);
    }

}

/// <summary>
/// One selectable card row in the tower fight selection. Selection state lives in the
/// RoleCardSelect wrapper and is mirrored to the checkbox. mainUI enforces the team limit and
/// tracks the selected cards.
/// </summary>
public class BabelFightItemCog : UIListItemMove
{
    public BabelSelectFightUI mainUI;
    public UICardICO cardIcon;
    public UIJobICO cardJob;
    public UILabel cardName;
    public UISprite cardHpRate;
    public UILabel cardPower;

    public UISelectItem checkBox;

    public GameObject hireImg;
    public GameObject rentImg;

    public List<GameObject> checkBoxShow;

    private RoleCardSelect _card;
    public RoleCard card { get { return _card.card; } }

    /// <summary>
    /// Hired cards are forced into the team and cannot be deselected.
    /// </summary>
    private bool _isHire = false;
    public bool isHire { get { return _isHire; } }

    public override void DelThis()
    {
        base.DelThis();
        UnityEngine.Object.Destroy(gameObject);
    }

    public void SetInfo(RoleCardSelect card, bool isHire)
    {
        _card = card;
        _isHire = isHire;

        Refresh();
    }

    /// <summary>
    /// Shows the card and syncs the checkbox. A hired card is selected unless dead and is locked in
    /// the wrapper. A renting card shows an unchecked box, but its wrapper's selected value is left
    /// unchanged. The checkbox is hidden for hired and renting cards.
    /// </summary>
    private void Refresh()
    {
        cardIcon.Load(card);
        cardJob.Load(card);
        cardName.text = card.ToColorName();
        cardHpRate.fillAmount = card.GetHpRate();
        cardPower.text = "[FFCC00]战力[-] [EEEEEE]" + card.Force.ToString() + "[-]";
        checkBox.SetSelected(_card.selected);
        hireImg.SetActive(_isHire);

        if (_isHire)
        {
            checkBox.SetSelected(!card.IsDead);
            _card.selected = !card.IsDead;
            _card.locked = true;
        }

        rentImg.SetActive(card.Renting);
        if (card.Renting)
        {
            checkBox.SetSelected(false);
        }

        SetCheckBoxShow(!_isHire && !card.Renting);
    }

    public bool selected
    {
        get { return checkBox.selected; }
    }

    /// <summary>
    /// Checks run in order: dead, hired, renting, team full (only when adding), then a duplicate
    /// TypeID among living selected cards (only when adding). Only a click that passes all of them
    /// flips the selection and updates mainUI.
    /// </summary>
    private void OnClick()
    {
        if (card.IsDead)
        {
            UIAlter.ShowInfo("阵亡的神将无法上阵");
            return;
        }
        if (_isHire)
        {
            UIAlter.ShowInfo("租用神将无法下阵");
            return;
        }
        if (card.Renting)
        {
            UIAlter.ShowInfo("出租神将无法上阵");
            return;
        }
        if (!_card.selected && mainUI.IsMaxSelect)
        {
            UIAlter.ShowInfo("上阵数已满,无法上阵");
            return;
        }
        // selected reads the checkbox, which Refresh and this method keep equal to _card.selected
        // for clickable rows.
        if (!selected)
        {
            List<RoleCard> _tmplist = mainUI.selectRList;
            foreach (RoleCard c in _tmplist)
            {
                if (!c.IsDead && c.TypeID == _card.card.TypeID)
                {
                    UIAlter.ShowInfo("相同神将不能重复上阵");
                    return;
                }
            }
        }

        _card.selected = !_card.selected;
        checkBox.SetSelected(_card.selected);
        mainUI.SetLastCard(_card.card, _card.selected);
        mainUI.RefreshHead();
    }
    public void SetCheckBoxShow(bool bshow)
    {
        foreach (GameObject obj in checkBoxShow)
        {
            obj.SetActive(bshow);
        }
    }
}

/// <summary>
/// Gives the tower info panel first claim on a main button. When OnOpenUI returns true the default
/// handling is skipped.
/// </summary>
public class BabelMainBtnCog : MainBtnCog
{
    public UIBabelInfo babelUI;

    public override void OnClickBtn(MainBtnType type)
    {
        if (babelUI.OnOpenUI(type))
            return;

        base.OnClickBtn(type);
    }
}

/// <summary>
/// Container for the tower info, rent/hire and fight panels.
/// </summary>
public class BabelMainUI : UIBase
{
    public UIBabelInfo uiBabelInfo;
    public UIRentHireMain uiRentHire;
    public UIBabelFightMainUI uiBabelFight;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    /// <summary>
    /// True while any of the three child panels is active.
    /// </summary>
    public bool isOpen
    {
        get
        {
            if (uiBabelInfo.activeSelf||uiRentHire.activeSelf||uiBabelFight.activeSelf)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// The container finishes opening only after the info panel has opened, and then shows it.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        uiBabelInfo.TryOpen(new object[] { null }, delegate(UIBase ui)
        {
            base.OnTryOpen(objs, callback);
            uiBabelInfo.SetShow(true);
        });
    }

    /// <summary>
    /// Showing only activates the container. Hiding hides the three child panels but leaves the
    /// container itself active.
    /// </summary>
    public override void SetShow(bool bshow)
    {
        if (bshow)
        {
            gameObject.SetActive(bshow);
        }
        else
        {
            uiBabelInfo.SetShow(false);
            uiRentHire.SetShow(false);
            uiBabelFight.SetShow(false);
        }
    }

    private void Refresh()
    {

    }

}

/// <summary>
/// Equip handling for tower heroes. After a server-side equip change it reloads the tower data so
/// the hero shown in the team card comes from the fresh fight list.
/// </summary>
public class BabelSelectEquipUI : TeamSelectEquipUI
{
    public override void OnClickEquip(TeamSelectEquipItemCog cog, bool isuse)
    {
        if (_heroCard == null)
        {
            return;
        }

        // Blocks equipment whose required level is above the hero's.
        if (_heroCard.Level < cog.card.EquipLv)
        {
            UIAlter.ShowInfo("等级不足,无法穿戴!");
            return;
        }

        // The change is applied to the player's own copy of the card, looked up by the tower
        // hero's ID. It stops if there is none.
        RoleCard usercard = Global.GetInstance().rolecards.FindCard(_heroCard.ID);

        if (usercard == null)
        {
            return;
        }

        UIAlter.Open();
        // Mode 1 equips the item and 2 is used when isuse is false. On success the card's stats
        // are recalculated, the tower info is reloaded, and _heroCard is swapped for the matching
        // card from the reloaded fight list before the team card view reopens in place of this
        // one.
        EquipCardHelper.ChangeEquipHero(MonoMainScene.mono, Global.GetInstance().equipcards,
            cog.card, usercard,
            (isuse == true ? 1 : 2), delegate(bool chgok)
            {
                if (chgok)
                {
                    if (usercard != null)
                    {
                        RoleCardHelper.AppendEquipValue(usercard);
                    }

                    ReLoadBabelInfo(delegate(bool loadok)
                    {
                        UIAlter.Close();
                        if (loadok)
                        {
                            List<RoleCard> temp = BabelDataManager.fightInfo.fightsList;

                            foreach (RoleCard card in temp)
                            {
                                if (card.ID == _heroCard.ID)
                                {
                                    _heroCard = card;
                                    break;
                                }
                            }
                            TeamCardUI.TryOpen(new object[] { _heroCard }, delegate(UIBase ui)
                            {
                                SetShow(false);
                                ui.SetShow(true);
                            });

                        }
                        else
                        {
                            UIAlter.OpenFail();
                        }
                    });
                }
                else
                {
                    UIAlter.Close();
                }
            });
    }

    /// <summary>
    /// Setting babelRefresh first makes GetBabelInfo fetch fresh data instead of returning cached
    /// data.
    /// </summary>
    private void ReLoadBabelInfo(OnFinish onBack)
    {
        BabelDataManager.babelRefresh = true;
        BabelDataManager.GetBabelInfo(onBack);
    }
}
