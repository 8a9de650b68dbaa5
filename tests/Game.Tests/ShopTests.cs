using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Pray, the shops, recharge and the VIP text, the bag's sale and chests, and share, opened as the town's
/// buttons open them, against the server stand-in's shipped answers.</summary>
public class ShopTests
{
    /// <summary>
    /// Sends a touch as a message to every component on the object that has an OnClick method.
    /// </summary>
    static void Click(Component c)
    {
        // DontRequireReceiver means an object with no OnClick passes without an error, so a click
        // on the wrong object only shows up as a failing Until later.
        c.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>The gold shop window with its tab list (pray, shop) as the scene holds it.</summary>
    static GoldShopMainUI OpenGoldShop(InGame game, GoldShopDlgShowState state, params UIBaseTab[] more)
    {
        // The window is the scene's own one. Pray and the shop dialog go first in its tab list, at
        // indices 0 and 1, and any extra tabs follow them.
        GoldShopMainUI shop = game.Scene.goleShopUI;
        shop.TabList.AddRange(new UIBaseTab[] { shop.prayDlg, shop.goldShopDlg }.Concat(more));
        // Only the extra tabs are pointed at the window here.
        foreach (UIBaseTab tab in more)
        {
            tab.TabControl = shop;
        }
        // The state picks the page the window opens on: GoldShop, Pray or AddGold in these tests.
        game.Scene.SetGoldShopUIShow(true, state);
        return shop;
    }

    [Fact]
    public void Buying_silver_in_the_gold_shop_shows_the_crit_amount_and_the_count_left()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            GoldShopMainUI shop = OpenGoldShop(game, GoldShopDlgShowState.GoldShop);
            // The reward slot is built before the purchase, so the pop-up that reports the gain
            // has a slot to write its text into; slot.textIcon is read at the end.
            RewardItemCog slot = InGame.RewardSlot(game.Scene);
            // Checking activeSelf alone would pass before the list answer arrives, so the wait
            // also counts the three shipped items.
            InGame.Until(() => shop.activeSelf && shop.goldShopDlg.GetComponentsInChildren<GoldItemCog>().Length == 3, "no shop items");
            Assert.Equal("100", shop.goldShopDlg.GetComponentsInChildren<SServerItemCog>()[0].price.text);

            // The item is picked by its shown name rather than its position, and the buy dialog it
            // raises is then confirmed.
            Click(shop.goldShopDlg.GetComponentsInChildren<GoldItemCog>().First(c => c.itemname.text == "银两"));
            UIEventListener.Get(shop.goldShopDlg.buyMessage.btnEnter).OnClick();
            // The buy limit dropping to 4 is the sign that the buy answer has been applied, and
            // the checks below rely on that.
            InGame.Until(() => shop.goldShopDlg.GetComponentsInChildren<GoldItemCog>().Any(c => c.buyLimit.text == "4"), "count unchanged");

            Assert.Equal("[FFFF00]你获得了[-] 20000 [FFFF00]银两[-]", slot.textIcon.text);
            // A new player here starts with 20000 silver (the bag test's 26800 is 20000 + 6800),
            // so 40000 is that start plus the 20000 gained.
            Assert.Equal(40000, Global.GetInstance().user.money);
            Assert.Equal(130, Global.GetInstance().user.GetAllGold());
        }
    }

    [Fact]
    public void The_ad_pray_wheel_gives_its_prize_and_a_gold_pray_gives_the_card_it_draws()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            PrayUI pray = game.Scene.goleShopUI.prayDlg;
            // The pray page writes its costs into itemList, so two rows are built pointing back at
            // it. Row 0 shows 2000 and row 1 shows 100.
            pray.itemList.AddRange(new[] { InGame.Build<PrayItemCog>(c => c.mainUI = pray), InGame.Build<PrayItemCog>(c => c.mainUI = pray) });
            // The ad pray page gets its five card icons, eight top lights and light tween before
            // it wakes, and is passed to the gold shop as a third tab.
            AdPrayUI ad = InGame.Build<AdPrayUI>(a =>
            {
                a.cards = Enumerable.Range(0, 5).Select(i => InGame.Build<UICardICO>(c => { })).ToArray();
                a.topLight = Enumerable.Range(0, 8).Select(i => InGame.Build<UISprite>(c => { })).ToArray();
                a.lightEf = InGame.Build<TweenAlpha>(t => { });
            });
            GoldShopMainUI shop = OpenGoldShop(game, GoldShopDlgShowState.Pray, ad);
            InGame.Until(() => shop.activeSelf && pray.itemList[1].needText.text == "100", "no pray costs");
            Assert.Equal("2000", pray.itemList[0].needText.text);

            // Opening the ad page loads its cost, and the label reading 20 marks that load.
            UIEventListener.Get(ad.DoActiveBtn).OnClick();
            InGame.Until(() => ad.labUseGold.text == "20", "no ad pray");
            UIEventListener.Get(ad.btnPray).OnClick();
            // The prize shows once the effect's mask gets a click handler. The wheel's angle is
            // then checked to one decimal place.
            InGame.Until(() => UIEventListener.Get(ad.adParyEffect.mask).onClick != null, "the wheel shows no prize");
            Assert.Equal(72f, ad.goRound.transform.localRotation.eulerAngles.z, 1);
            // The checks right after this click do not wait, so the click itself applies the new
            // gold and the card chips. The label's 130 is the starting 150 gold minus the 20 the
            // ad pray cost.
            UIEventListener.Get(ad.adParyEffect.mask).OnClick();
            Assert.Equal("130", ad.labGold.text);
            Assert.Equal(5, MaterialManager.GetCardChip(4001).Count);

            // The reward pop-up needs two card icons, and its parts below the placeholder depth
            // filled, before a gold pray can show its draw.
            pray.rewardUI.itemShowList.AddRange(InGame.Slots<UICardICO>(2));
            InGame.Deeper(pray.rewardUI, 3);
            UIEventListener.Get(pray.BuyOnceCardBtn).OnClick();
            UIEventListener.Get(pray.buyMessage.btnEnter).OnClick();
            InGame.Until(() => pray.rewardUI.gameObject.activeSelf, "no reward shown");
            // While the items play the card name stays empty; it is filled only once finishShow
            // appears.
            Assert.Empty(pray.rewardUI.cardName.text ?? "");
            InGame.Until(() => pray.rewardUI.finishShow.activeSelf, "the items never finish");
            Assert.NotEmpty(pray.rewardUI.cardName.text);
            // The drawn card can arrive after the pop-up shows, so it gets a wait of its own.
            InGame.Until(() => Global.GetInstance().rolecards.FindCard(9) != null, "no card drawn");
            Assert.Equal(2003, Global.GetInstance().rolecards.FindCard(9).StaticID);
            Assert.Equal("[FF00FF]进化丹[-][EEEEEE]x1[-]", pray.rewardUI.exItemText.text);
            Assert.Equal(50, Global.GetInstance().user.GetAllGold());
        }
    }

    [Fact]
    public void The_special_shop_sells_for_dan_refreshes_and_takes_chips_for_dan()
    {
        using (InGame game = new InGame())
        {
            UIAlter alert = game.Alert();
            SShopMainUI sshop = game.Scene.sshopMainUI;
            // Two plain tabs pointing at the window; TabList[1] is pressed below to reach the
            // chips exchange.
            sshop.TabList.AddRange(Enumerable.Range(0, 2).Select(i => InGame.Build<UIBaseTab>(t => t.TabControl = sshop)));
            SShopGoodsUI goods = sshop.goodsMainUI;
            RewardItemCog slot = InGame.RewardSlot(game.Scene);
            game.Scene.SetSShopShow(true);
            InGame.Until(() => goods.GetComponentsInChildren<GoodsItemUI>().Length == 3, "no goods");

            Click(goods.GetComponentsInChildren<GoodsItemUI>().First(g => g.itemname.text.Contains("进化丹")));
            UIEventListener.Get(goods.buyMessage.btnEnter).OnClick();
            // The dan label reading 70 marks the purchase as applied; the material count and the
            // slot text follow from the same answer.
            InGame.Until(() => goods.userDan.text == "70", "dan not spent");
            Assert.Equal(7, MaterialManager.GetMaterial(3001).Count);
            Assert.Contains("你获得了[-] 2 ", slot.textIcon.text);

            // The refresh is confirmed through the same buyMessage dialog. The label moving to 80
            // and the list shrinking to two come from the shipped refresh answer.
            UIEventListener.Get(goods.refreshBtn).OnClick();
            UIEventListener.Get(goods.buyMessage.btnEnter).OnClick();
            InGame.Until(() => goods.userDan.text == "80", "not refreshed");
            Assert.Equal(2, goods.GetComponentsInChildren<GoodsItemUI>().Length);

            SShopExchangeUI chips = sshop.chipsExchangeMainUI;
            UIEventListener.Get(sshop.TabList[1].DoActiveBtn).OnClick();
            InGame.Until(() => chips.GetComponentsInChildren<ChipsItemUI>().Length == 1, "no chips");
            UIEventListener.Get(chips.BtnChange).OnClick();
            UIEventListener.Get(chips.uiBCMessage.btnEnter).OnClick();
            // The exchange's success text in the alert marks its answer. After it, card chip 4001
            // is gone, so GetCardChip returns null.
            InGame.Until(() => alert.LabMessage.text == "兑换成功\n获得[ff3600] 10 [-]元丹", "no exchange");
            Assert.Equal(110, Global.GetInstance().user.dan);
            Assert.Null(MaterialManager.GetCardChip(4001));
        }
    }

    [Fact]
    public void Recharge_lists_the_offers_and_the_gold_to_the_next_VIP_and_an_unpaid_order_credits_nothing()
    {
        using (InGame game = new InGame())
        {
            UIAlter alert = game.Alert();
            AddGoldUI pay = game.Scene.goleShopUI.addGoldDlg;
            pay.transform.parent = null;
            OpenGoldShop(game, GoldShopDlgShowState.AddGold);
            InGame.Until(() => pay.activeSelf && pay.listShowGrid.GetComponentsInChildren<AddGoldItemCog>().Length == 5, "no offers");
            // The VIP line and the empty bar come from a player at VIP level 0 who needs 10 more
            // gold for VIP1.
            Assert.Equal("[FFFF00]当前[-] [00FF00]VIP0[-] [FFFF00]再购[-] [EEEEEE]10[-] [FFFF00]元宝升[-] [00FF00]VIP1[-]", pay.LabVipDes.text);
            Assert.Equal(0f, pay.uiUpLv.uiBar.fillAmount);
            // The VIP details view repeats the same text, and its own progress bar is also at
            // zero.
            UIEventListener.Get(pay.btnSltVip).OnClick();
            Assert.Equal(pay.LabVipDes.text, game.Scene.uiVipDes.LabVipDes.text);
            Assert.Equal(0f, game.Scene.uiVipDes.uiProgres.fillAmount);

            AddGoldItemCog offer = pay.listShowGrid.GetComponentsInChildren<AddGoldItemCog>().First(c => c.rmbNum.text == "充值 98 元");
            UIEventListener.Get(offer.buyClick).OnClick();
            UIEventListener.Get(pay.uiBuyMessage.btnEnter).OnClick();
            // The order is never paid, so the alert ends on the LoadFailMessage that game.Alert
            // set, and the gold (150) and VIP level stay unchanged.
            InGame.Until(() => alert.LabMessage.text == "load failed", "no failure shown");
            Assert.Equal(150, Global.GetInstance().user.GetAllGold());
            Assert.Equal(0, Global.GetInstance().user.viplv);

            // Closed after a VIP level-up in a copy, whose reload is refused.
            pay.chgVipLv = true;
            // Answer maps an action "copy!getProcess" to this file name, so deleting
            // copy.getProcess.json leaves the server with no answer for the copy's reload.
            Global.GetInstance()._gamewindowstate = GameWindowState.Copy;
            File.Delete(Path.Combine(game.data, "copy.getProcess.json"));
            // A loading text distinct from "load failed" lets the next two checks tell the pending
            // reload apart from its failure.
            alert.LoadMessage = "loading";
            pay.SetShow(false);
            InGame.Until(() => !pay.activeSelf, "not closed");
            Assert.Equal("loading", alert.LabMessage.text);
            InGame.Until(() => alert.LabMessage.text == "load failed", "the wait never ends");
        }
    }

    [Fact]
    public void The_bag_sells_idle_equipment_for_silver_and_opens_a_chest()
    {
        using (InGame game = new InGame())
        {
            UIAlter alert = game.Alert();
            BagMainUI bag = game.Scene.bagMainUI;
            // Three plain tabs; indices 1 and 2 are pressed below for the equipment and other
            // pages.
            bag.TabList.AddRange(Enumerable.Range(0, 3).Select(i => InGame.Build<UIBaseTab>(t => t.TabControl = bag)));
            RewardItemCog slot = InGame.RewardSlot(game.Scene);
            game.Scene.SetBagUIShow(true);
            InGame.Until(() => bag.activeSelf && bag.uiBagCard.activeSelf, "no bag");
            // Blue cards too; card 5 is fielded in a dungeon.
            Global.GetInstance().rolecards.FindCard(5).Location2 = 1;
            UIBagCardMessage sale = bag.uiBagCard.uiBCMessage;
            UIEventListener.Get(bag.uiBagCard.btnFastSell).OnClick();
            // The toggle's value is set before its click is sent, and it is unticked the same way
            // afterwards; the card sale is never confirmed.
            sale.btnBule.value = true;
            UIEventListener.Get(sale.btnBule.gameObject).OnClick();
            Assert.Contains("神将 [ff3600]2[-] 个", sale.labMessage.text);
            sale.btnBule.value = false;
            UIEventListener.Get(sale.btnBule.gameObject).OnClick();

            UIEventListener.Get(bag.TabList[1].DoActiveBtn).OnClick();
            InGame.Until(() => bag.uiBagEquip.activeSelf, "no equipment tab");
            UIEventListener.Get(bag.uiBagEquip.btnFastSell).OnClick();
            UIEventListener.Get(bag.uiBagEquip.uiMessage.btnEnter).OnClick();
            InGame.Until(() => alert.LabMessage.text.StartsWith("出售成功"), "not sold");
            Assert.Equal("出售成功\n获得 [ff3600]6800[-] 银两", alert.LabMessage.text);
            // Only equipment IDs 101 to 103 remain. They are sorted so that the check does not
            // depend on the list's order.
            Assert.Equal(new[] { 101, 102, 103 }, Global.GetInstance().equipcards.dataList.Select(e => e.ID).OrderBy(i => i));
            // This is the starting 20000 silver plus the 6800 the sale reported.
            Assert.Equal(26800, Global.GetInstance().user.money);

            UIEventListener.Get(bag.TabList[2].DoActiveBtn).OnClick();
            InGame.Until(() => bag.uiBagOther.GetComponentsInChildren<UIBagFragItem>().Any(r => r._card.Type == RewardType.Chest), "no chest");
            UIEventListener.Get(bag.uiBagOther.GetComponentsInChildren<UIBagFragItem>().First(r => r._card.Type == RewardType.Chest).btnUse).OnClick();
            // The chest count dropping to 1 marks the opened chest. The material count and the
            // 2000 in the reward slot come from the chest's answer.
            InGame.Until(() => MaterialManager.GetInstance().Chests[0].Count == 1, "chest not opened");
            Assert.Equal(7, MaterialManager.GetMaterial(3001).Count);
            Assert.Contains("你获得了[-] 2000 ", slot.textIcon.text);
        }
    }

    [Fact]
    public void Sharing_reports_the_share_and_takes_its_gold()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            ShareInfoUI share = game.Scene.shareInfoUI;
            // The window is hidden before its four rows are added, and then shown through
            // SetShareInfoUI, which fills them.
            share.gameObject.SetActive(false);
            share.shareList.AddRange(Enumerable.Range(0, 4).Select(i => InGame.Build<ShareItemCog>(c => c.mainUI = share)));
            RewardItemCog slot = InGame.RewardSlot(game.Scene);
            game.Scene.SetShareInfoUI(true);
            InGame.Until(() => share.activeSelf && share.shareList[1].goldShow.text == "30", "no shares");
            // Only rows 1 and 2 show for the shipped share list, and row 2 is already claimed.
            Assert.Equal(new[] { false, true, true, false }, share.shareList.Select(c => c.gameObject.activeSelf));
            Assert.Equal("已领取", share.shareList[2].goldShow.text);

            // Global.platform outlives the test in this process, so it is set to WP only for the
            // share click and restored in finally.
            SysPlatform platform = Global.platform;
            Global.platform = SysPlatform.WP;
            try
            {
                UIEventListener.Get(share.shareList[1].shareBtn).OnClick();
                InGame.Until(() => share.shareList[1].goldShow.text == "已领取", "no share reward");
            }
            finally
            {
                Global.platform = platform;
            }
            // 180 is the starting 150 gold plus the 30 shown on row 1.
            Assert.Equal(180, Global.GetInstance().user.GetAllGold());
            Assert.Contains("你获得了[-] 30 ", slot.textIcon.text);
        }
    }
}
