/*
 * Drives the dialog shown when a task NPC is clicked on the map. OnTryOpen takes the NPC and its
 * task list. With no task it loads the avatar, and once the avatar is loaded Update starts a
 * coroutine that types out the NPC's line. With a task it goes straight to OnClick, which branches
 * on the first task's state: it accepts or hands in the task over the network, plays a talk
 * through TaskTalkUI, or prepares a battle through TeamSortMainUI. _locking makes clicks do
 * nothing until the talk text has started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class NewNpcTalkUI : UIBase
{
    public TaskMapUI taskMapUI;
    public UISpriteCard npcAvatar;
    public UILabel npcName;
    public UILabel npcTalk;
    public GameObject nextImg;
    public TaskTalkUI taskTalkUI;
    public TeamSortMainUI sortMainUI;

	/// <summary>
	/// _npc and _task are set in OnTryOpen; _task is the first entry of the passed list, or null
	/// when that list is empty.
	/// </summary>
	NPCItem _npc;
	TaskInfo _task;

    private TypewriterEffect _textEffect;
    /// <summary>
    /// True only while the typewriter exists and is still revealing text; OnClick uses it to choose
    /// between completing the line and closing the panel.
    /// </summary>
    private bool _talking { get { return _textEffect != null && _textEffect.isActive; } }

    /// <summary>
    /// Starts true, so clicks are ignored until OnTryOpen or SetShowText clears it.
    /// </summary>
    private bool _locking = true;
	/// <summary>
	/// Raised by the avatar load callback in Refresh, so the talk text starts only after the avatar
	/// has loaded.
	/// </summary>
	bool _readyTalk;

    void Update()
    {
        if (_readyTalk)
        {
            // Cleared before the coroutine starts, so each avatar load starts the text once.
            _readyTalk = false;
            StartCoroutine(SetShowText(_npc.Talk));
        }
    }


    void OnClick()
    {
        if (_locking) { return; }
        // Without a task the panel only shows talk: a click while typing completes the line, and a
        // click after that closes the panel.
        if (_task == null) {
            if (_talking) { _textEffect.Finish(true); }
            else{
                SetShow(false);            
            }
            return;
        }

        // The NPC is recorded on the map before any state branch runs, including a failed request.
        taskMapUI.lastTaskNpc = _npc;
        switch (_task.State) {
            case TaskState.CanGet:
                // UIAlter stays open while the accept request is pending and is closed only on
                // success; the failure path leaves it to the reload flow.
                UIAlter.Open();
				NetManager.GetTask(MonoMainScene.mono, _task.ID, delegate(NetReceive receive) {
					if (receive.isComplate) {
						UIAlter.Close();
                        // After the accept talk ends, InfoUIHelper.HasOpenFun runs and the map
                        // checks whether to move on to the next task automatically.
                        taskTalkUI.TryOpen(_task.TaskData.GetTaskTalk, delegate(UIBase ui)
			            {
			                taskTalkUI.SetTalkFinish(delegate(){
                                InfoUIHelper.HasOpenFun();
                                taskMapUI.CheckAutoMoveTask();
                            });
                            taskTalkUI.taskName.text = _task.TaskData.Name;
                            SetShow(false);
			                taskTalkUI.SetShow(true);
			            });


					} else {
                        // On failure the user task list is reloaded from the server; only then is
                        // the map refreshed, the error shown and the panel hidden.
                        Global.GetInstance().usertask.LoadUserTask(MonoMainScene.mono, (loadok) =>
                        {
							taskMapUI.RefreshTask();
                            UIAlter.ShowInfo("接任务失败,请重试");
							SetShow(false);
						});
					}
				});
                break;
            case TaskState.Now:
                switch (_task.TaskData.ContentType)
                {
                    case TaskContent.GoTo:
                        // A target talk ID of 0 skips the talk and opens the battle setup at once;
                        // any other ID opens the battle setup when that talk finishes.
                        if (_task.TaskData.TarghtTaskTalk == 0)
                        {
                            ReadyFight();
                        }
                        else
                        {
                            taskTalkUI.TryOpen(_task.TaskData.TarghtTaskTalk, delegate(UIBase ui)
                            {
                                taskTalkUI.taskName.text = _task.TaskData.Name;
                                taskTalkUI.SetTalkFinish(delegate()
                                {
                                    ReadyFight();
                                });
                                SetShow(false);
                                taskTalkUI.SetShow(true);
                            });
                        }
                        break;
                    // Clicking does nothing for Enter tasks.
                    case TaskContent.Enter:
                        break;

				default:
					// All other content types only play the target talk, with no finish callback.
					taskTalkUI.TryOpen(_task.TaskData.TarghtTaskTalk, delegate(UIBase ui) {
                        taskTalkUI.taskName.text = _task.TaskData.Name;
						SetShow (false);
						taskTalkUI.SetShow (true);
					});
					break;
                }
                break;
            case TaskState.CanFinish:
				// The level before hand-in is kept so that a level-up caused by the reward can be
				// detected afterwards.
				int OldLV = Global.GetInstance ().user.lv;
				UIAlter.Open();
				NetManager.GetTaskReward(MonoMainScene.mono, _task.ID, delegate(NetReceive receive) {
					if (receive.isComplate) {
						UIAlter.Close();
						taskTalkUI.TryOpen(_task.TaskData.FinishTaskTalk, delegate(UIBase ui)
		                {
		                    taskTalkUI.taskName.text = _task.TaskData.Name;
		                    taskTalkUI.SetTalkFinish(delegate(){
								// Read when the finish talk ends, after the reward response has
								// arrived; a rise such as 9 to 10 takes the level-up path.
								int NewLV = Global.GetInstance().user.lv;
								MonoMainScene.RewardUI.AddItems(receive.body.listData, delegate() {
									if (NewLV > OldLV) {
										// talkLvUp stays true for the whole level-up display, and
										// NpcClickCog.OnClick ignores clicks while it is set; it
										// is cleared before the auto move check.
										Global.GetInstance().talkLvUp = true;
										InfoUIHelper.LoadLvUp(delegate(){ 
											InfoUIHelper.ShowLvUp(delegate(){
												Global.GetInstance().talkLvUp = false;
												taskMapUI.CheckAutoMoveTask();
											});
										});											
									} else {
										taskMapUI.CheckAutoMoveTask();
									}
								});
							});

		                    taskTalkUI.SetShow(true);
							SetShow (false);
		                });
					} else {
                        Global.GetInstance().usertask.LoadUserTask(MonoMainScene.mono, (loadok) =>
                        {
							taskMapUI.RefreshTask();
                            UIAlter.ShowInfo("交任务失败,请重试");
							SetShow(false);
						});
					}
				});
                break;
        }
    }

    /// <summary>
    /// Looks up the copy level by the task's TaskArmy ID, stores it globally as the level to
    /// attack, and then opens and shows the team sort panel.
    /// </summary>
    void ReadyFight(){
        Global.GetInstance().AttackCopyLevel = Global.GetInstance().copyInfoData.FindCopyLevelByID(_task.TaskData.TaskArmy);
        sortMainUI.TryOpen(false, delegate(UIBase ui)
        {
            ui.SetShow(true);
        });
    }

    void Refresh() {
        // Locks clicks and blanks the label, and stops any running typewriter so that an old line
        // does not keep typing over the new NPC.
        _locking = true;
        npcTalk.text = string.Empty;
        if (_textEffect != null) { _textEffect.Stop(); }
        npcAvatar.Load(MonoMainScene.mono, _npc.AvatarID, CardSize.Middle2, delegate {
        _readyTalk = true;	
            }, true, true);
        npcName.text = _npc.Name;
    }

    IEnumerator SetShowText(string str)
    {
        // The text starts and clicks unlock only at the end of the frame in which Update saw the
        // load flag.
        yield return new WaitForEndOfFrame();
        _locking = false;
        // The typewriter component is created on the first call and reused; later calls only reset
        // it and give it the new text.
        if (_textEffect == null)
        {
            _textEffect = TypewriterEffect.AddTypewriterEffect(npcTalk.gameObject, Global.GetInstance().gameConfigData.DynamicTextSpeed, new EventDelegate(OnTalkFinish));
        }
        npcTalk.text = string.Empty;
        _textEffect.ResetToBeginning();
        _textEffect.fullText = str;
    }

    void OnTalkFinish()
    {
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs must hold the NPCItem at index 0 and a non-null task list at index 1.
        _npc = objs[0] as NPCItem;
        // One specific NPC ID also sends a guide message.
        if (_npc.ID == 10201) GuideMgr.GetInstance().SendGuideMsg("点击江流儿对话");
        List<TaskInfo> ts = objs[1] as List<TaskInfo>;
        _task = ts.Count > 0 ? ts[0] : null;

        // Unlocked here so the direct OnClick call below is not ignored; in the no-task path
        // Refresh locks again.
        _locking = false;
        if (_task != null)
        {
            OnClick();
        }
        else
        {
            Refresh();
            // base.OnTryOpen is called only in the no-task path; when there is a task, what is
            // shown is left to OnClick.
            base.OnTryOpen(objs, callback);
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears both flags so a reopened panel does not start stale text, and stamps the close
        // time that TaskMainBtnCog compares with taskCloseLockTime.
        _locking = false;
		_readyTalk = false;
        Global.GetInstance().lastCloseTaskTime = System.DateTime.Now;
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
