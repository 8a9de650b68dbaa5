/*
 * Runs the equipment star-upgrade panel. The player picks an equip card through selectUI and then
 * upgrades it in one of three ways: one star at a time, with an auto loop, or through
 * equipAutoIntensifyUI. In the auto loop, autoLvUpTimer calls AutoLvUp on each tick. Each tick
 * only adds to autoLvUpCount and previews the result on a temporary card. OnCancelLvUp then sends
 * the whole count in one EquipCardHelper.UpEquipStar call. Refresh draws labels, buttons and
 * property rows from _equipCard, while RefreshAutoInfo draws them from the preview card.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipLvUpUI : UIBase {
    /// <summary>
    /// OnTryOpen checks this through InfoUIHelper.IsOpenFun, but only until IsOpen has been set.
    /// </summary>
    protected OpenFunType FunType = OpenFunType.EquipLvUp;

    /// <summary>
    /// Most stars one auto run can queue. Reaching it ends the run and commits the queued stars.
    /// </summary>
    private const int MAX_AUTOLVUP_COUNT = 999;
    /// <summary>
    /// Interval passed to the auto timer. It is also how long the single-upgrade button's collider
    /// stays disabled after each request.
    /// </summary>
    private const int AUTO_LVUP_DELAY = 800;
    /// <summary>
    /// Set true once the function check in OnTryOpen has passed, so later opens skip that check.
    /// </summary>
    public bool IsOpen = false;

    public UIBG bg;
    public EquipSelectUI selectUI;
    public UIEquipAutoIntensify equipAutoIntensifyUI;

    public UICardICO icoShow;
    public UILabel equipName;
    public UILabel needMoney;
    public UILabel starLevel;
    public UILabel newstarLevel;
    public UIGrid listShowGrid;

    public GameObject lvUpBtn;

    public GameObject autoLvUpBtn;
    public GameObject cancelBtn;

    public GameObject autoEquipBtn;
    public GameObject selectBtn;

    public UIBackground uiBG;

    public GameObject closeBtn;

    public List<EquipPropertyItemCog> propertyshowlist = new List<EquipPropertyItemCog>();

    private GTimer autoLvUpTimer;
    private EquipCard _equipCard;

    public EffectControl effectControl;


    /// <summary>
    /// Animation frame rates for the effect: eftSpeed for single upgrades, eftSpeedF for auto-loop
    /// ticks.
    /// </summary>
    public int eftSpeed = 8;
    public int eftSpeedF = 16;

    /// <summary>
    /// Stars queued in the current auto run but not yet sent to EquipCardHelper. It goes back to 0
    /// after each commit.
    /// </summary>
    private int autoLvUpCount;
    public GameObject emptyShow;

    /// <summary>
    /// Shown for the length of an auto run to cover this panel's other controls.
    /// </summary>
    public GameObject uiMask;

    public UIBG uiBGs;

    protected override void Awake() {
        base.Awake();

        UIEventListener.Get(lvUpBtn).onClick = OnLvUp;
        UIEventListener.Get(autoEquipBtn).onClick = OnAutoEquipLv;
        UIEventListener.Get(selectBtn).onClick = OnSelect;
        UIEventListener.Get(autoLvUpBtn).onClick = OnAutoLvUp;
        UIEventListener.Get(cancelBtn).onClick = OnCancelLvUp;

        // The timer is created here, so AutoLvUping and RefreshBtn treat it as stopped until Awake
        // has run.
        autoLvUpTimer = new GTimer(MonoMainScene.mono, AUTO_LVUP_DELAY);
        autoLvUpTimer.onTimer.add(AutoLvUp);

        InitBG();
    }

    protected override void OnEnable() {
        // Shows the auto-equip button instead of the plain upgrade button when the player level
        // reaches EquipAutoLv, or when VIP is 5 or more and NewGameHelper allows it.
        if (Global.GetInstance().user.lv >= Global.GetInstance().gameConfigData.EquipAutoLv
            || (Global.GetInstance().user.viplv >= 5 && NewGameHelper.CanOnAutoEquipLv()))
        {
            lvUpBtn.SetActive(false);
            autoEquipBtn.SetActive(true);
        }
        else
        {
            autoEquipBtn.SetActive(false);
            lvUpBtn.SetActive(true);
        }
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开铁匠铺界面");

        bg.downLeft.SetActive(false);
        Refresh();
        bg.helpType = E_GameHelpType.EquipLvUp;
        uiMask.SetActive(false);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        bg.downLeft.SetActive(true);
        // Leaving the panel during an auto run commits the queued stars through OnCancelLvUp.
        if (autoLvUpTimer.running) {
            OnCancelLvUp(null);
        }
        autoLvUpTimer.Stop();
    }

    private void InitBG() {
        bg.downLeft.SetActive(false);
        bg.downRight.SetActive(false);
    }

    private void OnSelect(GameObject obj) {
        // Blocked during an auto run, because the queued count is committed against whatever
        // _equipCard is set when the run is cancelled.
        if (autoLvUpTimer.running) {
            return;
        }
        selectUI.TryOpen(null, (ui) => {
            GuideMgr.GetInstance().SendGuideMsg("点击打开装备列表");
            if (_equipCard != null) {
                selectUI.SetSelected(_equipCard);
            }
            MonoMainScene.AddSetActive(uiBGs.gameObject, false);
            SetShow(false);
            selectUI.SetShow(true);
        });
    }

    /// <summary>
    /// isMaxLevel(true) means no further star is possible right now. isMaxLevel(false) then tells
    /// "fully upgraded" apart from "raise the level first". HasSilver checks the cost of the next
    /// star.
    /// </summary>
    private void OnLvUp(GameObject obj) {
        if (_equipCard == null || AutoLvUping) {
            return;
        }
        if (_equipCard.isMaxLevel(true)) {
            if (_equipCard.isMaxLevel(false)) {
                UIAlter.ShowInfo("已到达最高等级!");
            } else {
                UIAlter.ShowInfo("提升等级后才可以继续强化");
            }
            return;
        }
        if (!InfoUIHelper.HasSilver(_equipCard.UpStarMoney)) {
            return;
        }
        LoadEffect(null);
        LvUp(1);
    }

    private void OnAutoLvUp(GameObject obj) {
        if (_equipCard == null || AutoLvUping) {
            return;
        }
        if (_equipCard.isMaxLevel(true)) {
            if (_equipCard.isMaxLevel(false)) {
                UIAlter.ShowInfo("已到达最高等级!");
            } else {
                UIAlter.ShowInfo("提升等级后才可以继续强化");
            }
            return;
        }
        if (!InfoUIHelper.HasSilver(_equipCard.UpStarMoney)) {
            return;
        }
        // The main-button mask and uiMask block other input during the run. OnCancelLvUp removes
        // both.
        MonoMainScene.GetNowScene<GameMainScene>().SetMainBtnMask(true);
        LoadEffect(null);
        // Runs the first tick straight away, so one star is queued without waiting a full
        // interval.
        AutoLvUp(null);
        autoLvUpTimer.Start();
        uiMask.SetActive(true);
        RefreshBtn();
    }

    /// <summary>
    /// The masks are cleared even when no run is active, because AutoLvUp's stop paths also come
    /// through here.
    /// </summary>
    private void OnCancelLvUp(GameObject obj) {
        MonoMainScene.GetNowScene<GameMainScene>().SetMainBtnMask(false);
        uiMask.SetActive(false);
        if (_equipCard == null || !autoLvUpTimer.running) {
            return;
        }
        autoLvUpTimer.Reset();
        // Example: three ticks leave autoLvUpCount at 3. LvUp(3) then sends a single request for
        // three stars and plays no effect, since only a count of 1 does.
        if (autoLvUpCount > 0) {
            LvUp(autoLvUpCount);
            autoLvUpCount = 0;
        }
        RefreshBtn();
    }

    /// <summary>
    /// Called once per timer tick. The cap, star and silver checks are all done against
    /// autoLvUpCount + 1. For example, with 2 queued it checks that 3 stars are possible and
    /// affordable before queuing the third.
    /// </summary>
    private void AutoLvUp(object obj) {
        if (_equipCard == null) {
            autoLvUpTimer.Reset();
            autoLvUpCount = 0;
            RefreshBtn();
            return;
        }
        if (autoLvUpCount >= MAX_AUTOLVUP_COUNT) {
            OnCancelLvUp(null);
            return;
        }
        if (!_equipCard.CanUpStarNum(autoLvUpCount + 1)) {
            UIAlter.ShowInfo("已到达最高等级!");
            OnCancelLvUp(null);
            return;
        }
        if (!InfoUIHelper.HasSilver(_equipCard.GetUpStarMoney(autoLvUpCount + 1))) {
            OnCancelLvUp(null);
            return;
        }
        autoLvUpCount++;
        // The fast effect plays on every queued tick, even though nothing has been sent yet.
        PlayEffect(null, true);
        RefreshAutoInfo();
    }

    private void LvUp(int count) {
        // Only a single-star upgrade plays the normal-speed effect after success.
        bool playeffect = (count == 1);
        // Disables the button for AUTO_LVUP_DELAY to block repeat clicks while the request is
        // pending.
        lvUpBtn.collider.enabled = false;
        GTimer.AddTimer(MonoMainScene.mono, AUTO_LVUP_DELAY, (go) => {
            lvUpBtn.collider.enabled = true;
        });
        GuideMgr.GetInstance().SendGuideMsg("点击强化按钮");
        // This alert is opened before the request. The callback either closes it or switches it to
        // the fail state, and then redraws the panel in both cases.
        UIAlter.Open();
        EquipCardHelper.UpEquipStar(this, Global.GetInstance().equipcards, _equipCard, count, (chgok) => {
            if (chgok) {
                UIAlter.Close();
                if (playeffect) {
                    PlayEffect(null, false);
                }
            } else {
                UIAlter.OpenFail();
            }
            Refresh();
        });
    }

    private void OnAutoEquipLv(GameObject obj) {
        if (_equipCard == null || AutoLvUping) {
            return;
        }
        if (_equipCard.isMaxLevel(true)) {
            if (_equipCard.isMaxLevel(false)) {
                UIAlter.ShowInfo("已到达最高等级!");
            } else {
                UIAlter.ShowInfo("提升等级后才可以继续强化");
            }
            return;
        }
        if (!InfoUIHelper.HasSilver(_equipCard.UpStarMoney)) {
            return;
        }
        // Number of levels the helper finds affordable with the player's current money. It is
        // passed on as the choice limit.
        int addlevel = EquipCardHelper.GetCanLvMaxLevel(_equipCard, Global.GetInstance().user.money);
        // The first callback gets isLvUp: when true it previews the gains for AddLevel levels,
        // otherwise it refreshes. The second callback plays the effect and then refreshes.
        equipAutoIntensifyUI.Open(_equipCard, addlevel, (isLvUp) => {
            if (isLvUp) {
                RefreshAutoPropertyInfo(equipAutoIntensifyUI.AddLevel);
            } else {
                Refresh();
            }
        }, () => {
            PlayEffect(null, false);
            Refresh();
        });
    }

    /// <summary>
    /// Returns how many stars the player can afford. It walks i from 1 and stops at the first i
    /// whose GetUpStarMoney(i) exceeds money. Example: costs 100, 250, 450 with 300 money give 2.
    /// If every step is affordable it returns lastStar.
    /// </summary>
    private int GetCanLvMaxLevel() {
        for (int i = 1; i <= _equipCard.lastStar; i++) {
            if (_equipCard.GetUpStarMoney(i) > Global.GetInstance().user.money ) {
                return i - 1;
            }
        }
        return _equipCard.lastStar;
    }

    private void Refresh() {
        if (_equipCard == null) {
            icoShow.SetShow(false);
            equipName.text = "[FFCC00]请选择所需强化的装备[-]";
            needMoney.text = "[FFCC00]  暂无银两消耗[-]";
            starLevel.text = string.Empty;
            newstarLevel.text = string.Empty;
            emptyShow.SetActive(true);
        } else {
            emptyShow.SetActive(false);
            icoShow.SetShow(true);
            icoShow.Load(_equipCard);
            equipName.text = _equipCard.ToNameString();
            // Three money states: fully upgraded, level must be raised first, or the silver cost
            // of the next star.
            if (_equipCard.isMaxLevel(true)) {
                if (_equipCard.isMaxLevel(false)) {
                    needMoney.text = "[FFCC00]  强化已满[-]";
                } else {
                    needMoney.text = "[FFCC00]提升等级可继续强化[-]";
                }
            } else {
                needMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]" + _equipCard.UpStarMoney.ToString() + "[-]";
            }
            starLevel.text = _equipCard.StarNum.ToString();
            newstarLevel.text = _equipCard.MaxLevel.ToString();
        }
        RefreshBtn();
        RefreshShowList();
    }

    /// <summary>
    /// Exactly one of the auto and cancel buttons is visible, following whether the timer is
    /// running.
    /// </summary>
    private void RefreshBtn() {
        if (autoLvUpTimer == null) {
            autoLvUpBtn.SetActive(true);
            cancelBtn.SetActive(false);
        } else {
            autoLvUpBtn.SetActive(!autoLvUpTimer.running);
            cancelBtn.SetActive(autoLvUpTimer.running);
        }
    }

    /// <summary>
    /// Rows past EffectList.Count are cleared. NextEffectList must have at least as many entries as
    /// EffectList, because it is read with the same index.
    /// </summary>
    private void RefreshShowList() {
        if (_equipCard != null) {
            for (int i = 0; i < propertyshowlist.Count; i++) {
                if (i < _equipCard.EffectList.Count) {
                    propertyshowlist[i].SetInfo(_equipCard.EffectList[i], _equipCard.NextEffectList[i],_equipCard.isMaxLevel(false));
                } else {
                    propertyshowlist[i].Clear();
                }
            }
        } else {
            // With no card, only the first two rows are cleared, so propertyshowlist must hold at
            // least two rows.
            propertyshowlist[0].Clear();
            propertyshowlist[1].Clear();
        }
    }



    private void RefreshAutoInfo() {
        if (_equipCard == null) return;
        // Preview card at StarNum plus the queued count. It is never stored, so _equipCard keeps
        // its real star count until the commit.
        EquipCard tempCard = new EquipCard(_equipCard.ID, _equipCard.StaticID, _equipCard.StarNum + autoLvUpCount, _equipCard.HeroID, _equipCard.State);
        equipName.text = tempCard.ToNameString();
        if (tempCard.isMaxLevel(true)) {
            if (tempCard.isMaxLevel(false)) {
                needMoney.text = "[FFCC00]  强化已满[-]";
            } else {
                needMoney.text = "[FFCC00]提升等级可继续强化[-]";
            }
        } else {
            needMoney.text = "[FFCC00]消耗银两 [-][EEEEEE]" + tempCard.UpStarMoney.ToString() + "[-]";
        }
        starLevel.text = tempCard.StarNum.ToString();
        newstarLevel.text = tempCard.MaxLevel.ToString();
        for (int i = 0; i < propertyshowlist.Count; i++) {
            if (i < tempCard.EffectList.Count) {
                propertyshowlist[i].SetInfo(tempCard.EffectList[i], tempCard.NextEffectList[i],tempCard.isMaxLevel(false));
            } else {
                propertyshowlist[i].Clear();
            }
        }
    }


    /// <summary>
    /// Each row multiplies the per-star gain it stored in its last SetInfo call by Count.
    /// </summary>
    private void RefreshAutoPropertyInfo(int Count) {
        for (int i = 0; i < propertyshowlist.Count; i++) {
            propertyshowlist[i].SetInfo(Count);
        }
    }

    private void LoadEffect(OnBack onBack) {
        effectControl.Load(onBack);

    }
    private void PlayEffect(OnBack onBack, bool isfast) {
        if (isfast) {
            effectControl.spriteAnimation.framesPerSecond = eftSpeedF;
        } else {
            effectControl.spriteAnimation.framesPerSecond = eftSpeed;
        }
        // On the WP platform the effect is drawn at double scale.
        if (Global.platform == SysPlatform.WP) {
            effectControl.transform.localScale = new Vector3(2f, 2f, 1f);
        }
        effectControl.SetPlay(false, onBack);
    }

    /// <summary>
    /// Reports false while the timer has not been created yet.
    /// </summary>
    public bool AutoLvUping {
        get { return autoLvUpTimer != null ? autoLvUpTimer.running : false; }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback) {
        // objs must have at least one element. A null or non-EquipCard first entry leaves no card
        // selected.
        _equipCard = objs[0] as EquipCard;
        if (_equipCard != null) {
            effectControl.Load(null);
        }
        // When the function is locked the method returns without calling the callback, so the
        // panel never opens.
        if (!IsOpen && !InfoUIHelper.IsOpenFun(FunType))
            return;
        IsOpen = true;
        // The background sprite loads asynchronously. The base open, and with it the callback,
        // runs only once loading finishes.
        uiBG.LoadDynamicSprite(MonoMainScene.mono, () => {
            uiBGs.gameObject.SetActive(true);
            base.OnTryOpen(objs, callback);
        });
    }

    public override void SetShow(bool bshow) {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
