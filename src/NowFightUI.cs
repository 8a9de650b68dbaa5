/*
 * Shows the current boss-challenge tab: the challenging star's card, a start or end countdown, an
 * attack button and a replay button. All of it is driven by StarVsBossMgr.bossInfo, captured in
 * OnTryOpen. Refresh picks texts and button states from the challenge State. SetTime runs a
 * countdown whose end reloads the info and calls Refresh again, so the tab moves from not started
 * to started to ended on its own. RefreshBtn then overrides the buttons once a fight result with a
 * replay exists.
 */
using System;
using UnityEngine;

public class NowFightUI : UIBaseTab
{
    public GameObject btnAtk;
    public UIGrid btnGrid;
    public UILabel timeText;
    public UILabel timeName;
    public UISpriteCard cardShow;
    public UILabel starName;
    public UIBackground BG;
    public GameObject fightClick;
    public UISprite stateImg;
    public GameObject lookReloadClick;
    private StarVsBossInfo _info;
    private UIStopWatch watch;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(lookReloadClick).onClick = OnLookReload;
        UIEventListener.Get(btnAtk).onClick = OnFight;
    }

    private void OnLookReload(GameObject obj)
    {
        // Only a positive ReloadID names a recorded fight; the ID is stored globally before the
        // replay view is opened.
        if (_info.ReloadID > 0)
        {
            Global.GetInstance().BossFightRecordID = _info.ReloadID;
            InfoUIHelper.BeAttack();
        }
    }

    private void OnFight(GameObject obj)
    {
        // Attacking is allowed only for the player's own star while the challenge runs; this tab
        // control is stored in needOpenUI before the fight starts.
        if (!_info.IsMe || _info.State != StarVsBossState.Start)
            return;
        Global.GetInstance().AttackStarBoss = true;
        Global.GetInstance().needOpenUI = TabControl;
        InfoUIHelper.BeAttack();
    }

    private void Refresh()
    {
        // A StarStaticID of 0 means no star, shown with the placeholder card.
        if (_info.StarStaticID == 0)
        {
            cardShow.Load(MonoMainScene.mono, "nullcard", CardSize.Big, () => { }, true);
        }
        else
        {
            cardShow.Load(MonoMainScene.mono, _info.StarStaticID, CardSize.Big, () => { }, true);
        }
        // The button is reset to hidden and the text to white first; only the branches below turn
        // it on or recolor the text.
        btnAtk.SetActive(false);
        timeText.color = new Color(1f, 1f, 1f, 1f);
        if (_info.State == StarVsBossState.Start)
        {
            timeName.text = "结束时间";
            // If the end time has already passed on the server clock, a fixed label replaces the
            // countdown.
            if (GameHeartMgr.GetInstance().ServerTime > _info.EndTime)
                timeText.text = "[00ff00]即将结束[-]";
            else
                SetTime(_info.EndTime);
            if (_info.IsMe)
            {
                btnAtk.SetActive(true);
                btnAtk.GetComponent<UISprite>().alpha = 1f;
                btnAtk.collider.enabled = true;
            }
        }
        else if (_info.State == StarVsBossState.NoStart)
        {
            timeName.text = "开始时间";
            if (GameHeartMgr.GetInstance().ServerTime > _info.StartTime)
                timeText.text = "[00ff00]即将开始[-]";
            else
                SetTime(_info.StartTime);
            if (_info.IsMe)
            {
                btnAtk.SetActive(true);
                // Before the start, the owner sees the button dimmed to 0.6 alpha with its
                // collider off, so it can't be clicked.
                btnAtk.GetComponent<UISprite>().alpha = 0.6f;
                btnAtk.collider.enabled = false;
            }
        }
        else
        {
            timeName.text = "挑战时间";
            timeText.text = "[00ff00]已经结束[-]";
        }
        starName.text = _info.StarName;
        RefreshBtn();
        btnGrid.repositionNow = true;
    }

    private void SetTime(DateTime time)
    {
        // Countdown color; the stopwatch component is looked up once and cached.
        timeText.color = NGUIText.ParseColor("ff3600", 0);
        if (watch == null)
            watch = timeText.GetComponent<UIStopWatch>();
        // Stopping first keeps an earlier countdown from running alongside the new one.
        watch.Stop();
        // Counts down the gap between the target and the server time. When it ends, the info is
        // reloaded and the view rebuilt, which picks up the next state's time.
        watch.BeginToEasy(MonoMainScene.mono, time - GameHeartMgr.GetInstance().ServerTime, () => StarVsBossMgr.LoadVsInfo(isok =>
        {
            _info = StarVsBossMgr.bossInfo;
            Refresh();
        }));
    }

    private void RefreshBtn()
    {
        // NoVs shows the fight button. Otherwise the result image appears, and with a positive
        // ReloadID the fight and attack buttons give way to the replay button and a win or loss
        // sprite.
        if (_info.VsState == StarVsBossVsState.NoVs)
        {
            stateImg.gameObject.SetActive(false);
            fightClick.SetActive(true);
            lookReloadClick.SetActive(false);
        }
        else
        {
            Debug.Log(_info.ReloadID);
            stateImg.gameObject.SetActive(true);
            if (_info.ReloadID > 0)
            {
                fightClick.SetActive(false);
                btnAtk.SetActive(false);
                lookReloadClick.SetActive(true);
                stateImg.spriteName = _info.VsState == StarVsBossVsState.Win ? "诛魔大会_胜利" : "诛魔大会_失败";
            }
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _info = StarVsBossMgr.bossInfo;
        // The tab finishes opening only after the background sprite has loaded.
        BG.LoadDynamicSprite("BossBG", MonoMainScene.mono, () => base.OnTryOpen(objs, callback));
    }

    protected override void OnTabEnabled()
    {
        // Refresh runs on each tab switch so the countdown and buttons reflect the latest info.
        Refresh();
        base.OnTabEnabled();
    }
}
