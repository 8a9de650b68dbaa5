/*
 * Drives the guild panels in the town through InGame and checks them against the server answers in
 * the test data folder. InTown opens the town with the alert box built and the guild map's NPC
 * template hidden. InGuild then sets the player's guild ID to 9 and opens the guild map, which
 * most tests start from. Buttons are pressed by calling OnClick on their UIEventListener, and each
 * step waits with InGame.Until for the label or row count that shows the server's answer. Reopen
 * closes and reopens the member panel to tell a cached list from a newly fetched one by its row
 * count.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The guild jobs: club list, founding a club, members, club info, skills, shop, boss and war.</summary>
public class GuildTests
{
    /// <summary>The town shown, with the alert box and the guild map's NPC template hidden as the real scene holds them.</summary>
    static void InTown(InGame game)
    {
        game.Alert();
        // The NPC template is hidden before the first frame runs.
        game.Scene.guildMapUI.npcCog.gameObject.SetActive(false);
        Engine.Run(1);
        // The town counts as open once no window change is running and the reset-aptitude panel is
        // hidden again.
        InGame.Until(() => !game.Scene.ChangeWindow && !game.Scene.resetAptitudeMainUI.activeSelf, "the town does not open");
    }

    /// <summary>The club's map, entered as the town's club button does for a member of club 9.</summary>
    static void InGuild(InGame game)
    {
        InTown(game);
        // Setting the guild ID makes the player a member before the map opens.
        Global.GetInstance().user.guildID = 9;
        game.Scene.OpenUIEx(NeedOpenDlg.GuildMap);
        // Both the window state and the end of the change are checked before the map counts as
        // open.
        InGame.Until(() => Global.GetInstance().gamewindowstate == GameWindowState.GuildMap && !game.Scene.ChangeWindow, "the club map does not open");
    }

    static T[] Rows<T>(Component list) where T : Component
    {
        // GetComponentsInChildren skips inactive objects by default, so the counts match the rows
        // shown.
        return list.GetComponentsInChildren<T>();
    }

    [Fact]
    public void The_club_list_shows_the_servers_clubs_and_an_application_marks_the_club()
    {
        using (InGame game = new InGame())
        {
            InTown(game);
            RecomGuildList list = game.Scene.guildUI.reFansList;

            game.Scene.OpenUIEx(NeedOpenDlg.GuildUI);
            // The served list holds two clubs.
            InGame.Until(() => Rows<UIGuildItem>(list.listShowGrid).Length == 2, "no club list");
            UIGuildItem[] rows = Rows<UIGuildItem>(list.listShowGrid);
            Assert.Equal("18", rows[0].labFans.text);
            Assert.Contains("青云门", rows[0].labName.text);
            // The second club already has an application: its cancel button shows.
            Assert.True(rows[1].btnCancel.gameObject.activeSelf);

            // Enter on the first row applies to that club, after which cancel replaces join.
            UIEventListener.Get(rows[0].btnEnter).OnClick();
            InGame.Until(() => rows[0].btnCancel.gameObject.activeSelf, "the application is not shown");
            Assert.False(rows[0].btnJoin.gameObject.activeSelf);
        }
    }

    [Fact]
    public void Founding_a_club_takes_VIP3_and_leads_to_the_clubs_map()
    {
        using (InGame game = new InGame())
        {
            InTown(game);
            RecomGuildList list = game.Scene.guildUI.reFansList;
            game.Scene.OpenUIEx(NeedOpenDlg.GuildUI);
            InGame.Until(() => Rows<UIGuildItem>(list.listShowGrid).Length == 2, "no club list");

            UIEventListener.Get(list.btnJoin).OnClick();
            // Below VIP3 the message box states the requirement instead of founding.
            Assert.Contains("VIP3", list.uiMessage.labMessage.text);
            Global.GetInstance().user.viplv = 3;
            // With VIP3 the same click brings up the confirm box, whose Enter founds the club.
            UIEventListener.Get(list.btnJoin).OnClick();
            UIEventListener.Get(list.uiMessage.btnEnter).OnClick();
            GuildMapUI map = game.Scene.guildMapUI;
            // The new club's name appears on one of the map's NPCs.
            InGame.Until(() => Array.Exists(map.guildAnchor.GetComponentsInChildren<GuildNpcCog>(), npc => npc.npcName.text == "Tester的粉丝团"), "the club map is not shown");
            Assert.Equal(9, Global.GetInstance().user.guildID);
            // The founder holds the Star job.
            Assert.Equal(GuildJobType.Star, Global.GetInstance().userGuild.guildJob);
        }
    }

    [Fact]
    public void The_member_list_is_served_from_the_cache_while_fresh_and_fetched_again_when_old()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            MemberListShowUI list = game.Scene.memberUI.memberListDlg;
            game.Scene.SetMemberUIShow(true);
            InGame.Until(() => Rows<MemberItemCog>(list.listShowGrid).Length == 3, "no member list");
            MemberItemCog star = Rows<MemberItemCog>(list.listShowGrid)[0];
            Assert.Contains("Tester", star.memberName.text);
            Assert.Equal("800", star.guildExp.text);

            // A one-member answer replaces the three-member one; it can show only once the cache
            // counts as old.
            game.Answer("guild!getMemberList", "[{\"role\":4,\"playerId\":1,\"name\":\"Tester\",\"icon\":\"\",\"level\":30,\"vipLevel\":0,\"classId\":1,"
                + "\"staticId\":1001,\"onLine\":true,\"acceptFlowerNum\":0,\"starRanking\":0,\"bettleRanking\":0,\"signature\":\"\",\"fightForce\":1500,"
                + "\"mainHeroForce\":600,\"guildExp\":800}]");
            // UnLoadTimeGuild is the cache lifetime; it is put back in finally since
            // gameConfigData is shared with other tests.
            int cacheTime = Global.GetInstance().gameConfigData.UnLoadTimeGuild;
            try
            {
                // With the old lifetime the reopened panel still shows the three cached rows; at 0
                // the list is fetched again and shows the one row just written.
                Reopen(game, list, 3);
                Global.GetInstance().gameConfigData.UnLoadTimeGuild = 0;
                Reopen(game, list, 1);
            }
            finally
            {
                Global.GetInstance().gameConfigData.UnLoadTimeGuild = cacheTime;
            }
        }
    }

    [Fact]
    public void Approving_an_applicant_takes_them_off_the_request_list()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            MemberMainUI members = game.Scene.memberUI;
            game.Scene.SetMemberUIShow(true);
            InGame.Until(() => members.activeSelf, "no member panel");

            UIEventListener.Get(members.baseMemberDlg.btnRequestList).OnClick();
            InGame.Until(() => Rows<MemberRequestItemCog>(members.requestDlg.listShowGrid).Length == 3, "no request list");
            // The second applicant is approved with enterClick and then the confirm box.
            MemberRequestItemCog applicant = Rows<MemberRequestItemCog>(members.requestDlg.listShowGrid)[1];
            UIEventListener.Get(applicant.enterClick).OnClick();
            UIEventListener.Get(members.requestDlg.uiMessage.btnEnter).OnClick();

            InGame.Until(() => Rows<MemberRequestItemCog>(members.requestDlg.listShowGrid).Length == 2, "the applicant is still listed");
            // Approval also leaves GuildDataManager.fansList empty.
            Assert.Empty(GuildDataManager.fansList);
        }
    }

    [Fact]
    public void The_club_info_shows_the_news_and_levelling_up_costs_the_current_levels_exp()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            StarInfoUI info = game.Scene.starInfoUI;
            game.Scene.SetStarInfoUIShow(true);
            // 1500/1000: the club holds more exp than the next level needs.
            InGame.Until(() => info.labPop.text == "1500/1000", "no club info");
            Assert.Contains("Tester[-]一跃成为万众瞩目的明星", info.labDynamic.text);

            info.labAnnounce.value = "今晚八点集合";
            // Setting the input's value and running its onSubmit handlers saves the notice as
            // pressing Enter would.
            EventDelegate.Execute(info.labAnnounce.onSubmit);
            InGame.Until(() => Global.GetInstance().userGuild.Notice == "今晚八点集合", "the notice is not saved");
            UIEventListener.Get(info.GuildLvUpClick).OnClick();
            UIEventListener.Get(info.lvupTips.btnEnter).OnClick();

            InGame.Until(() => info.labLv.text == "2", "the club does not level up");
            // 1500 - 1000 = 500 exp left after the level-up, against 3000 for the next one.
            Assert.Equal("500/3000", info.labPop.text);
        }
    }

    [Fact]
    public void Researching_a_club_skill_raises_it_a_level_for_the_clubs_exp()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            GuildFunMainUI fun = game.Scene.guildFunUI;
            // The fun panel gets its two tabs and opens on tab 1, the skill list.
            fun.TabList.Add(fun.selectBossListUI.tab);
            fun.TabList.Add(fun.guildSkillUI.tab);
            fun.DefTabShow = 1;
            game.Scene.SetGuildFunUIShow(true);
            InGame.Until(() => Rows<GuildSkillItemCog>(fun.guildSkillUI.listShowGrid).Length == 2, "no skill list");
            GuildSkillItemCog skill = Rows<GuildSkillItemCog>(fun.guildSkillUI.listShowGrid)[0];
            // The effect goes +2%, +4%, +6% by level, so after one research the next effect reads
            // +6%.
            Assert.Equal("全体攻击+2%", skill.nowEffect.text);
            Assert.Equal("全体攻击+4%", skill.nextEffect.text);

            UIEventListener.Get(skill.enterClick).OnClick();

            InGame.Until(() => skill.nextEffect.text == "全体攻击+6%", "the skill is not raised");
            Assert.Equal("攻击强化【2/3】", skill.skillName.text);
            Assert.Equal(1400, Global.GetInstance().userGuild.Exp);
        }
    }

    [Fact]
    public void Buying_in_the_club_shop_spends_contribution_and_fills_the_bag()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            GuildShopMainUI shop = game.Scene.guildShopUI.guildShopMainUI;
            // The goods view is pointed back at its shop panel.
            shop.showItem.mainUI = shop;
            // Reward slots for the pop-up that shows the bought goods.
            InGame.RewardSlots(game.Scene);
            game.Scene.SetGuildShopUIShow(true);
            InGame.Until(() => Rows<GGoodsItemUI>(shop.listShowGrid).Length == 2, "no goods");
            // Picks the goods priced 100 out of the two listed.
            GGoodsItemUI goods = Array.Find(Rows<GGoodsItemUI>(shop.listShowGrid), g => g.price.text == "100");

            // DontRequireReceiver: the row may have no OnClick handler without an error.
            goods.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            UIEventListener.Get(shop.buyMessage.btnEnter).OnClick();

            // 700 after paying 100, so the player had 800 contribution before.
            InGame.Until(() => shop.userContribute.text == "700", "no contribution spent");
            Assert.Equal(7, MaterialManager.GetMaterial(3001).Count);
        }
    }

    [Fact]
    public void Rallying_against_the_club_boss_raises_its_attack_bonus_for_contribution()
    {
        using (InGame game = new InGame())
        {
            // A pending boss attack is set before entering the guild; the assert below checks that
            // opening the guild map clears it.
            Global.GetInstance().AttackGuildEnemy = new GuildBossItem { StaticID = 1 };
            InGuild(game);
            Assert.Null(Global.GetInstance().AttackGuildEnemy);
            GuildBossInfoUI boss = game.Scene.bossInfoUI;
            // The first boss of the guild's boss info.
            game.Scene.SetGuildBossUIShow(true, Global.GetInstance().userGuild.BossInfo[0]);
            InGame.Until(() => boss.bossHp.text == "60000", "no boss info");
            Assert.Equal("2/3", boss.fightCount.text);
            // Two of three fights are left and the bonus is 5% before the rally.
            Assert.Equal("5%", boss.addAtk.text);

            UIEventListener.Get(boss.addClick).OnClick();

            // One rally raises the bonus by 5 points, from 5% to 10%.
            InGame.Until(() => boss.addAtk.text == "10%", "no rally");
            Assert.Equal(780, Global.GetInstance().userGuild.MyGuildExp);
        }
    }

    [Fact]
    public void Signing_up_for_the_club_war_counts_the_club_in()
    {
        using (InGame game = new InGame())
        {
            InGuild(game);
            UIQualifierInfo war = game.Scene.guildWarMainUI.uiQualifierInfo;
            // The time label gets a UIStopWatch that writes to the label itself.
            war.labTime.gameObject.AddComponent<UIStopWatch>().labTime = war.labTime;
            // Switching the window state to GuildWar is what opens the war panel.
            Global.GetInstance().gamewindowstate = GameWindowState.GuildWar;
            InGame.Until(() => war.labStarNum.text == "3", "no club war");
            // The sign-up button shows while the club is not signed up.
            Assert.True(war.btnApply.activeSelf);

            UIEventListener.Get(war.btnApply).OnClick();

            // The star count goes from 3 to 4 once the club is signed up.
            InGame.Until(() => war.labStarNum.text == "4", "no sign-up");
            Assert.True(war.btnAlApply.activeSelf);
            Assert.True(GuildWarDataManager.qualifierInfo.isSignUp);
        }
    }

    /// <summary>
    /// Hides the member panel and waits until it is gone, then shows it again and waits for exactly
    /// rows members, so the row count tells a cached list from a fetched one.
    /// </summary>
    static void Reopen(InGame game, MemberListShowUI list, int rows)
    {
        game.Scene.SetMemberUIShow(false);
        InGame.Until(() => !list.activeSelf, "the member list does not close");
        game.Scene.SetMemberUIShow(true);
        InGame.Until(() => Rows<MemberItemCog>(list.listShowGrid).Length == rows, "not " + rows + " members");
    }
}
