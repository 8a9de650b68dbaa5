/*
 * Drives the card screens of the town scene by clicks (card info with fetters, the atlas,
 * level-up, evolution, break and split, aptitude reset and wake) and then checks labels, the
 * player's cards, money and materials. Town starts each test. Edit and ResetPanel wire the tabbed
 * panels a test works through. Click and Pick let two frames pass before each click, and Pick also
 * waits until the wanted card's row is listed. Spent cards are checked by Card giving null for
 * their IDs.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The card jobs: card info and fetters, atlas, level-up, evolution, break and split, reset aptitude, wake.</summary>
public class CardTests
{
    /// <summary>The town with the alert box, the reset panel's scene name, and its panels closed as its start closes them.</summary>
    static InGame Town()
    {
        InGame game = new InGame();
        game.Alert();
        // Two frames let the scene start before the reset panel is closed, and two more let the
        // close settle before the test runs.
        Engine.Run(2);
        game.Scene.SetResetAptitudeUIShow(false);
        Engine.Run(2);
        return game;
    }

    static RoleCard Card(int id)
    {
        return Global.GetInstance().rolecards.FindCard(id);
    }

    /// <summary>A click a frame or two later, as a player's.</summary>
    static void Click(GameObject button)
    {
        // The two frames let a panel opened by the previous step run before the click reaches it.
        Engine.Run(2);
        UIEventListener.Get(button).OnClick();
    }

    /// <summary>The picker's row of the card <paramref name="id"/> clicked once it shows.</summary>
    static void Pick<T>(UIGrid list, Func<T, RoleCard> card, int id) where T : Component
    {
        T row = null;
        Engine.Run(2);
        // row is set inside the predicate, so when the wait ends it holds the matching row last
        // found, ready for the click.
        InGame.Until(() => (row = Array.Find(list.GetComponentsInChildren<T>(), c => card(c).ID == id)) != null, "no row of " + id);
        // With DontRequireReceiver, a row that has no OnClick handler takes the message without an
        // error.
        row.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>An effect of the scene's list, one with no frames to wait for.</summary>
    static EffectControl[] Effect()
    {
        return new[] { new GameObject("effect").AddComponent<EffectControl>() };
    }

    /// <summary>The card edit panel with the scene's tabs: level-up, evolution, chips, break.</summary>
    static EditCardUI Edit(InGame game)
    {
        EditCardUI edit = game.Scene.cardLvUpMainUI.editCardUI;
        // The chips and break tabs are plain UIBaseTab objects whose TryOpenList holds the panel
        // each one opens.
        InGame.Tabs(edit, true, edit.lvupUI, edit.evolutionUI, InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.chipUI)),
            InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.cardBreakUI)));
        InGame.Deepen(edit);
        return edit;
    }

    /// <summary>The reset aptitude panel with the scene's tabs: reset, wake.</summary>
    static ResetAptitudeMainUI ResetPanel(InGame game)
    {
        ResetAptitudeMainUI main = game.Scene.resetAptitudeMainUI;
        InGame.Tabs(main, true, main.resetAptitudeUI, main.cardWakeUI);
        InGame.Deepen(main);
        main.resetAptitudeUI.resetClick.AddComponent<BoxCollider>();
        return main;
    }

    [Fact]
    public void Card_info_shows_the_card_and_its_fetter_with_the_members_owned()
    {
        using (InGame game = Town())
        {
            CardInfoUI ui = game.Scene.uiTips.cardInfoUI;
            ui.fetterInfo.fetterItem.cardIcons = InGame.Slots<UICardICO>(4).ToArray();
            ui.fetterInfo.fetterItem.cardIconsName = InGame.Slots<UILabel>(4).ToArray();

            game.Scene.uiTips.SetCardInfoShow(true, Card(3));

            // Passing false leaves inactive fetter rows out, so [0] is the first fetter shown.
            UIFetterItem fetter = ui.fetterInfo.parent.GetComponentsInChildren<UIFetterItem>(false)[0];
            Assert.Equal("110/200", ui.cardAptitude.text);
            // Both members of the fetter are owned, hence 2 / 2 and the green colour tag.
            Assert.Equal("[00ff00]五虎上将（2 / 2）[-]", fetter.fetterName.text);
            Assert.Equal("[fff799]赵云[-]", fetter.cardIconsName[1].text);
            Assert.Equal(4, Card(8).Quality);
        }
    }

    [Fact]
    public void The_atlas_counts_the_collected_cards_among_those_it_shows()
    {
        using (InGame game = Town())
        {
            CardAtlasUI ui = game.Scene.cardAtlasUI;
            ui.cardListShow = InGame.Slots<CardAtlasItemCog>(30);

            game.Scene.SetCardAtlasUIShow(true);

            InGame.Until(() => ui.hasActiveNum.text.Length > 0, "no atlas");
            // Five cards are shown and two of them keep their mask, so three are collected: 3/5.
            Assert.Equal("3/5", ui.hasActiveNum.text);
            Assert.Equal(new[] { false, false, true, false, true },
                ui.cardListShow.GetRange(0, 5).ConvertAll(s => s.gameObject.activeSelf && s.maskShow.activeSelf).ToArray());
            // Slot 5, past the five cards shown, stays hidden even though 30 slots were built.
            Assert.False(ui.cardListShow[5].gameObject.activeSelf);
        }
    }

    [Fact]
    public void Level_up_swallows_the_picked_idle_cards_and_pays_silver()
    {
        using (InGame game = Town())
        {
            CardLvUpUI ui = Edit(game).lvupUI;
            ui.effectControl.CardEffects = Effect();
            game.Scene.SetCardLvUpShow(true, Card(5));
            InGame.Until(() => ui.cardLv.text == "1", "no level-up tab");
            // The quick pick chooses the idle cards, and 60 is the price shown for them.
            Click(ui.easySelectBtn);
            Assert.Equal("[FFCC00]消耗银两 [-][EEEEEE]60[-]", ui.needMoney.text);

            Click(ui.enterBtn);

            // Swallowing takes the card from level 1 to 3, and cards 4 and 6 are gone.
            InGame.Until(() => ui.cardLv.text == "3", "not levelled");
            Assert.Null(Card(4));
            Assert.Null(Card(6));
            Assert.Equal(19970, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void Evolution_previews_and_makes_the_cross_card_with_the_materials()
    {
        using (InGame game = Town())
        {
            EditCardUI edit = Edit(game);
            CardEvolutionUI ui = edit.evolutionUI;
            // The picker is wired to the edit and evolution panels, and the evolution panel back
            // to it, before the tab opens.
            SelectCardUI pick = game.Scene.cardLvUpMainUI.selectCardUI;
            pick.editui = edit;
            pick.evolutionui = ui;
            ui.selectUI = pick;
            InGame.Deepen(pick);
            ui.effectControl.CardEffects = Effect();
            ui.itemList = InGame.Slots<CardEItemIcon>(2);
            // 1 opens the evolution tab, second in Edit's tab order.
            game.Scene.SetCardLvUpShow(true, 1);
            InGame.Until(() => ui.Enabled, "no evolution tab");
            Click(ui.avatarBtn);
            Pick<CardListItemCog>(pick.listShowGrid, c => c.card, 4);
            // Card 4 is picked; its level 30 shows, and the preview adds 1311 HP.
            InGame.Until(() => ui.cardLv.text == "30", "no card picked");
            Assert.Equal("+1311", ui.cardHpAdd.text);

            Click(ui.enterClick);
            Click(ui.tips1.btnEnter);

            // The card keeps ID 4 and takes static ID 2006; the 3001 material is used up, and its
            // entry is gone.
            InGame.Until(() => Card(4).StaticID == 2006, "not evolved");
            Assert.Equal(Card(4).HP.ToString(), ui.cardHp.text);
            Assert.Null(MaterialManager.GetMByType(3001, RewardType.Material));
            Assert.Equal(15000, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void Break_and_split_give_up_the_card_for_the_materials_the_server_sends()
    {
        using (InGame game = Town())
        {
            UICardBreak ui = Edit(game).cardBreakUI;
            // 3 opens the break tab, fourth in Edit's tab order.
            game.Scene.SetCardLvUpShow(true, 3);
            InGame.Until(() => ui.labUnivChip.text == "0", "no break tab");
            UICardBItem[] rows = ui.listShowGrid.GetComponentsInChildren<UICardBItem>();
            UICardBItem row = System.Array.Find(rows, r => r._card.ID == 4);
            // Breaking card 4 yields 5 of the chip, so the chip count goes from 0 to 5.
            Assert.Equal("[cce198]可获得灵魂之晶 5[-]", row.labInfo.text);

            Click(row.btnBreak);
            Click(ui.uiMessage.btnEnter);
            InGame.Until(() => ui.labUnivChip.text == "5", "not broken");
            // This toggle switches the list to split, so card 5's button then splits instead of
            // breaking.
            Click(ui.uiTogS.gameObject);
            Click(System.Array.Find(ui.listShowGrid.GetComponentsInChildren<UICardBItem>(), r => r._card.ID == 5).btnBreak);
            Click(ui.uiMessage.btnEnter);

            InGame.Until(() => Card(5) == null, "not split");
            Assert.Null(Card(4));
            // Material 3001 now counts 6, and the alert shows the one item the split gave.
            Assert.Equal(6, MaterialManager.GetMByType(3001, RewardType.Material).Count);
            Assert.Equal("[EEEEEE]获得 [00FFFF]1[-] X 进化丹[-]", UIAlter.nowAlter.LabMessage.text);
        }
    }

    [Fact]
    public void Reset_aptitude_shows_the_rerolled_growth_and_saves_it()
    {
        using (InGame game = Town())
        {
            ResetAptitudeUI ui = ResetPanel(game).resetAptitudeUI;
            ui.effectControl = Effect()[0];
            game.Scene.SetResetAptitudeUIShow(true);
            // 10 is the number of resets left; it drops to 9 after one reroll.
            InGame.Until(() => ui.countNum.text == "10", "no reset tab");
            Click(ui.selectBtn);
            Pick<CardRASelectItemCog>(ui.selectUI.listShowGrid, c => c.card, 2);
            InGame.Until(() => ui.nowAptitude.text == "120/200", "no card picked");

            Click(ui.resetClick);
            // The reroll is confirmed. Its result, 135 of 200, shows as the new aptitude but is
            // kept only after enterClick.
            Click(ui.moreResetAptitude.btnEnter);
            InGame.Until(() => ui.newAptitude.text == "[00FF00]135[-]/200", "not rerolled");
            Assert.Equal("9", ui.countNum.text);
            Assert.Equal("19000", ui.haveNum.text);
            Click(ui.enterClick);

            InGame.Until(() => ui.nowAptitude.text == "135/200", "not saved");
            Assert.Equal(135, Card(2).Aptitude);
        }
    }

    [Fact]
    public void Wake_shows_the_main_cards_force_and_wakes_a_partner_with_stones()
    {
        using (InGame game = Town())
        {
            ResetAptitudeMainUI main = ResetPanel(game);
            CardWakeUI ui = main.cardWakeUI;
            ui.effectControl.CardEffects = Effect();
            ui.cardICOs = InGame.Slots<CardEItemIcon>(2).ToArray();
            ui.selectUI.showItem.isKickMainCard = false;
            game.Scene.SetResetAptitudeUIShow(true);
            InGame.Until(() => main.activeSelf, "no reset panel");
            Click(ui.DoActiveBtn);
            Click(ui.btnSltCard);
            // Card 1 goes in first and shows its force, 2600; card 2, picked next, shows its
            // aptitude, 130 of 220.
            Pick<CardListItemCog>(ui.selectUI.listShowGrid, c => c.card, 1);
            InGame.Until(() => ui.labValue.text == "[00ff00]2600[-]", "no wake force");
            Click(ui.btnSltCard);
            Pick<CardListItemCog>(ui.selectUI.listShowGrid, c => c.card, 2);
            Assert.Equal("[00ff00]130/220[-]", ui.labValue.text);

            Click(ui.btnWake);
            Click(ui.uiMessage.btnEnter);
            InGame.Until(() => ui.uiWakeOver.newAptitude.text == "130/220", "not woken");
            Click(ui.uiWakeOver.btnClose);

            // After waking, card 2 has wake level 1, the old-value label shows 130 in red, and two
            // 3003 stones remain.
            Assert.Equal(1, Card(2).WakeLV);
            Assert.Equal("[ff3600]130[-]/220", ui.labValueOld.text);
            Assert.Equal(2, MaterialManager.GetMByType(3003, RewardType.Material).Count);
        }
    }
}
