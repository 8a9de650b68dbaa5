/*
 * Info panel for the player's own fan group, read from Global's userGuild. It shows name, star
 * level, members, rank, popularity progress, signature, announcement and recent activity, and lets
 * a member with the Star job edit the texts, level the group up, disband it or message all
 * members. Opening first fetches the activity list and runs the base open only after it arrives.
 * Each edit or action sends one request and, when the reply string parses to 1, updates the local
 * guild copy and the related panels.
 */
using UnityEngine;

public class StarInfoUI : UIBase
{
    public GuildBaseInfoUI guildInfoUI;
    public UISendEmail senddlg;
	public Guild guild { get { return Global.GetInstance().userGuild; } }
	
	public UICardICO uiCardICO;
    public UILabel labName;
	public UILabel labLv;
	public UILabel labFans;
	public UILabel labRank;
	public UILabel labPop;
	public UIInput labMessage;
    public GameObject _labTips;
	public UIInput labAnnounce;
	public UILabel labDynamic;
	public GameObject DismissClick;
	public GameObject GuildLvUpClick;
    public GameObject SendAllMsgClick;
	public GuildLvUpTips lvupTips;
    public GameObject btns;
    public GameObject btnBG;
    public Collider collider;
	public DismissGuildTips dismissTips;
	private StarMovementList _movementList;

	protected override void Awake()
	{
		base.Awake();
		UIEventListener.Get(DismissClick).onClick = OnDismiss;
		UIEventListener.Get(GuildLvUpClick).onClick = OnGuildLvUp;
        UIEventListener.Get(SendAllMsgClick).onClick = OnSendAllMsg;
        EventDelegate.Add(labMessage.onSubmit, OnChgMessage);
		EventDelegate.Add(labAnnounce.onSubmit, OnChgAnnounce);
        // The collider is enabled only for the Star job; this check runs once in Awake, while
        // RefreshBtn repeats its own check on every Refresh.
        if (Global.GetInstance().userGuild.guildJob == GuildJobType.Star)
            collider.enabled = true;
        else
            collider.enabled = false;
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		Refresh();
	}

	void OnChgAnnounce()
	{
		// Unchanged text sends nothing. Type 2 here edits the announcement; OnChgMessage sends
		// type 1 for the signature.
		if (labAnnounce.value == Global.GetInstance().userGuild.Notice)
			return;
		UIAlter.Open();
		NetManager.GuildEditInfo(MonoMainScene.mono, labAnnounce.value, 2, (NetReceive receive) =>
		            {
			if (receive.isComplate && int.Parse(receive.body.strData) == 1)
			{
				UIAlter.ShowInfo("保存成功");
				Global.GetInstance().userGuild.Notice = labAnnounce.value;
				guildInfoUI.Refresh();
			}
			else
			{
				UIAlter.ShowInfo("修改失败");
			}
		});
	}
	
