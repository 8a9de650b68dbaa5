/*
 * Tests the town as a player meets it by driving an InGame session. Server answers are set with
 * game.Answer, either as whole JSON strings or as stored answer files edited by Change. Enter then
 * goes back to LoginMain and clicks EnterGame, so answers for player!enterGame and
 * player!firstGetInfo must be changed before Enter to be read. Town prepares the GameMainScene and
 * shuts its panels, and each test opens one panel. Tests wait on scene state with InGame.Until
 * before they check any values.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>The town's jobs as a player has them: a new role, the town and the player's info, the new-player guide, the
/// daily rewards, daily tasks, achievements and activities.</summary>
public class TownTests
{
    /// <summary>Back to the login and in again (a new role, a new day), with the server's answers as they are now.</summary>
    static void Enter(InGame game, string scene)
    {
        // Reloading LoginMain and clicking EnterGame sends the enter requests again, so answers
        // changed before this call are the ones used.
        game.Scene.LoadOpenSecenes(ScenesID.LoginMain);
        // Engine.Click is called inside Until, so the click is tried again until it returns true.
        InGame.Until(() => Engine.Click("EnterGame"), "EnterGame can't be clicked");
        // The role test passes "CreateRole" after answering enterGame with a null playerDto, and
        // the other tests pass "GameMain".
        InGame.Until(() => Application.loadedLevelName == scene, "stopped at " + Application.loadedLevelName);
    }

    /// <summary>
    /// Maps an action to its stored answer file, for example player!firstGetInfo to
    /// player.firstGetInfo.json under game.data, and answers with the edited JSON.
    /// </summary>
    static void Change(InGame game, string action, Action<JsonNode> change)
    {
        JsonNode answer = JsonNode.Parse(File.ReadAllText(Path.Combine(game.data, action.Replace('!', '.') + ".json")));
        // change edits the parsed node in place, and that same node is serialized next, so edits
        // to nested objects are carried over.
        change(answer);
        game.Answer(action, answer.ToJsonString());
    }

    [Fact]
    public void Creating_a_role_shows_each_class_card_takes_a_server_name_and_enters_the_town()
    {
        using (InGame game = new InGame())
        {
            // The first random click shows 李逍遥 from this names list, and the second has to wait
            // for 赵灵儿, which comes from a later server answer.
            game.Answer("player!enterGame", "{\"playerDto\":null,\"names\":[\"李逍遥\"]}");
            Enter(game, "CreateRole");
            CreateRoleScene scene = (CreateRoleScene)MonoMainScene.mono;

            // The card text depends on both job and sex: true with the default sex gives the male
            // healer, and false with Famale gives the female swordsman.
            scene.SelectJob(true);
            Assert.Equal("医者，男主角。", scene.jobinfo.text);
            scene.SelectJob(false);
            scene.SelectSex(SexType.Famale);
            Assert.Equal("剑客，女主角。", scene.jobinfo.text);
            scene.OnRandomClick();
            Assert.Equal("李逍遥", scene.username.text);
            scene.OnRandomClick();
            InGame.Until(() => scene.username.text == "赵灵儿", "no name from the server");
            scene.OnCreateClick();

            InGame.Until(() => Application.loadedLevelName == "GameMain", "stopped at " + Application.loadedLevelName);
            // After the create request, staticid and lv come from the server's answers.
            Assert.Equal(101101, Global.GetInstance().user.staticid);
            Assert.Equal(1, Global.GetInstance().user.lv);
        }
    }

    /// <summary>The town as the scene has it, set before the scene starts: the guild map and reward list hidden, and the
    /// panel the close-all path shows panels through named "Anchor_ResetAptitude"; then, the town open, its panels shut.</summary>
    static GameMainScene Town(InGame game)
    {
        GameMainScene scene = game.Scene;
        scene.guildMapUI.gameObject.SetActive(false);
        scene.rewardUI.gameObject.SetActive(false);
        scene.resetAptitudeMainUI.name = "Anchor_ResetAptitude";
        scene.resetAptitudeMainUI.gameObject.SetActive(false);
        // CloseMainUI runs only after TownMapUI is open, so the panels it shuts include the ones
        // the town opened on start.
        InGame.Until(() => UIBaseMgr.GetInstance().UIIsOpen("TownMapUI"), "no town");
        scene.CloseMainUI();
        // One frame is run after the close-all before the scene is handed back.
        Engine.Frame();
        return scene;
    }

    [Fact]
    public void The_town_shows_the_players_info_the_world_map_and_back_home_the_opened_buildings()
    {
        using (InGame game = new InGame())
        {
            GameMainScene scene = Town(game);
            // The copy progress is answered before the map is opened, because the clicks below go
            // from the world map to the task map.
            game.Answer("copy!getProcess", "{\"process\":{\"currAreaId\":1,\"currPowerId\":11,\"currPowerPointId\":1102,\"clearCount\":2,"
                + "\"maxClearCount\":5,\"resetGold\":20,\"resetCount\":1}}");
            // The stamina time label gets a UIStopWatch that writes into that same label.
            scene.userInfoUI.userSpRTime.gameObject.AddComponent<UIStopWatch>().labTime = scene.userInfoUI.userSpRTime;

            scene.SetUserInfoShow(true);
            InGame.Until(() => scene.userInfoUI.activeSelf, "no player info");
            Assert.Equal("30", scene.userInfoUI.userLv.text);
            Assert.Equal("20000", scene.userInfoUI.userMoney.text);
            Assert.Equal("ID : 1", scene.userInfoUI.userID.text);
            Assert.Equal("尚未加入明星", scene.userInfoUI.guildName.text);

            scene.baseui.mainbtn.OnClickBtn(MainBtnType.Map);
            InGame.Until(() => scene.worldMapUI.activeSelf && !scene.userInfoUI.activeSelf, "no world map");
            // First throws if no map item has ID 102, which fails the test there.
            MapItemCog camp = scene.worldMapUI.GetComponentsInChildren<MapItemCog>().First(m => m.mapData.ID == 102);
            // DontRequireReceiver means a missing OnClick handler raises no error, so the Until
            // after it is what catches a click that did nothing.
            camp.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            InGame.Until(() => scene.windowstate == GameWindowState.TaskMap && scene.taskMapUI.activeSelf, "no task map");
            scene.baseui.mainbtn.OnClickBtn(MainBtnType.Home);

            // The wait needs a non-empty list, so that the exact count of 13 is checked only after
            // the buildings have been filled in.
            InGame.Until(() => scene.windowstate == GameWindowState.GameMain && scene.townui.itemlist.Count > 0, "not back in town");
            Assert.Equal(13, scene.townui.itemlist.Count);
            Assert.Contains(scene.townui.itemlist, b => b.type == TownMapItemType.xiuxiantan && b.text.text == "修仙坛");
        }
    }

    [Fact]
    public void A_new_player_gets_the_guides_first_dialog_and_closing_it_points_at_the_team_button()
    {
        using (InGame game = new InGame())
        {
            // Level 6 with no guideInfo is the case where the test expects the guide to start from
            // its first dialog.
            Change(game, "player!enterGame", enter => enter["playerDto"]["level"] = 6);
            Change(game, "player!firstGetInfo", info => info["guideInfo"] = null);
            Enter(game, "GameMain");
            GuideMainUI guide = game.Scene.guideUI;
            // TweenAlpha is added to the avatar before Town shuts the panels and the guide shows.
            guide.avaterCog.guideAvatar.gameObject.AddComponent<TweenAlpha>();
            Town(game);

            InGame.Until(() => guide.avaterCog.gameObject.activeSelf, "no guide dialog");
            InGame.Until(() => guide.avaterCog.guideText.text == "欢迎来到江湖！先去看看你的阵容吧。", "no guide text");
            guide.avaterCog.OnClick();

            InGame.Until(() => guide.arrowCog.gameObject.activeSelf, "no arrow");
            // Closing the first dialog moves guide 1 to step 10015 and guide 2 to step 20010.
            Assert.Equal(10015, GuideMgr.GetInstance().GetGuide(1).NowID);
            Assert.Equal(20010, GuideMgr.GetInstance().GetGuide(2).NowID);
        }
    }

    [Fact]
    public void On_a_new_day_the_days_reward_is_claimed_once_and_its_gold_reaches_the_player()
    {
        using (InGame game = new InGame())
        {
            Change(game, "player!firstGetInfo", info =>
            {
                // state true with reward 1 unclaimed makes the count start at "1" and rise to "2"
                // after the claim.
                info["dailyCheckInfo"]["state"] = true;
                info["dailyCheckInfo"]["dailyCheckRewards"][1]["state"] = 0;
            });
            Enter(game, "GameMain");
            GameMainScene scene = Town(game);
            InGame.RewardSlot(scene);

            scene.SetDayRewardUIShow(true);
            InGame.Until(() => scene.dayRewardUI.activeSelf, "no daily rewards");
            Assert.Equal("1", scene.dayRewardUI.rewardCount.text);
            // Single fails unless exactly one day shows its today mask.
            DayRewardItemCog today = scene.dayRewardUI.grid.GetComponentsInChildren<DayRewardItemCog>().Single(d => d.nowMask.activeSelf);
            today.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            InGame.Until(() => scene.dayRewardUI.rewardCount.text == "2", "not claimed");
            Assert.Equal(70, Global.GetInstance().user.gold);
            Assert.True(today.getMask.activeSelf);
            // Claiming also clears the new-state mark for the daily reward.
            Assert.False(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.DayReward));
        }
    }

    /// <summary>
    /// Builds a tab whose TryOpenList holds the page, so that selecting the tab opens that page.
    /// </summary>
    static UIBaseTab Tab(UIBase page)
    {
        return InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(page));
    }

    [Fact]
    public void The_palace_lists_the_days_goals_and_tasks_and_a_claimed_goal_gives_its_stamina()
    {
        using (InGame game = new InGame())
        {
            GameMainScene scene = Town(game);
            InGame.RewardSlot(scene);
            DayTaskUI tasks = InGame.Build<DayTaskUI>(t => { });
            UIBaseTab taskTab = Tab(tasks);
            // The test treats taskTab.Enabled as the sign that the palace has opened on the task
            // tab.
            InGame.Tabs(scene.huanggongUI, true, taskTab, Tab(InGame.Build<AchievementsUI>(a => { })));

            scene.SetHuangGongUIShow(true);
            InGame.Until(() => scene.huanggongUI.activeSelf && taskTab.Enabled, "no palace");
            Assert.Equal("5", tasks.taskCount.text);
            // Row 0 is checked to be the morning stamina goal before its reward button is clicked.
            DayTaskItemCog morning = tasks.listShowGrid.GetComponentsInChildren<DayTaskItemCog>()[0];
            Assert.Equal("早间体力", morning.taskName.text);
            // The click handler is called directly through UIEventListener rather than sent as a
            // message.
            UIEventListener.Get(morning.getRewardBtn).OnClick();

            InGame.Until(() => Global.GetInstance().user.sp == 100, "no stamina");
            InGame.Until(() => tasks.listShowGrid.GetComponentsInChildren<DayTaskItemCog>().Any(t => t.taskName.text == "早间体力" && t.finished.activeSelf), "goal not marked claimed");
            // 20500 against the 20000 shown in the info test means the claim also adds money.
            Assert.Equal(20500, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void The_palaces_achievements_tab_lists_the_achievements_with_their_progress()
    {
        using (InGame game = new InGame())
        {
            GameMainScene scene = Town(game);
            AchievementsUI honors = InGame.Build<AchievementsUI>(a => { });
            UIBaseTab honorTab = Tab(honors);
            UIBaseTab taskTab = Tab(InGame.Build<DayTaskUI>(t => { }));
            InGame.Tabs(scene.huanggongUI, true, taskTab, honorTab);
            scene.SetHuangGongUIShow(true);
            InGame.Until(() => scene.huanggongUI.activeSelf && taskTab.Enabled, "no palace");

            honorTab.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);

            InGame.Until(() => honors.activeSelf && honorTab.Enabled, "no achievements");
            // Passing true includes inactive rows, so rows hidden by the list still count.
            DayTaskItemCog[] rows = honors.listShowGrid.gameObject.GetComponentsInChildren<DayTaskItemCog>(true);
            Assert.Equal("2", honors.taskCount.text);
            Assert.Equal("初入江湖", rows[0].taskName.text);
            Assert.Equal("1/1", rows[0].taskRate.text);
            // Only the first achievement, at 1/1, shows its reward button; the second has none.
            Assert.True(rows[0].getRewardBtn.activeSelf);
            Assert.Equal("剿灭山贼", rows[1].taskName.text);
            Assert.False(rows[1].getRewardBtn.activeSelf);
        }
    }

    [Fact]
    public void The_activities_page_fetches_the_activities_and_lists_the_running_and_coming_ones()
    {
        using (InGame game = new InGame())
        {
            GameMainScene scene = Town(game);
            // The item's playTween object gets a BoxCollider before the page opens.
            scene.activityNoteInfo.itemShow.playTween.gameObject.AddComponent<BoxCollider>();
            // ActiveRef is static and is set before opening, so the page fetches the activities
            // when it shows.
            ServerNoteInfo.ActiveRef = true;

            scene.SetActivityNoteUIShow(true);

            // Three tips but two activities: the page shows three titles, and passing false skips
            // inactive ones.
            InGame.Until(() => scene.activityNoteInfo.activeSelf && ServerNoteInfo.activeListTips.Count == 3, "no activities");
            Assert.Equal(2, ServerNoteInfo.activeList.Count);
            Assert.Equal(new[] { "双倍经验", "银两狂欢", "元宝回馈" },
                scene.activityNoteInfo.noteShowObj.GetComponentsInChildren<ActivityShowUI>(false).Select(a => a.title.text));
        }
    }
}
