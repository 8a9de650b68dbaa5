/*
 * Plays a chain of task dialogue lines. OnTryOpen looks up the talk by the ID in the first
 * argument, and Refresh shows the player or NPC side and loads its avatar. The avatar callback
 * sets _readyTalk, which Update turns into a coroutine that starts the typewriter text. Clicks
 * skip the typing, step to NextTalk, or close the panel at the end of the chain and run the finish
 * callback. When no finish callback was set, closing asks the task map to auto move.
 */
using System.Collections;
using UnityEngine;

public class TaskTalkUI : UIBase
{
    public TaskMapUI taskMapUI;
    public UISpriteCard npcAvatar;
    public UISpriteCard playerAvatar;
    public UILabel playerName;
    public UILabel npcName;
    public UILabel npcTalk;
    public UILabel taskName;
    public GameObject nextImg;
    public GameObject npcShow;
    public GameObject npcTalkBG;
    public GameObject playerShow;
    public GameObject playerTalkBG;

    public delegate void TalkFinish();

    private TaskTalkItem _talk;
    private TalkFinish _talkFinish;
    private TypewriterEffect _textEffect;
    /// <summary>
    /// True from SetTalk or Refresh until SetShowText runs; while it is true, clicks and OnTryOpen
    /// are ignored.
    /// </summary>
    private bool _locking;
    /// <summary>
    /// Set by the avatar load callback and consumed in Update, so the text coroutine starts from
    /// Update.
    /// </summary>
    private bool _readyTalk;

    /// <summary>
    /// True while the typewriter is still revealing text.
    /// </summary>
    private bool _talking
    {
        get { return _textEffect != null && _textEffect.isActive; }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _talkFinish = null;
        _talk = null;
        _locking = false;
        _readyTalk = false;
        npcAvatar.BGImgName = string.Empty;
        playerAvatar.BGImgName = string.Empty;
        Global.GetInstance().lastCloseTaskTime = System.DateTime.Now;
        // The chain ended without a finish callback, so the map's auto move runs once the panel
        // closes.
        if (taskChecking)
        {
            taskMapUI.CheckAutoMoveTask();
            taskChecking = false;
        }
    }
    bool taskChecking = false;

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    private void Update()
    {
        if (_readyTalk)
        {
            _readyTalk = false;
            StartCoroutine(SetShowText(_talk.TalkText));
        }
    }

    public void OnClick()
    {
        // Order matters: a locked state is ignored, running text is completed at once, a missing
        // talk closes the panel, NextID 0 ends the chain, and anything else advances.
        if (_locking)
        {
            return;
        }
        if (_talking)
        {
            _textEffect.Finish(true);
            return;
        }
        if (_talk == null)
        {
            SetShow(false);
            return;
        }
        if (_talk.NextID == 0)
        {
            if (_talkFinish != null)
            {
                taskChecking = false;
                _talkFinish();
                _talkFinish = null;
            }
            else
            {
                taskChecking = true;
            }
            _talk = null;
            SetShow(false);
            
            return;
        }
        if (_talk.NextTalk == null)
        {
            // When the next line is missing, the current line is shown again by Refresh.
            Trace.Log("下一句对话不存在! 当前对话ID :" + _talk.ID);
        }
        else
        {
            _talk = _talk.NextTalk;
        }
        Refresh();
    }

    private void Refresh()
    {

        if (_talk == null)
        {
            SetShow(false);
        }
        else
        {
            // Locks clicks, clears the text and stops any running effect before the avatar loads.
            _locking = true;
            npcTalk.text = string.Empty;
            if (_textEffect != null)
            {
                _textEffect.Stop();
            }
            SetTalk();
        }
    }

    private void SetTalk()
    {
        // AvatarID "0" means the player speaks and shows the main card's image; any other value is
        // loaded as the NPC avatar. The other side's BGImgName is cleared, so it reloads the next
        // time that side speaks.
        if (_talk.AvatarID == "0")
        {
            playerShow.SetActive(true);
            playerTalkBG.SetActive(true);
            npcTalkBG.SetActive(false);
            npcShow.SetActive(false);
            npcAvatar.BGImgName = string.Empty;
            // An avatar that is already loaded skips the load, and the text starts on the next
            // Update.
            if (playerAvatar.BGImgName != Global.GetInstance().user.maincard.CardData.Image)
            {
                playerAvatar.Load(MonoMainScene.mono, Global.GetInstance().user.maincard, CardSize.Middle2, delegate { _readyTalk = true; }, true, true);
            }
            else
            {
                _readyTalk = true;
            }
            playerName.text = Global.GetInstance().user.name;
        }
        else
        {
            playerShow.SetActive(false);
            playerTalkBG.SetActive(false);
            npcTalkBG.SetActive(true);
            npcShow.SetActive(true);
            playerAvatar.BGImgName = string.Empty;
            if (npcAvatar.BGImgName != _talk.AvatarID)
            {
                npcAvatar.Load(MonoMainScene.mono, _talk.AvatarID, CardSize.Middle2, delegate { _readyTalk = true; }, true, true);
            }
            else
            {
                _readyTalk = true;
            }
            npcName.text = _talk.TalkName;
        }
    }

    private IEnumerator SetShowText(string str)
    {
        yield return new WaitForEndOfFrame();
        _locking = false;
        if (_textEffect == null)
        {
            // The effect is created once, with the speed from the game config, and reused for
            // later lines.
            _textEffect = TypewriterEffect.AddTypewriterEffect(npcTalk.gameObject, Global.GetInstance().gameConfigData.DynamicTextSpeed, new EventDelegate(OnTalkFinish));
        }

        npcTalk.text = string.Empty;
        _textEffect.ResetToBeginning();

        _textEffect.fullText = str;
    }

    private void OnTalkFinish()
    {
    }

    public void SetTalkFinish(TalkFinish finish)
    {
        _talkFinish = finish;
    }

    private bool SetTalk(int talkid)
    {
        // If the talk ID is not found, this logs a warning, unlocks and returns false.
        _locking = true;
        _talk = Global.GetInstance().taskTalkInfo.GetTaskTalk(talkid);
        if (_talk == null)
        {
            Trace.LogWarning("任务对话不存在,对话ID: " + talkid);
            _locking = false;
            return false;
        }
        Refresh();
        return true;
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (_locking)
        {
            return;
        }
        // The panel opens only when the talk exists; otherwise an alert is shown.
        if (SetTalk((int)objs[0]))
        {
            base.OnTryOpen(objs, callback);
        }
        else
        {
            UIAlter.ShowInfo("任务对话出错,请联系小林!");
        }
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