	void OnChgMessage()
	{
        // The placeholder tip shows only while the signature is null or empty. It is updated
        // before the unchanged check so it is right even when no request is sent.
        if (labMessage.value != null && labMessage.value != string.Empty)
            _labTips.SetActive(false);
        else
            _labTips.SetActive(true);
		if (labMessage.value == Global.GetInstance().userGuild.Signature)
			return;

		UIAlter.Open();
		NetManager.GuildEditInfo(MonoMainScene.mono, labMessage.value, 1, (NetReceive receive) =>
		{
			if (receive.isComplate && int.Parse(receive.body.strData) == 1)
			{
				UIAlter.ShowInfo("保存成功");
				Global.GetInstance().userGuild.Signature = labMessage.value;
				// meGuide, when present, holds a second copy of the signature that is kept in
				// step.
				if (GuildDataManager.meGuide != null)
					GuildDataManager.meGuide.Signature = labMessage.value;
			}
			else
			{
				UIAlter.ShowInfo("修改失败");
			}
		});
	}
	private void Refresh()
	{
        labName.text = guild.Name;
		labLv.text = guild.Level.ToString();
		labFans.text = guild.ToMemberCountString();
		labRank.text = guild.Ranking.ToString();
		// With no next level the target reads ∞; otherwise the current level's NeedExp is shown,
		// e.g. Exp 120 with NeedExp 500 gives 120/500.
		GuildLevelItem item = Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level + 1);
		labPop.text = guild.Exp + "/" + (item == null ? "∞" : guild.LevelInfo.NeedExp.ToString());
		labMessage.value = guild.Signature;
        if (labMessage.value != null && labMessage.value != string.Empty)
            _labTips.SetActive(false);
        else
            _labTips.SetActive(true);
        labAnnounce.value = guild.Notice;
		uiCardICO.Load(guild);
		// Uses the activity list fetched in OnTryOpen.
		labDynamic.text = _movementList.ToString();
        NGUITools.AddWidgetCollider(labDynamic.gameObject);
        RefreshBtn();
	}

    private void RefreshBtn()
    {
        if (guild.guildJob == GuildJobType.Star)
        {
            btns.SetActive(true);
            // A background Y scale of 0 collapses it while the buttons are hidden; 1 restores it.
            btnBG.transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            btns.SetActive(false);
            btnBG.transform.localScale = new Vector3(1, 0, 1);
        }
    }
    /// <summary>
    /// 打开UI的时候加载必要数据
    /// </summary>
    /// <param name="objs"></param>
	protected override void OnTryOpen(object[] objs, opencallback callback)
	{
		// Cleared first; it is rebuilt only from a successful reply, which is also the only path
		// that opens the panel.
		_movementList = null;
		NetManager.GetGuildMovement(MonoMainScene.mono, 1, (NetReceive receive) =>
            {
				if (receive.isComplate)
				{
					_movementList = new StarMovementList();
					_movementList.Deserialize(receive.body.listData);
                    base.OnTryOpen(objs, callback);
				}
			});
	}
	
	void OnDismiss(GameObject obj)
	{
		OnDismiss(guild, dismissTips);
	}

	/// <summary>
	/// Static so other panels can start the same disband flow with their own guild and dialog. The
	/// cost is the NeedGold of the guild's current level. Gold is checked only after the player
	/// confirms, and without enough gold the dialog closes into the gold-buy flow instead of
	/// sending a request.
	/// </summary>
	public static void OnDismiss(Guild guild,DismissGuildTips dismissTips)
	{
		GuildLevelItem levelInfo = Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level);
		dismissTips.LoadDismissGuild(levelInfo.NeedGold, () =>
		                             {
			if (!Global.GetInstance().user.CanDecGold(levelInfo.NeedGold))
			{
                dismissTips.Close(() =>
				                      {
					InfoUIHelper.BuyGlod(null);
				});
				return;
			}
			dismissTips.Close();
			UIAlter.Open();
            NetManager.DismissGuild(MonoMainScene.mono, 1, (NetReceive receive) =>
			{
				if (receive.isComplate && int.Parse(receive.body.strData) == 1)
				{
					UIAlter.ShowInfo("解散成功");
					// On success the local guild is cleared, guildID set to 0 and the window
					// returns to the main game view.
					Global.GetInstance().userGuild.Clear();
					Global.GetInstance().user.guildID = 0;
                    Global.GetInstance().gamewindowstate = GameWindowState.GameMain;
				}
				else
				{
					UIAlter.ShowInfo("解散失败");
				}
			});
		});
	}

    void OnGuildLvUp(GameObject obj)
	{
		// Levelling up needs a next-level entry and Exp of at least the current level's NeedExp.
		// The dialog shows the next level, that cost and the next level's member cap.
		GuildLevelItem lvInfo = Global.GetInstance().guildLevelData.GetItemByLevel(guild.Level + 1);
		if (lvInfo == null)
		{
			UIAlter.ShowInfo("已经到达最高级");
			return;
		}
		if (guild.Exp < guild.LevelInfo.NeedExp)
		{
			UIAlter.ShowInfo("人气不足");
			return;
		}
        lvupTips.LoadGuildLvUp(guild.Level + 1, guild.LevelInfo.NeedExp, lvInfo.maxMember, () =>
		{
			lvupTips.Close();
			UIAlter.Open();
            NetManager.GuildLvUp(MonoMainScene.mono, (NetReceive receive) =>
			{
				if (receive.isComplate && int.Parse(receive.body.strData) == 1)
				{
                    // The cost is subtracted before Level is raised; e.g. Exp 700 with NeedExp 500
                    // leaves 200.
                    Global.GetInstance().userGuild.Exp -= guild.LevelInfo.NeedExp;
					Global.GetInstance().userGuild.Level++;
					Refresh();
					guildInfoUI.Refresh();
					MonoMainScene.GetNowScene<GameMainScene>().guildMapUI.mainBtnCog.Refresh();
					// Clears the cached guild page list so it does not keep showing the old star
					// level.
					GuildDataManager.guildPageList.Clear();
                    UIAlter.ShowInfo("升星成功");
                }
                else
                {
                    UIAlter.ShowInfo("升星失败");
                }
			});
		});
	}

    void OnSendAllMsg(GameObject obj)
    {
		senddlg.OpenGuild();
    }
}
