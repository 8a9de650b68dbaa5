/*
 * Main-screen HUD that shows only the elements matching the current window state. RefreshShow
 * first hides every managed element and then enables the ones for the current state. showMainBtn
 * controls each state's button, while info panels such as the user info or copy info are shown
 * whatever the flag is. It runs on the "RefreshShow" UI event or when the flag is changed through
 * SetShowMainBtn.
 */
using UnityEngine;
public class GameMainBaseUI : UIBase
{
	/// <summary>
	/// Applies only to each state's main button; the info panels ignore it.
	/// </summary>
	public bool showMainBtn = true;

	public MainBtnCog mainbtn;
	public UserInfoCog userinfo;

	public TaskMainBtnCog taskMainBtn;

	public GuildBaseInfoUI guildInfo;
	public GuildMainBtnCog guildBtn;

	public MainBtnCog copyBtn;

	public InnMainBtnCog innBtn;

	public BabelMainBtnCog babelBtn;

    public ArenaMainBtnCog arenaBtn;

    public CopyMapTitleUI copyInfo;

	protected override void Awake()
	{
		base.Awake();
	}

	
	public override void RecvUIEvent(string evename, object data)
	{
		switch (evename)
		{
			case "RefreshShow":
				RefreshShow();
				break;
		}
    }

	public void SetShowMainBtn(bool bshow)
	{
		// Redraws right away so the new flag takes effect immediately.
		showMainBtn = bshow;
		RefreshShow();
	}

	public void RefreshShow()
	{
		// Hiding everything first means switching states never leaves elements from the previous
		// state visible.
		CloseAllUI ();
		GameWindowState copystate = Global.GetInstance().gamewindowstate;
		// While locked to the task map, the task-map layout is used no matter what the stored
		// window state is; the global value itself is not changed.
		if(NewGameHelper.IsLockToTaskMap())
		{
			copystate = GameWindowState.TaskMap;
		}
		// A state with no case below ends with every element hidden.
		switch (copystate)
		{
			case GameWindowState.GameMain:
				MonoMainScene.AddSetActive(mainbtn.gameObject,showMainBtn);
			MonoMainScene.AddSetActive(userinfo.gameObject,true);
				break;
			
			case GameWindowState.Copy:
			MonoMainScene.AddSetActive(copyBtn.gameObject,showMainBtn);
			MonoMainScene.AddSetActive(copyInfo.gameObject,true);
				break;

		case GameWindowState.Arena:
			MonoMainScene.AddSetActive(arenaBtn.gameObject,showMainBtn);
			break;
			
		case GameWindowState.TaskMap:
			MonoMainScene.AddSetActive(taskMainBtn.gameObject,showMainBtn);
			// copyInfo is shared by the Copy and TaskMap layouts.
			MonoMainScene.AddSetActive(copyInfo.gameObject,true);
			break;

		case GameWindowState.GuildMap:
			MonoMainScene.AddSetActive(guildInfo.gameObject,true);
			MonoMainScene.AddSetActive(guildBtn.gameObject,showMainBtn);
			break;

			case GameWindowState.Babel:
			MonoMainScene.AddSetActive(babelBtn.gameObject,showMainBtn);
			break;
			
			case GameWindowState.Inn:
			MonoMainScene.AddSetActive(innBtn.gameObject,showMainBtn);
			break;
		}
	}

	/// <summary>
	/// Must list every element that any state turns on; an element added to RefreshShow but missing
	/// here would stay visible after a state change.
	/// </summary>
	private void CloseAllUI() 
	{
		MonoMainScene.AddSetActive(mainbtn.gameObject,false);
		MonoMainScene.AddSetActive(userinfo.gameObject,false);
		MonoMainScene.AddSetActive(taskMainBtn.gameObject,false);
		
		MonoMainScene.AddSetActive(guildInfo.gameObject,false);
		MonoMainScene.AddSetActive(guildBtn.gameObject,false);
		
		MonoMainScene.AddSetActive(copyBtn.gameObject,false);
		MonoMainScene.AddSetActive(copyInfo.gameObject,false);
		
		MonoMainScene.AddSetActive(babelBtn.gameObject,false);
        MonoMainScene.AddSetActive(arenaBtn.gameObject, false);
		
		MonoMainScene.AddSetActive(innBtn.gameObject,false);
	}

}
