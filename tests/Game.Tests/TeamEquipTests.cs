using UnityEngine;
using Xunit;

/// <summary>Team, formation and helpers; equipment level-up, enchant, runes and chips; skills: each opened as the town's
/// buttons open it, against the server stand-in's shipped answers.</summary>
public class TeamEquipTests
{
    /// <summary>A touch on the button in the next frame.</summary>
    static void Click(GameObject button)
    {
        Engine.Run(1);
        button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The entry of a list the game filled, once it shows.</summary>
    static T Entry<T>(Component list, System.Func<T, bool> which) where T : Component
    {
        // GetComponentsInChildren without includeInactive skips hidden rows, so a row counts only
        // once it shows. The second search returns the row that the wait found.
        InGame.Until(() => System.Array.Exists(list.GetComponentsInChildren<T>(), c => which(c)), "the list shows no such entry");
        return System.Array.Find(list.GetComponentsInChildren<T>(), c => which(c));
    }

    /// <summary>The smithy's three tabs (level-up, chips, break).</summary>
    static void Tabs(EquipMainUI equip)
    {
        // Three plain tabs pointing at the smithy, with needTryOpen off, so switching tabs does
        // not go through TryOpen.
        InGame.Tabs(equip, false, InGame.Build<UIBaseTab>(t => { }), InGame.Build<UIBaseTab>(t => { }), InGame.Build<UIBaseTab>(t => { }));
    }

    [Fact]
    public void Formation_places_a_helper_in_the_free_slot_and_saves_the_matrix_chosen_with_what_it_restrains()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            // The friend list is answered empty before the window asks for it.
            game.Answer("friend!getList", "{\"friends\":[]}");
            TeamSortMainUI sort = game.Scene.teamSortMainUI;
            TeamSortUI team = sort.softUI;
            // Six slots for the team view, each with a battle card as the object it displays.
            for (int i = 0; i < 6; i++)
            {
                team.cardShowList.Add(InGame.Build<TeamSortCardCog>(c => c.cardshow = InGame.Build<UIBattleCard>(b => { }).gameObject));
            }
            // The helper picker is pointed back at the team view and its deeper parts are filled,
            // so a helper picked there lands in the team's slots.
            sort.selectHelperUI.teamSortUI = team;
            InGame.Deeper(sort.selectHelperUI, 3);
            MatrixSelectClick wood = InGame.Build<MatrixSelectClick>(m => { m.type = MatrixType.Wood; m.mainui = team; });
            MatrixSelectClick fire = InGame.Build<MatrixSelectClick>(m => { m.type = MatrixType.Fire; m.mainui = team; });
            team.matrixSelectList.AddRange(new[] { wood, fire });
            sort.TryOpen(true, ui => ui.SetShow(true));

            // Helper player 3 is picked; after saving, friendLocation 4 is the slot it was placed
            // in.
            Click(Entry<TeamSortHelperItemCog>(sort.selectHelperUI.listShowGrid, c => c.helperUser.playerID == 3).gameObject);
            Click(wood.gameObject);
            Assert.Equal(new[] { "鹤翼阵", "后排防御提升10%", "被克制方防御降低10%", "长蛇阵" },
                new[] { team.matrixName.text, team.addInfo.text, team.decInfo.text, team.restraintName.text });
            // Only the chosen matrix's effect shows.
            Assert.Equal(new[] { true, false }, new[] { wood.effect.activeSelf, fire.effect.activeSelf });
            Click(team.clickFight);
            // Saving the wood choice stores matrix 2. The failure message reports the id that was
            // kept instead.
            InGame.Until(() => Global.GetInstance().user.matrixMethodId == 2, "the matrix stays " + Global.GetInstance().user.matrixMethodId);
            Assert.Equal(4, Global.GetInstance().user.friendLocation);

            // The window is reopened with false; picking fire changes the restrained matrix, and
            // saving stores 4.
            sort.TryOpen(false, ui => ui.SetShow(true));
            Click(fire.gameObject);
            Assert.Equal("锋矢阵", team.restraintName.text);
            Click(team.clickFight);
            InGame.Until(() => Global.GetInstance().user.matrixMethodId == 4, "the matrix stays " + Global.GetInstance().user.matrixMethodId);
        }
    }

    [Fact]
    public void Equipment_level_up_adds_the_affordable_stars_and_the_answers_update_sets_the_silver()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            EquipMainUI equip = game.Scene.equipMainUI;
            Tabs(equip);
            EquipCard card = Global.GetInstance().equipcards.dataList.Find(e => e.ID == 101);
            game.Scene.SetEquipUIShow(true, card);
            // The star label reading 1 shows that the level-up tab has taken equipment 101.
            InGame.Until(() => equip.lvUpUI.starLevel.text == "1", "the level-up tab shows no equipment");
            UIEquipAutoIntensify dialog = equip.lvUpUI.equipAutoIntensifyUI;

            Click(equip.lvUpUI.autoEquipBtn);
            // The auto dialog offers 13 stars for 19440 silver.
            Assert.Equal(new[] { "13", "19440" }, new[] { dialog.label_Lv.text, dialog.label_money.text });
            Click(dialog.btnEnter);
            // 560 is the starting 20000 silver minus the 19440 that was quoted.
            InGame.Until(() => Global.GetInstance().user.money == 560, "silver stays " + Global.GetInstance().user.money);

            Assert.Equal(13, card.StarNum);
            Assert.Equal("13", equip.lvUpUI.starLevel.text);
        }
    }

    [Fact]
    public void Enchant_inlays_a_rune_with_the_bonus_for_the_class_of_the_equipment_and_takes_it_out()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            GemMainUI gem = game.Scene.gemMainUI;
            EquipEnchUI ench = gem.equipEnchUI;
            // The enchant page and the rune combining page become the window's two tabs, each
            // opened through its own TryOpen.
            InGame.Tabs(gem, true, ench, gem.gemSynthUI);
            InGame.Deeper(ench, 4);
            // The effect's single part has no animation, so the inlay ends without playing one.
            InGame.Effects(ench.effect);
            game.Scene.SetGemUIShow(true);
            InGame.Until(() => gem.gameObject.activeInHierarchy, "the rune screen stays shut");

            Click(ench.btnEquip);
            Click(Entry<EquipSelectCardItemCog>(ench.selectEquipUI.listShowGrid, c => c.card.ID == 103).gameObject);
            Click(ench.btnGem);
            // The rune's bonus, set count and set text show before the inlay is confirmed.
            Click(Entry<UIGemItem>(ench.selectGemUI.listShowGrid, c => c.cardName.text.Contains("青龙石")).gameObject);
            Assert.Equal("攻击  + 20\n", ench.lab_addProperty.text);
            Assert.Equal("[ffff00]仙符属性加成[-]（1/6）", ench.lab_propertyNum.text);
            Assert.Contains("【6】镶嵌6颗2级以上青龙石：攻击提升10%", ench.lab_GroupProAdd.text);
            Click(ench.btnInlay);
            Click(ench.uiMsg.btnEnter);
            EquipCard card = Global.GetInstance().equipcards.dataList.Find(e => e.ID == 103);
            // GemID 7001 and the take-out button showing mark the inlay as applied; rune stock 301
            // goes from 9 to 8.
            InGame.Until(() => card.GemID == 7001 && ench.btnTakeOut.activeSelf, "the rune is not set");
            Assert.Equal(8, MaterialManager.GetInstance().Gems.Find(g => g.ID == 301).Count);

            Click(ench.btnTakeOut);
            Click(ench.uiMsg.btnEnter);
            // The inlay button showing again marks the take-out as applied, and rune 301 returns
            // to 9.
            InGame.Until(() => card.GemID == 0 && ench.btnInlay.activeSelf, "the rune stays set");
            Assert.Equal(19500, Global.GetInstance().user.money);
            Assert.Equal(9, MaterialManager.GetInstance().Gems.Find(g => g.ID == 301).Count);
        }
    }

    [Fact]
    public void Rune_combining_reports_the_successes_and_the_bag_takes_the_answered_gems()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            GemMainUI gem = game.Scene.gemMainUI;
            GemSynthUI synth = gem.gemSynthUI;
            InGame.Tabs(gem, true, gem.equipEnchUI, synth);
            InGame.Deeper(synth, 4);
            InGame.Effects(synth.effect);
            game.Scene.SetGemUIShow(true);
            InGame.Until(() => gem.gameObject.activeInHierarchy, "the rune screen stays shut");

            // The combining page is touched first, then its rune picker.
            Click(synth.gameObject);
            Click(synth.btnSltGem);
            Click(Entry<UIGemItem>(synth.selectUI.listShowGrid, c => c.cardName.text.Contains("青龙石")).gameObject);
            Assert.Equal("[ffcc00]合成成功率[-] 80%", synth.labAllRate.text);
            Click(synth.btnSynth);
            Click(synth.uiMessage.btnEnter);
            // The wait's failure message reports the text that was shown instead.
            InGame.Until(() => synth.uiMessage.labMessage.text.Contains("全部合成成功"), "no result: " + synth.uiMessage.labMessage.text);

            Assert.Equal("[4d2d09]恭喜，成功合成高级符文[ff3600]1[-]个，全部合成成功！[-]", synth.uiMessage.labMessage.text);
            // The rune counts are checked in the bag's list order.
            Assert.Equal(new[] { 6, 4, 1 }, MaterialManager.GetInstance().Gems.ConvertAll(g => g.Count));
            Assert.Equal(19000, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void Chips_combine_into_the_equipment_they_make_for_the_silver_the_answer_takes()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            // One equipment chip of 12 pieces (sid 4101) and one card chip. isLoad is cleared
            // again below so the window loads this answer rather than keep what the town may
            // already have loaded.
            game.Answer("bag!getChips", "[{\"ic\":\"equip_chip\",\"iid\":402,\"sid\":4101,\"in\":12},{\"ic\":\"card_chip\",\"iid\":401,\"sid\":4001,\"in\":3}]");
            EquipMainUI equip = game.Scene.equipMainUI;
            UIChip chips = equip.chipUI;
            // Shows the equipment chips rather than the card chips.
            chips.isCard = false;
            MaterialManager.isLoad = false;
            Tabs(equip);
            InGame.Deeper(chips, 3);
            InGame.Tween(chips.uiMessage);
            game.Scene.SetEquipUIShow(true, 1);

            Click(Entry<UIChipItem>(chips.listShowGrid, c => c.cardName.text.Contains("青龙刀碎片")).btnMixture);
            Click(chips.uiMessage.btnEnter);
            InGame.Until(() => Global.GetInstance().equipcards.dataList.Exists(e => e.ID == 104), "no equipment made");

            Assert.Equal(5002, Global.GetInstance().equipcards.dataList.Find(e => e.ID == 104).StaticID);
            // GetChips(false) is the equipment chip list; 2 of the answered 12 pieces are left.
            Assert.Equal(2, MaterialManager.GetChips(false)[0].Count);
            Assert.Equal(19000, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void Skills_level_up_on_the_heros_page_from_the_towns_button_and_on_a_companions_page()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            InGame.Panels(game.Scene);
            SkillMainUI skills = game.Scene.skillMainUI;
            InGame.Deeper(skills, 4);
            game.Scene.SetSkillUIShow(true);
            UISkillSuper first = skills.skillLeadUI.uiSuper1;
            // The hero's first skill shows at level 1 of 3 once its page loads.
            InGame.Until(() => first.labName.text == "破军斩 Lv 1/3", "the hero's page shows " + first.labName.text);
            Click(first.btnLVUp);
            InGame.Until(() => first.labName.text == "破军斩 Lv 2/3", "the skill stays " + first.labName.text);
            // After the level-up, 95 remains and the next level costs 10.
            Assert.Equal("[ff7800]现有神通[-] 95", skills.skillLeadUI.labShenTong.text);
            Assert.Equal("[ff7800]消耗神通[-]   10", first.labCose.text);

            // The skillUp answer is replaced so that its update carries companion card 2 and its
            // skills.
            game.Answer("hero!skillUp", "{\"body\":1,\"update\":{\"cards\":[{\"hid\":2,\"lv\":8,\"exp\":0,\"ql\":4,\"ap\":120,\"lc\":2,\"lc2\":2,\"lc3\":2,\"sid\":2002,\"state\":0,\"sks\":[\"202:1:1\",\"203:1:2\"]}]}}");
            SkillPetUI pet = skills.skillPetUI;
            // Opens the skill window on the companion page.
            game.Scene.SetSkillUIShow(true, false, SkillUIState.SkillPet);
            Click(pet.btnSltCard);
            Click(Entry<CardListItemCog>(pet.cardListUI.listShowGrid, c => c.card.ID == 2).gameObject);
            InGame.Until(() => pet.uiSuper2.labName.text == "护体真气 Lv 1/3", "the companion's page shows " + pet.uiSuper2.labName.text);
            Click(pet.uiSuper2.btnLVUp);
            InGame.Until(() => pet.uiSuper2.labName.text == "护体真气 Lv 2/3", "the skill stays " + pet.uiSuper2.labName.text);
        }
    }
}
