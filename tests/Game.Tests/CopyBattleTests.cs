/*
 * Drives the town's copy screens and two kinds of fight through InGame. Copies opens the copies
 * panel on a tab and OpenLevel clicks into one level. Click sends OnClick straight to a button
 * object, and InGame.Until then waits for the label or scene that shows the result. Battle waits
 * for the BattleMain scene, gives it the slots, effects and result panels it needs, and returns
 * once the win panel's back button is live. The copy caches are cleared before and after each
 * test, and server answers are written with game.Answer before the call that reads them.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Copies, raids and active copies; fights played to their result panel and back.</summary>
public class CopyBattleTests : IDisposable
{
    public CopyBattleTests()
    {
        // Clearing here as well as in Dispose means a test starts without copy data left by
        // whatever ran earlier in the same process.
        Dispose();
    }

    /// <summary>The copy caches and the town view as a new login has them (MonoMainScene.ClearCache).</summary>
    public void Dispose()
    {
        // Clear is called only once the copy manager reports initok; usercopy is cleared either
        // way.
        if (CopyMgr.GetInstance().initok)
        {
            CopyMgr.GetInstance().Clear();
        }
        Global.GetInstance().usercopy.Clear();
    }

    [Fact]
    public void A_copy_shows_its_levels_with_their_enemy_and_a_level_its_fights_left_and_rewards()
    {
        using (InGame game = new InGame())
        {
            CopyChapterMainUI copies = Copies(game, 0);
            // The state text is compared together with its NGUI colour tags, so a change of colour
            // fails the test as well as a change of wording.
            Assert.Equal("[00FFFF]新开启[-]", copies.copyChapterMapUI.GetCopyClick(11).stateText.text);

            CopyLevelInfoUI info = game.Scene.copyLevelInfoUI;
            // OpenLevel takes the panel's own fight-count label and waits for it to be non-empty,
            // which is how it knows the level panel has been filled.
            OpenLevel(game, copies.copyChapterMapUI.GetCopyClick(11), 1101, info.fightCount);

            Assert.Equal(9001, game.Scene.copyui.GetCopyLevel(1101).copylevelicon.NowCard.StaticID);
            // The level after the opened one is expected in the Now state.
            Assert.Equal(CopyLevelState.Now, game.Scene.copyui.GetCopyLevel(1102).levelstate);
            Assert.Equal("江州城外", info.enemyName.text);
            // The numerator is the fights left: the raid test below takes this same level from 1/5
            // to 0/5, and a reset brings it back to 5/5.
            Assert.Equal("1/5", info.fightCount.text);
            Assert.Equal("200", info.rewardMoney.text);
        }
    }

    [Fact]
    public void A_raid_pays_its_rewards_and_a_reset_for_gold_gives_the_level_its_fights_back()
    {
        using (InGame game = new InGame())
        {
            CopyChapterMainUI copies = Copies(game, 0);
            CopyLevelInfoUI info = game.Scene.copyLevelInfoUI;
            OpenLevel(game, copies.copyChapterMapUI.GetCopyClick(11), 1101, info.fightCount);
            // Builds the alert box before any click, since the one made under LoadMain is gone by
            // now.
            game.Alert();
            User user = Global.GetInstance().user;

            // Each action takes two clicks: the panel's button, then Enter on its confirm tips.
            Click(info.raidsBtn);
            Click(info.clearTips.btnEnter);
            // The count dropping to 0/5 marks the raid as answered, so the asserts below read
            // state only after that.
            InGame.Until(() => info.fightCount.text == "0/5", "no raid");
            Assert.Equal("200", game.Scene.raidAccoutUI.labGold.text);
            // 20200 after a raid paying 200 gold; the won-fight test below pays the same 200 and
            // ends at the same 20200.
            Assert.Equal(20200, user.money);
            Assert.Equal("2", info.raidsCount.text);

            Click(info.resetCountBtn);
            Click(info.resetTips.btnEnter);
            // The reset confirm is paid for in gold, which is why the gold total is checked right
            // after the count is full again.
            InGame.Until(() => info.fightCount.text == "5/5", "no reset");
            Assert.Equal(130, user.GetAllGold());
        }
    }

    [Fact]
    public void Active_copies_show_their_open_days_and_fights_left()
    {
        using (InGame game = new InGame())
        {
            // Tab 1 is the active copies list; Copies returns only once it holds two rows.
            CopyChapterMainUI copies = Copies(game, 1);
            CopyClickCog[] list = copies.activeCopyUI.listShowGrid.GetComponentsInChildren<CopyClickCog>();
            // Rows come in the order of the grid, so list[0] and list[1] are each checked against
            // their own open-day text.
            Assert.Equal("[FFFF00]开启时间 [-][EEEEEE]每天[-]", list[0].stateText.text);
            Assert.Equal("[FFFF00]开启时间 [-][EEEEEE]日 二 四[-]", list[1].stateText.text);

            // Active levels open their own info panel, so OpenLevel waits on activeLevelInfoUI's
            // fight count, not the copy panel's.
            OpenLevel(game, list[0], 210101, game.Scene.activeLevelInfoUI.fightCount);
            // 2/3 here against 1/5 on the copy level: each kind of level has its own limit.
            Assert.Equal("2/3", game.Scene.activeLevelInfoUI.fightCount.text);
            Assert.Equal("银两洞天：击败守关的敌人。", game.Scene.activeLevelInfoUI.copyInfo.text);
        }
    }

    [Fact]
    public void A_won_copy_fight_plays_to_the_result_panel_and_back_to_the_copy_map()
    {
        using (InGame game = new InGame())
        {
            // Empty answers for the friend list and the copy helpers are written before anything
            // reads them, so the team screen opens with no helpers to show.
            game.Answer("friend!getList", "{\"friends\":[]}");
            game.Answer("copy!getHelper", "[]");
            CopyChapterMainUI copies = Copies(game, 0);
            CopyLevelInfoUI info = game.Scene.copyLevelInfoUI;
            OpenLevel(game, copies.copyChapterMapUI.GetCopyClick(11), 1101, info.fightCount);
            game.Alert();

            Click(info.fightBtn);
            // The level panel hiding is taken as the sign that the team screen has replaced it.
            InGame.Until(() => !info.activeSelf, "no team screen");
            // clickFight on the team screen starts the fight, and Battle then waits for the
            // BattleMain scene.
            Click(info.sortMainUI.softUI.clickFight);
            BattleMainScene battle = Battle();

            Assert.Equal("200", battle.winAccout.labGold.text);
            Assert.Equal("30", battle.winAccout.labExp.text);
            // Two reward items in the win panel's grid.
            Assert.Equal(2, battle.winAccout.uiGrid.transform.childCount);
            Assert.Equal(1100, battle.PlayerTeam.uiCard[0].uiBlood.HP);
            // Back leads to GameMain first, then to the copy map with the level panel open again.
            Click(battle.winAccout.BtnBack);
            InGame.Until(() => Application.loadedLevelName == "GameMain", "not back in town");
            // The one fight left has been used, so the level now shows 0/5.
            InGame.Until(() => game.Scene.copyLevelInfoUI.fightCount.text == "0/5", "not back at the level");
            // The win's 200 gold is added once: 20200, the same as after a raid.
            Assert.Equal(20200, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void A_won_arena_fight_plays_to_its_result_and_back_to_the_arena_with_the_new_ranking()
    {
        using (InGame game = new InGame())
        {
            // Arena(5) puts the player at ranking 5 with rivals at 4 and 6; getMyRanking is
            // answered with the JSON string "5".
            game.Answer("arena!getInfo", Arena(5));
            game.Answer("arena!getMyRanking", "\"5\"");
            // Only the town is opened; the arena is shown by switching the window state below.
            Town(game);
            // The arena's parts are added before the window state switch shows it.
            UIArenaMain arena = Arena(game.Scene);
            Global.GetInstance().gamewindowstate = GameWindowState.Arena;
            // GetComponentInChildren with false finds only active rows, so the wait ends once a
            // row is shown.
            InGame.Until(() => arena.uiArenas.listShowGrid.gameObject.GetComponentInChildren<UIArenaItem>(false) != null, "no arena");
            game.Alert();

            Assert.Equal("5", arena.labIndex.text);
            // A click on the first shown row's card starts a challenge; the wait below checks that
            // it picked the ranking-4 rival.
            Click(arena.uiArenas.listShowGrid.gameObject.GetComponentInChildren<UIArenaItem>(false).uiCard.gameObject);
            InGame.Until(() => Global.GetInstance().BattleRank == 4, "no challenge of ranking 4");
            Click(arena.teamSortUI.softUI.clickFight);
            BattleMainScene battle = Battle();

            // An arena win pays 50 prestige and 1000 gold.
            Assert.Equal("50", battle.winAccout.labPrestige.text);
            Assert.Equal("1000", battle.winAccout.labGold.text);
            // The new answer is written before Back, so the arena loaded on the return reads
            // ranking 3.
            game.Answer("arena!getInfo", Arena(3));
            Click(battle.winAccout.BtnBack);
            InGame.Until(() => Application.loadedLevelName == "GameMain", "not back in town");
            // GameMain is loaded anew on the return, so the new arena screen gets its parts again.
            arena = Arena(game.Scene);
            InGame.Until(() => arena.labIndex.text == "3", "not back at the arena");
            // 21000: the win's 1000 gold on top of the 20000 the other tests start from.
            Assert.Equal(21000, Global.GetInstance().user.money);
        }
    }

    /// <summary>The arena screen with the parts its placeholder lacks: the scene's team screen, its list's rows
    /// and scroll bar, and the colliders of its buttons.</summary>
    static UIArenaMain Arena(GameMainScene scene)
    {
        UIArenaMain arena = scene.arenaMainUI.uiArenaMain;
        // The challenge goes through the scene's team screen, so the arena is given that one.
        arena.teamSortUI = scene.teamSortMainUI;
        arena.goFR.AddComponent<BoxCollider>();
        arena.btnBackFR.AddComponent<BoxCollider>();
        // The scroll bar is filled one level deep; the rows below are filled three deep for their
        // cards and buttons.
        Engine.FillPlaceholders(arena.uiArenas.listScroll, 1);
        foreach (UIArenaItem row in new[] { arena.uiArenas.leftItem, arena.uiArenas.rightItem })
        {
            Engine.FillPlaceholders(row, 3);
            // Colliders on each row's look button and card so that they can take clicks.
            row.btnLook.AddComponent<BoxCollider>();
            row.uiCard.gameObject.AddComponent<BoxCollider>();
        }
        return arena;
    }

    /// <summary>
    /// The arena getInfo answer: the player at the given ranking, three free fights, no cooldown,
    /// and always the same two rivals at rankings 4 and 6.
    /// </summary>
    static string Arena(int ranking)
    {
        return "{\"arenaMy\":{\"ranking\":" + ranking + ",\"playerId\":1,\"freeCount\":3,\"buyCount\":0,\"rewardFlag\":0,"
            + "\"buyGold\":20,\"clearCd\":0,\"clearGold\":10,\"cdTime\":0,\"rewardTime\":0},\"reward\":[],\"list\":["
            + "{\"ranking\":4,\"playerId\":7,\"playerName\":\"Rival\",\"level\":28,\"staticId\":1004,\"fightForce\":1400,\"icon\":\"1\"},"
            + "{\"ranking\":6,\"playerId\":8,\"playerName\":\"Other\",\"level\":25,\"staticId\":1003,\"fightForce\":1200,\"icon\":\"1\"}]}";
    }

    /// <summary>The copies panel on tab <paramref name="tab"/>, opened once the town is, with the scene's parts: the
    /// panel the close-all path shows panels through, the panel's tabs, and the level buttons' info panels.</summary>
    static CopyChapterMainUI Copies(InGame game, int tab)
    {
        Town(game);
        CopyChapterMainUI copies = game.Scene.copychapterui;
        // The reset-aptitude panel starts hidden, as the close-all path expects.
        game.Scene.resetAptitudeMainUI.gameObject.SetActive(false);
        // The level button is given both info panels: the copy one that tab 0's levels open and
        // the active one that tab 1's open in the tests above.
        game.Scene.copyui.copylevelclick.copyLevelInfoUI = game.Scene.copyLevelInfoUI;
        game.Scene.copyui.copylevelclick.activeLevelInfoUI = game.Scene.activeLevelInfoUI;
        // The active copy panel goes on its own tab's TryOpenList, which the tryOpen flag passed
        // to Tabs below relies on.
        copies.activeCopyUI.tab.TryOpenList.Add(copies.activeCopyUI);
        InGame.Tabs(copies, true, copies.copyChapterMapUI, copies.activeCopyUI.tab);
        // Tab 0 shows the copy map, tab 1 the active copies.
        game.Scene.SetCopyUIShow(true, tab);
        // Tab 0 is ready once copy 11 has a button, tab 1 once exactly two active rows are shown.
        InGame.Until(() => tab == 0 ? copies.copyChapterMapUI.GetCopyClick(11) != null
            : copies.activeCopyUI.listShowGrid.GetComponentsInChildren<CopyClickCog>().Length == 2, "no copies");
        return copies;
    }

    /// <summary>Level <paramref name="id"/> of <paramref name="copy"/>, clicked once shown; its panel's fight count shows.</summary>
    static void OpenLevel(InGame game, CopyClickCog copy, int id, UILabel fightCount)
    {
        Click(copy.gameObject);
        // The map fills after it shows, so the wait needs both the map shown and a button for
        // level id.
        InGame.Until(() => game.Scene.copyui.activeSelf && game.Scene.copyui.GetCopyLevel(id) != null, "no copy map");
        CopyLevelClickCog level = game.Scene.copyui.GetCopyLevel(id);
        // A non-null NowCard means the level's icon has its card.
        InGame.Until(() => level.copylevelicon.NowCard != null, "level not shown");
        Click(level.gameObject);
        // The label is empty until the panel is filled, so any text marks the panel as ready.
        InGame.Until(() => fightCount.text != "", "no level panel");
    }

    /// <summary>The battle scene once it loads, with the parts its placeholder lacks (six card slots a side, the
    /// effects and hit numbers, the fade's step, tweens, the win panel), played to its result panel.</summary>
    static BattleMainScene Battle()
    {
        InGame.Until(() => Application.loadedLevelName == "BattleMain", "no battle");
        // After the load MonoMainScene.mono is the battle scene's controller.
        BattleMainScene battle = (BattleMainScene)MonoMainScene.mono;
        foreach (UIBattleTeam team in new[] { battle.PlayerTeam, battle.EnemyTeam })
        {
            // UIBattleTeam.Count slots a side, each a UIBattleCard with MAXBUFFER buffer icons of
            // its own, built before it wakes.
            for (int i = 0; i < UIBattleTeam.Count; i++)
            {
                team.uiCard[i] = InGame.Build<UIBattleCard>(c =>
                {
                    // Each card is parented under its team's object.
                    c.transform.parent = team.transform;
                    for (int b = 0; b < UIBattleCard.MAXBUFFER; b++)
                    {
                        c.uiBuffers[b] = InGame.Build<UICardBuffer>(u => { });
                    }
                });
                team.uiCard[i].gameObject.SetActive(false);
            }
        }
        // The effect holder gets an empty effects object and a gather effect.
        battle.uiEffect = InGame.Build<UIEffect>(e =>
        {
            e.effectGO = new GameObject("effects");
            e.bigSpaceEffect = InGame.Build<UIGatherEffect>(g => { });
        });
        // An atlas with a sprite for each hit-number glyph: five prefixes, the empty one included,
        // times the fifteen characters of "+-0123456789CMT", 75 names in all.
        UIAtlas glyphs = InGame.Build<UIAtlas>(a =>
        {
            foreach (string prefix in new[] { "", "B", "C", "G", "T" })
            {
                foreach (char c in "+-0123456789CMT")
                {
                    a.spriteList.Add(new UISpriteData { name = prefix + c });
                }
            }
        });
        // UIBeNumber's prefab is a NumSprite whose label draws from the glyph atlas; the
        // UIBeNumber itself is not kept in a variable.
        InGame.Build<UIBeNumber>(n => n.prefab = InGame.Build<NumSprite>(s =>
        {
            s.label = InGame.Build<UILableSprite>(l => l.uiSprite = InGame.Build<UISprite>(u => u.atlas = glyphs));
            s.aniCurve = s.gameObject.AddComponent<Animation>();
            s.gameObject.AddComponent<UIAnimationEvent>();
        }));
        // One frame per step of the fade.
        battle.battleBlack.frameNum = 1;
        // The cloud animation gets an empty CloudMove clip.
        battle.cloudMove.animation.AddClip(new AnimationClip(), "CloudMove");
        battle.bigSpaceBlackBG.spriteBlackBG.gameObject.AddComponent<TweenAlpha>();
        // Both result panels and their item prefabs get an alpha tween.
        foreach (UIBattleAccout accout in new[] { battle.winAccout, battle.failAccout })
        {
            accout.gameObject.AddComponent<TweenAlpha>();
            accout.uiPrefabItme.gameObject.AddComponent<TweenAlpha>();
        }
        // Only the win panel is marked IsWin.
        battle.winAccout.IsWin = true;
        // The back button gets its UIEventListener once the result panel is set up, so its
        // presence marks the fight as played to the end.
        InGame.Until(() => battle.winAccout.BtnBack.GetComponent<UIEventListener>() != null, "no result panel");
        return battle;
    }

    /// <summary>Runs until the town's first view has opened (it closes the panels open before it).</summary>
    static void Town(InGame game)
    {
        Engine.Run(1);
        // One frame is run first, then the wait lasts until the window change has finished.
        InGame.Until(() => !game.Scene.ChangeWindow, "the town does not open");
    }

    /// <summary>A touch on a button: its OnClick.</summary>
    static void Click(GameObject button)
    {
        // RequireReceiver makes a button with no OnClick handler an error, not a silent no-op.
        button.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
    }
}
