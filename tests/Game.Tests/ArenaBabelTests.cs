/*
 * Runs the arena, the Babel tower's team, hire and rent pages and the star-versus-boss page
 * through the game scene by clicks, then checks labels and the game's data managers against fixed
 * expected values. Each test opens an InGame, builds with InGame.Build the page parts it needs,
 * and opens the page as a town button does: by setting gamewindowstate, calling OnOpenUI or
 * calling a scene Set...Show method. Each step that waits on the game goes through InGame.Until on
 * a visible state before the next click. The Babel tests share OpenBabel, and OpenRentHire works
 * on the panel that OpenBabel returns.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Arena, Babel tower with hire and rent, and star vs boss, opened as the town's buttons do.</summary>
public class ArenaBabelTests
{
    [Fact]
    public void The_arena_shows_the_rank_sells_a_challenge_challenges_once_the_rank_is_confirmed_and_lists_the_top_players()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            UIArenaMain main = game.Scene.arenaMainUI.uiArenaMain;
            main.uiArenas.leftItem = InGame.Build<UIArenaItem>(i => { });
            main.uiArenas.rightItem = InGame.Build<UIArenaItem>(i => { });
            main.uiArenas.listScroll.verticalScrollBar = InGame.Build<UIProgressBar>(b => { });
            UIArenaRank rank = game.Scene.arenaMainUI.uiArenaRank;
            rank.rankItem = InGame.Build<UIArenaRankItem>(i => { });
            rank.uiBG.dlText = InGame.Build<UILabel>(l => { });
            InGame.Colliders(main, main.uiArenas.leftItem, main.uiArenas.rightItem);
            ArenaNetManager.ArenaRankRefresh = true;

            // Changing gamewindowstate is how the town opens the arena; the wait needs both the
            // player's rank, 5, and the buy-challenge button to show.
            Global.GetInstance().gamewindowstate = GameWindowState.Arena;
            InGame.Until(() => main.labIndex.text == "5" && main.btnBuyCount.activeSelf, "arena info");
            // Buy, then confirm in the buy box; the challenge count shown goes to 1 once the
            // purchase is in.
            UIEventListener.Get(main.btnBuyCount).OnClick();
            UIEventListener.Get(main.uiBuyMessage.btnEnter).OnClick();
            InGame.Until(() => main.labCount.text == "1", "bought challenge");
            UIArenaItem[] rows = main.uiArenas.listShowGrid.GetComponentsInChildren<UIArenaItem>();
            // rows[0] holds rank 3 (the ranks checked below are 3, 4, 5 and 6, with the player's
            // own 5 in rows[2]), so clicking its card challenges rank 3.
            UIEventListener.Get(rows[0].uiCard.gameObject).OnClick();
            InGame.Until(() => Global.GetInstance().BattleRank == 3, "challenge of rank 3");
            game.Scene.arenaMainUI.OnOpenUI(MainBtnType.ArenaRank);
            InGame.Until(() => rank.listShowGrid.GetComponentsInChildren<UIArenaRankItem>().Length == 5, "top list");
            UIArenaRankItem[] top = rank.listShowGrid.GetComponentsInChildren<UIArenaRankItem>();

            Assert.Equal(new[] { 3, 4, 5, 6 }, Array.ConvertAll(rows, r => r.card.Ranking));
            Assert.Equal("排名：4", rows[1].labTop.text);
            Assert.True(rows[2].isOwer);
            Assert.False(main.btnBuyCount.activeSelf);
            Assert.Contains("Dalton", top[0].labName.text);
            Assert.Equal(CardStyle.GetRankImg(1), top[0].imgTop.spriteName);
            Assert.Equal("排名：5", top[4].labTop.text);
            // top[4] holds rank 5, the player's own rank as read when the arena opened, and its
            // look button stays hidden.
            Assert.False(top[4].btnLook.activeSelf);
        }
    }

    static UIBabelInfo OpenBabel(InGame game)
    {
        game.Alert();
        UIBabelInfo info = game.Scene.babelMainUI.uiBabelInfo;
        info.uiBabelBoss = InGame.Build<UIBabelBoss>(b => { });
        // The fight and rent-hire panels start inactive, so a later wait on activeSelf shows that
        // the click opened them.
        info.uiBabelFight.gameObject.SetActive(false);
        info.uiRentHire.gameObject.SetActive(false);
        // BabelDataManager is read through its type and so outlives a single test; clearing
        // babelInfo drops what an earlier test may have left in it.
        BabelDataManager.babelInfo = null;
        Global.GetInstance().gamewindowstate = GameWindowState.Babel;
        InGame.Until(() => info.labLevel.text != "", "Babel tower");
        return info;
    }

    [Fact]
    public void The_Babel_tower_shows_the_floor_and_its_guards_and_saves_the_team_without_a_card_taken_out()
    {
        using (InGame game = new InGame())
        {
            UIBabelInfo info = OpenBabel(game);
            BabelSelectFightUI team = InGame.Build<BabelSelectFightUI>(t => { t.mainUI = info.uiBabelFight; t.uiBabelInfo = info; });
            info.uiBabelFight.babelSelectFightUI = team;

            info.OnOpenUI(MainBtnType.BabelTeam);
            InGame.Until(() => team.listShowGrid.GetComponentsInChildren<BabelFightItemCog>().Length == 5, "team list");
            // Card 2's row is clicked to take that card out. The check below shows it sat in slot
            // 1, between cards 1 and 3, so the wait is on that slot emptying.
            Array.Find(team.listShowGrid.GetComponentsInChildren<BabelFightItemCog>(), c => c.card.ID == 2).gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            UIEventListener.Get(team.btn_ok).OnClick();
            InGame.Until(() => BabelDataManager.fightInfo.fightList[1] == null, "team saved");

            Assert.Equal("第 3/30 层", info.labLevel.text);
            Assert.Equal("4200", info.labTeamPower.text);
            Assert.Equal("Miller", info.uiBabelBoss.labName.text);
            Assert.Equal(new[] { 1, 0, 3, 0, 0, 0 }, Array.ConvertAll(BabelDataManager.fightInfo.fightList, c => c == null ? 0 : c.ID));
        }
    }

    /// <summary>
    /// Puts the rent page into the rent-hire panel and adds both tabs, each of which opens its own
    /// page through TryOpenList. It then opens the panel through the BabelHire button and returns
    /// once the panel is active.
    /// </summary>
    static void OpenRentHire(UIBabelInfo info, UIRentHire rent, SelectHireUI hire)
    {
        UIRentHireMain tabs = info.uiRentHire;
        tabs.rentHireUI = rent;
        InGame.Tabs(tabs, true, rent.tab, hire.tab);
        rent.tab.TryOpenList.Add(rent);
        hire.tab.TryOpenList.Add(hire);
        info.OnOpenUI(MainBtnType.BabelHire);
        InGame.Until(() => tabs.gameObject.activeSelf, "rent and hire");
    }

    [Fact]
    public void Babel_hire_takes_the_picked_card_into_the_team()
    {
        using (InGame game = new InGame())
        {
            UIBabelInfo info = OpenBabel(game);
            SelectHireUI hire = InGame.Build<SelectHireUI>(s => s.uiBabelInfo = info);
            OpenRentHire(info, InGame.Build<UIRentHire>(r => { }), hire);

            // The hire tab gets its click as a message; two cards are then offered for hire.
            hire.tab.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            InGame.Until(() => hire.listShowGrid.GetComponentsInChildren<SelectHireItemCog>().Length == 2, "hire list");
            // The first offer is picked, then the hire is entered and confirmed in the tips box,
            // which shows the price.
            hire.listShowGrid.GetComponentsInChildren<SelectHireItemCog>()[0].gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            UIEventListener.Get(hire.enterBtn).OnClick();
            UIEventListener.Get(hire.tips.btnEnter).OnClick();
            InGame.Until(() => BabelDataManager.HasHire(), "hired");

            Assert.Equal("1000", hire.tips.moneyText.text);
            Assert.Equal(101, BabelDataManager.fightInfo.HireItem.Card.ID);
            // The hired card, ID 101, sits both in HireItem and in team slot 3.
            Assert.Equal(101, BabelDataManager.fightInfo.fightList[3].ID);
            Assert.Equal(19000, Global.GetInstance().user.money);

            // Placing six empty slots empties the whole team, the hired card's slot included.
            BabelDataManager.fightInfo.UpdateLocation(new RoleCard[6]);
            Assert.All(BabelDataManager.fightInfo.fightList, Assert.Null);
        }
    }

    [Fact]
    public void Babel_rent_lends_the_picked_cards_and_shows_them_in_the_rent_slots()
    {
        using (InGame game = new InGame())
        {
            // The rent info is answered with empty lists, so nothing is lent before the test
            // starts.
            game.Answer("babel!getRentInfo", "{\"rentDtoList\":[],\"guildDtoRentList\":[]}");
            UIBabelInfo info = OpenBabel(game);
            UIRentHire rent = InGame.Build<UIRentHire>(r => { r.rentList.Add(InGame.Build<RentItemCog>(c => { })); r.rentList.Add(InGame.Build<RentItemCog>(c => { })); });
            OpenRentHire(info, rent, InGame.Build<SelectHireUI>(s => { }));

            InGame.Until(() => rent.listShowGrid.GetComponentsInChildren<SelectRentItemCog>().Length == 3, "cards to rent");
            // All three offered cards are clicked, yet only two end up lent, as many as the rent
            // slots built above; RentLimit reads 0 afterwards.
            foreach (SelectRentItemCog card in rent.listShowGrid.GetComponentsInChildren<SelectRentItemCog>())
            {
                card.gameObject.SendMessage("OnClick", SendMessageOptions.RequireReceiver);
            }
            UIEventListener.Get(rent.enterBtn).OnClick();
            InGame.Until(() => BabelDataManager.rentHireInfo.rentList.Count == 2, "rented");

            Assert.Contains("诸葛亮", rent.rentList[0].cardName.text);
            Assert.Contains("华佗", rent.rentList[1].cardName.text);
            Assert.Equal(3, BabelDataManager.fightInfo.CardList.dataList.Find(c => c.ID == 7).State);
            Assert.Equal(0, BabelDataManager.RentLimit);
        }
    }

    [Fact]
    public void Star_vs_boss_shows_the_fighting_star_the_time_left_and_the_attack_button_to_the_star()
    {
        using (InGame game = new InGame())
        {
            StarVsBossUI boss = game.Scene.starVsBossUI;
            InGame.Tabs(boss, true, boss.nowFightUI);
            // The time label gets a stopwatch that writes to that same label, which is how the end
            // time shows there.
            boss.nowFightUI.timeText.gameObject.AddComponent<UIStopWatch>().labTime = boss.nowFightUI.timeText;
            boss.nowFightUI.btnAtk.AddComponent<UISprite>();
            InGame.Colliders(boss.nowFightUI);

            game.Scene.SetStarVsBossUIShow(true);
            InGame.Until(() => boss.nowFightUI.starName.text != "", "star vs boss");

            Assert.Equal("Tester", boss.nowFightUI.starName.text);
            Assert.Equal("结束时间", boss.nowFightUI.timeName.text);
            Assert.StartsWith("11:", boss.nowFightUI.timeText.text);
            Assert.True(boss.nowFightUI.btnAtk.activeSelf);
            Assert.True(boss.teamSortClick.activeSelf);
            Assert.Equal(2, StarVsBossMgr.bossInfo.RewardItems.Count);
        }
    }
}
