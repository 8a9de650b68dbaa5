using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CardTests
{
    readonly ITestOutputHelper output;
    public CardTests(ITestOutputHelper o) { output = o; }
    static void Log(string s) { System.IO.File.AppendAllText("/tmp/g2/log.txt", s + "\n"); }

    [Fact]
    public void ExploreInfo()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            UIFetterItem item = game.Scene.uiTips.cardInfoUI.fetterInfo.fetterItem;
            item.cardIcons = InGame.Slots<UICardICO>(4).ToArray();
            item.cardIconsName = InGame.Slots<UILabel>(4).ToArray();
            Debug.Log("=== ACTION");
            game.Scene.uiTips.SetCardInfoShow(true, Global.GetInstance().rolecards.FindCard(3));
            for (int i = 0; i < 100; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            CardInfoUI ui = game.Scene.uiTips.cardInfoUI;
            Log("active " + ui.activeSelf + " hp " + ui.cardHp.text + " apt " + ui.cardAptitude.text + " from " + ui.cardFrom.text + " info " + ui.cardInfo.text);
            foreach (Transform t in ui.fetterInfo.parent.transform) { UIFetterItem f = t.GetComponent<UIFetterItem>(); if (f != null) Log("fetter " + f.fetterName.text + " | " + f.fetterInfo.text + " | " + f.gameObject.activeSelf); }
        }
    }

    [Fact]
    public void ExploreAtlas()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            game.Scene.cardAtlasUI.cardListShow = InGame.Slots<CardAtlasItemCog>(30);
            Debug.Log("=== ACTION");
            game.Scene.SetCardAtlasUIShow(true);
            for (int i = 0; i < 100; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            CardAtlasUI ui = game.Scene.cardAtlasUI;
            Log("active " + ui.activeSelf + " num " + ui.hasActiveNum.text);
        }
    }

    [Fact]
    public void ExploreLvUp()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            EditCardUI edit = game.Scene.cardLvUpMainUI.editCardUI;
            edit.TabList = new List<UIBaseTab> { edit.lvupUI, edit.evolutionUI, InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.chipUI)), InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.cardBreakUI)) };
            CardLvUpUI ui = edit.lvupUI;
            InGame.Deepen(ui);
            ui.effectControl.CardEffects = Effect();
            Debug.Log("=== ACTION");
            game.Scene.SetCardLvUpShow(true, Global.GetInstance().rolecards.FindCard(5));
            for (int i = 0; i < 50; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            Log("open " + game.Scene.cardLvUpMainUI.activeSelf + " enabled " + ui.Enabled + " lv " + ui.cardLv.text + " money " + ui.needMoney.text);
            UIEventListener.Get(ui.easySelectBtn).OnClick();
            Log("picked " + ui.cardlist.Count + " money " + ui.needMoney.text + " hpadd " + ui.cardHpAdd.text);
            UIEventListener.Get(ui.enterBtn).OnClick();
            for (int i = 0; i < 100; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            RoleCard c = Global.GetInstance().rolecards.FindCard(5);
            Log("after lv " + c.Level + " label " + ui.cardLv.text + " cards " + Global.GetInstance().rolecards.dataList.Count + " silver " + Global.GetInstance().user.money + " list " + (ui.cardlist == null));
        }
    }

    static EffectControl[] Effect() { return new[] { new GameObject("eft").AddComponent<EffectControl>() }; }

    [Fact]
    public void ExploreEvo()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            EditCardUI edit = game.Scene.cardLvUpMainUI.editCardUI;
            edit.TabList = new List<UIBaseTab> { edit.lvupUI, edit.evolutionUI, InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.chipUI)), InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.cardBreakUI)) };
            CardEvolutionUI ui = edit.evolutionUI;
            InGame.Deepen(ui);
            SelectCardUI pick = game.Scene.cardLvUpMainUI.selectCardUI;
            pick.editui = edit; pick.lvupui = edit.lvupUI; pick.evolutionui = ui; ui.selectUI = pick;
            InGame.Deepen(pick);
            ui.effectControl.CardEffects = Effect();
            ui.itemList = InGame.Slots<CardEItemIcon>(2);
            Debug.Log("=== ACTION");
            game.Scene.SetCardLvUpShow(true, 1);
            for (int i = 0; i < 50; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            Log("open " + game.Scene.cardLvUpMainUI.activeSelf + " enabled " + ui.Enabled + " lv " + ui.cardLv.text + " money " + ui.decMoney.text);
            Debug.Log("=== AVATAR");
            UIEventListener.Get(ui.avatarBtn).OnClick();
            for (int i = 0; i < 20; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            CardListItemCog first = System.Array.Find(pick.listShowGrid.GetComponentsInChildren<CardListItemCog>(), c => c.card.ID == 4);
            foreach (RoleCard rc in Global.GetInstance().rolecards.dataList) Log("card " + rc.ID + " " + rc.StaticID + " cross " + rc.CardData.CrossStaticID + " " + rc.canEvolution);
            Log("picker type " + ui.selectUI.selectType + " showItem " + (ui.selectUI.showItem != null) + " grid " + (ui.selectUI.listShowGrid != null));
            Log("picker " + ui.selectUI.activeSelf + " first " + (first == null ? "null" : first.card.ID + " " + first.labCanEvolution.text + first.labCanEvolution.gameObject.activeSelf));
            first.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < 20; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            Log("sel " + (ui.selectCard == null ? "null" : ui.selectCard.ID.ToString()) + " lv " + ui.cardLv.text + " money " + ui.decMoney.text + " hpadd " + ui.cardHpAdd.text + " item0 " + ui.itemList[0].gameObject.activeSelf);
            UIEventListener.Get(ui.enterClick).OnClick();
            for (int i = 0; i < 20; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            UIEventListener.Get(ui.tips1.btnEnter).OnClick();
            for (int i = 0; i < 100; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            RoleCard c = Global.GetInstance().rolecards.FindCard(4);
            Log("after sid " + c.StaticID + " hp " + ui.cardHp.text + " silver " + Global.GetInstance().user.money + " mat " + MaterialManager.GetMByType(3001, RewardType.Material));
        }
    }

    [Fact]
    public void ExploreBreak()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            EditCardUI edit = game.Scene.cardLvUpMainUI.editCardUI;
            edit.TabList = new List<UIBaseTab> { edit.lvupUI, edit.evolutionUI, InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.chipUI)), InGame.Build<UIBaseTab>(t => t.TryOpenList.Add(edit.cardBreakUI)) };
            edit.needTryOpen = true;
            UICardBreak ui = edit.cardBreakUI;
            InGame.Deepen(ui);
            Debug.Log("=== ACTION");
            game.Scene.SetCardLvUpShow(true, 3);
            for (int i = 0; i < 50; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            UICardBItem[] items = ui.listShowGrid.GetComponentsInChildren<UICardBItem>();
            Log("open " + ui.activeSelf + " items " + items.Length + " univ " + ui.labUnivChip.text);
            foreach (UICardBItem it in items) Log(" item " + it._card.ID + " " + it.labInfo.text + " " + it.labBreak.text);
            UIEventListener.Get(items[0].btnBreak).OnClick();
            UIEventListener.Get(ui.uiMessage.btnEnter).OnClick();
            for (int i = 0; i < 50; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            items = ui.listShowGrid.GetComponentsInChildren<UICardBItem>();
            Log("after items " + items.Length + " univ " + ui.labUnivChip.text + " cards " + Global.GetInstance().rolecards.dataList.Count + " alert " + UIAlter.nowAlter);
            UIEventListener.Get(ui.uiTogS.gameObject).OnClick();
            items = ui.listShowGrid.GetComponentsInChildren<UICardBItem>();
            foreach (UICardBItem it in items) Log(" sitem " + it._card.ID + " " + it.labInfo.text + " " + it.labBreak.text);
            UIEventListener.Get(items[0].btnBreak).OnClick();
            UIEventListener.Get(ui.uiMessage.btnEnter).OnClick();
            for (int i = 0; i < 50; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); }
            Log("after split cards " + Global.GetInstance().rolecards.dataList.Count + " mat " + MaterialManager.GetMByType(3001, RewardType.Material).Count);
        }
    }

    static void Frames(int n) { for (int i = 0; i < n; i++) { Engine.Frame(); System.Threading.Thread.Sleep(3); } }

    [Fact]
    public void ExploreReset()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            ResetAptitudeMainUI main = game.Scene.resetAptitudeMainUI;
            InGame.Tabs(main, main.resetAptitudeUI, main.cardWakeUI);
            ResetAptitudeUI ui = main.resetAptitudeUI;
            InGame.Deepen(ui);
            ui.effectControl = new GameObject("eft").AddComponent<EffectControl>();
            Debug.Log("=== ACTION");
            game.Scene.SetResetAptitudeUIShow(true);
            Frames(50);
            Log("open " + main.activeSelf + " tab " + ui.Enabled + " count " + ui.countNum.text + " need " + ui.needNum.text + " have " + ui.haveNum.text + " lab " + ui.labReset.text);
            UIEventListener.Get(ui.selectBtn).OnClick();
            Frames(10);
            CardRASelectItemCog[] items = ui.selectUI.listShowGrid.GetComponentsInChildren<CardRASelectItemCog>();
            Log("picker " + ui.selectUI.activeSelf + " items " + items.Length);
            CardRASelectItemCog two = System.Array.Find(items, c => c.card.ID == 2);
            two.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Frames(10);
            Log("sel now " + ui.nowAptitude.text + " new " + ui.newAptitude.text);
            UIEventListener.Get(ui.resetClick).OnClick();
            Frames(50);
            Log("reset now " + ui.nowAptitude.text + " new " + ui.newAptitude.text + " count " + ui.countNum.text + " have " + ui.haveNum.text + " change " + ui.Ischange);
            UIEventListener.Get(ui.enterClick).OnClick();
            Frames(50);
            Log("save now " + ui.nowAptitude.text + " new " + ui.newAptitude.text + " card " + Global.GetInstance().rolecards.FindCard(2).Aptitude + " alert " + UIAlter.nowAlter.LabMessage.text);
        }
    }

    [Fact]
    public void ExploreWake()
    {
        using (InGame game = new InGame())
        {
            game.Alert();
            Frames(2);
            ResetAptitudeMainUI main = game.Scene.resetAptitudeMainUI;
            InGame.Tabs(main, main.resetAptitudeUI, main.cardWakeUI);
            CardWakeUI ui = main.cardWakeUI;
            InGame.Deepen(ui);
            InGame.Deepen(ui.selectUI);
            ui.effectControl.CardEffects = Effect();
            ui.cardICOs = InGame.Slots<CardEItemIcon>(2).ToArray();
            Debug.Log("=== ACTION");
            game.Scene.SetResetAptitudeUIShow(true);
            Frames(50);
            UIEventListener.Get(ui.DoActiveBtn).OnClick();
            Frames(20);
            Log("open " + main.activeSelf + " tab " + ui.Enabled + " sliv " + ui.labUseSliv.text);
            UIEventListener.Get(ui.btnSltCard).OnClick();
            Frames(10);
            CardListItemCog[] items = ui.selectUI.listShowGrid.GetComponentsInChildren<CardListItemCog>();
            Log("picker " + ui.selectUI.activeSelf + " items " + items.Length);
            foreach (CardListItemCog it in items) Log(" it " + it.card.ID);
            CardListItemCog one = System.Array.Find(items, c => c.card.ID == 1);
            one.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Frames(20);
            Log("main old " + ui.labValueOld.text + " new " + ui.labValue.text + " sliv " + ui.labUseSliv.text);
            UIEventListener.Get(ui.btnSltCard).OnClick();
            Frames(10);
            items = ui.selectUI.listShowGrid.GetComponentsInChildren<CardListItemCog>();
            System.Array.Find(items, c => c.card.ID == 2).gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            Frames(20);
            Log("two old " + ui.labValueOld.text + " new " + ui.labValue.text + " sliv " + ui.labUseSliv.text + " mask " + ui.cardMask.activeSelf);
            UIEventListener.Get(ui.btnWake).OnClick();
            UIEventListener.Get(ui.uiMessage.btnEnter).OnClick();
            Frames(100);
            RoleCard c = Global.GetInstance().rolecards.FindCard(2);
            Log("after wake " + c.WakeLV + " old " + ui.labValueOld.text + " new " + ui.labValue.text + " sliv " + ui.labUseSliv.text + " silver " + Global.GetInstance().user.money + " mat " + MaterialManager.GetMByType(3003, RewardType.Material).Count);
        }
    }
}
