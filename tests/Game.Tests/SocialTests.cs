/*
 * Runs whole town scenes through the disposable InGame harness and drives the social panels the
 * way a player would. Each test opens a panel through a scene method or a button and waits on
 * labelled conditions with InGame.Until. It then checks labels, rows and the Global user state.
 * Some tests override a server call's answer with game.Answer before triggering it. Click and Rows
 * are the shared helpers for input and visible list rows.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The social jobs (friends, chat, mail, task map, inn, system) as the scene's buttons open them.</summary>
public class SocialTests
{
    /// <summary>The town once it has opened, with the reset-aptitude panel closed.</summary>
    static InGame Town()
    {
        InGame game = new InGame();
        game.Scene.resetAptitudeMainUI.gameObject.SetActive(false);
        // Waits until the main town window is showing and no window change is in progress, so
        // panels opened next are not replaced.
        InGame.Until(() => game.Scene.windowstate == GameWindowState.GameMain && !game.Scene.ChangeWindow, "town");
        return game;
    }

    static void Click(GameObject go)
    {
        // Two engine steps run before each click. DontRequireReceiver means a target with no
        // OnClick handler is ignored rather than reported as an error.
        Engine.Run(2);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static T[] Rows<T>(Component list) where T : Component
    {
        // Only rows whose own GameObject is active are returned, so hidden or pooled rows are not
        // counted.
        return list.GetComponentsInChildren<T>().Where(r => r.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void Friends_list_by_intimacy_requests_accepted_and_a_found_player_asked()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            FriendMainUI dlg = game.Scene.frienddlg;
            // Registers the list page and the add page as the dialog's tabs, so TabList[1] below
            // is the add page.
            InGame.PageTabs(dlg, dlg.friendlistdlg, dlg.addfrienddlg);
            game.Scene.SetFriendDlgShow(true);
            InGame.Until(() => dlg.friendlistdlg.cardNum.text == "好友:2", "friend list");
            Assert.Contains("云天河", Rows<UserItemFriendCog>(dlg.friendlistdlg.listShowGrid)[0].friendname.text);

            Click(dlg.TabList[1].gameObject);
            FriendAddUI add = dlg.addfrienddlg;
            // The add page must show 2 requests and be unlocked before the first request is
            // accepted.
            InGame.Until(() => add.friendNum.text == "2" && !add.locked, "requests");
            Click(Rows<UserItemAddFriend>(add.listShowGrid)[0].enterClick);
            InGame.Until(() => add.friendNum.text == "1", "request accepted");
            // Accepting a request marks the friend data for a forced reload.
            Assert.True(Global.GetInstance().userfriend.forceRefresh);

            // Searching by name finds 2 players; asking the first leaves a single row.
            add.txtSltUser.value = "玄";
            Click(add.btnEnter);
            InGame.Until(() => Rows<UserItemAddFriend>(add.listShowGrid).Length == 2 && !add.locked, "players found");
            Click(Rows<UserItemAddFriend>(add.listShowGrid)[0].enterClick);
            InGame.Until(() => alert.LabMessage.text == "申请添加成功", "request sent");
            Assert.Contains("玄震", Rows<UserItemAddFriend>(add.listShowGrid).Single().friendname.text);
        }
    }

    [Fact]
    public void Friend_info_shows_the_players_base_info_and_deleting_drops_the_friend()
    {
        using (InGame game = Town())
        {
            FriendMainUI dlg = game.Scene.frienddlg;
            InGame.PageTabs(dlg, dlg.friendlistdlg, dlg.addfrienddlg);
            game.Scene.SetFriendDlgShow(true);
            InGame.Until(() => dlg.friendlistdlg.cardNum.text == "好友:2", "friend list");
            // Clicking the first friend row opens the friend info panel, filled from that friend's
            // answer.
            Click(Rows<UserItemFriendCog>(dlg.friendlistdlg.listShowGrid)[0].gameObject);
            FriendInfoUI info = game.Scene.friendinfodlg;
            InGame.Until(() => info.teampower.text == "5200", "friend info");
            Assert.Equal("天河剑在手", info.signature.text);
            Assert.Equal("120", info.intimacy.text);

            // Deleting needs the confirmation message's enter button; afterwards the list count
            // drops to 1 and friend 2 is gone from userfriend.
            info.OnDelFriend();
            Click(info.uiMessage.btnEnter);
            InGame.Until(() => dlg.friendlistdlg.cardNum.text == "好友:1", "friend deleted");
            Assert.Null(Global.GetInstance().userfriend.GetFriend(2));
        }
    }

    /// <summary>
    /// Fills the array fields the inn reads by index with new slots: 1 background, 6 type buttons,
    /// 3 job icons, 3 rob icons and 2 assist markers. It waits until the inn is open and not at
    /// work, then clicks type button 2, which brings up its confirmation message.
    /// </summary>
    static UIInnColumns OpenInn(InGame game)
    {
        InnMainUI inn = game.Scene.innMainUI;
        UIInnColumns cols = inn.uiInnColumns;
        inn.uiBG = InGame.Slots<UIBackground>(1).ToArray();
        cols.btnInnType = InGame.Slots<UISprite>(6).Select(s => s.gameObject).ToArray();
        cols.uiJobICO = InGame.Slots<UICardICO>(3).ToArray();
        cols.uiRobICO = InGame.Slots<UICardICO>(3).ToArray();
        cols.uiAddFre = InGame.Slots<UISprite>(2).ToArray();
        inn.btnFR.AddComponent<BoxCollider>();
        inn.btnBackFR.AddComponent<BoxCollider>();
        game.Scene.OpenUIEx(NeedOpenDlg.InnUI);
        InGame.Until(() => inn.activeSelf && !cols.goBeJob.activeSelf, "inn");
        Click(cols.btnInnType[2]);
        return cols;
    }

    [Fact]
    public void Inn_work_takes_its_hours_and_energy_and_a_rob_search_finds_a_target()
    {
        using (InGame game = Town())
        {
            UIInnColumns cols = OpenInn(game);
            // The confirmation states a duration of 03:00:00 for this work type.
            Assert.Contains("时间 [ff3600]03:00:00[-]", cols.uiMessage.labMessage.text);
            Click(cols.uiMessage.btnEnter);
            InGame.Until(() => cols.goBeJob.activeSelf, "at work");
            // Starting work leaves innEnergy at 4, shows the second assist marker and hides the
            // first.
            Assert.Equal(4, Global.GetInstance().user.innEnergy);
            Assert.True(cols.uiAddFre[1].gameObject.activeSelf);
            Assert.False(cols.uiAddFre[0].gameObject.activeSelf);

            // Rob is clicked and confirmed; finding a target leaves money at 19500.
            Click(cols.btnRob);
            Click(cols.uiMessage.btnEnter);
            InGame.Until(() => cols.goRob.activeSelf, "rob target");
            Assert.Contains("蓝色银两", cols.labRobTips.text);
            Assert.Equal(19500, Global.GetInstance().user.money);
        }
    }

    [Fact]
    public void Fans_assist_invite_raises_the_count_and_a_refused_one_leaves_it()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            UIInnColumns cols = OpenInn(game);
            Click(cols.uiMessage.btnEnter);
            InGame.Until(() => cols.goBeJob.activeSelf, "at work");
            // A non-zero guild id is set before the assist marker is clicked, which opens the fans
            // assist panel.
            Global.GetInstance().user.guildID = 7;
            Click(cols.uiAddFre[1].gameObject);
            FansAssistMgrUI fans = game.Scene.innMainUI.fansHelpUI;
            // "1/5" counts the fan who has already assisted, shown by row 0's hadAssist.
            InGame.Until(() => fans.label_AssistCount.text == "1/5", "fans");
            FansAssistItemUI[] rows = Rows<FansAssistItemUI>(fans.listShowGrid);
            Assert.Contains("韩菱纱", rows[0].cardName.text);
            Assert.True(rows[0].hadAssist.activeSelf);
            Assert.Contains("云天河", rows[1].cardName.text);

            Click(rows[1].assistBtn);
            InGame.Until(() => fans.label_AssistCount.text == "2/5", "invited");
            Assert.True(rows[1].hadAssist.activeSelf);

            // The list reference is kept, because a reload replaces fAItemList with a new list and
            // the wait below compares references.
            List<GuildMember> before = InnDataManage.GetInstance().fAItemList;
            // The invite answer is overridden with "2", so the next invite is refused: the alert
            // shows the server's message and the count stays at 2/5.
            game.Answer("assist!inviteFans", "2");
            Click(rows[2].assistBtn);
            InGame.Until(() => InnDataManage.GetInstance().fAItemList != before, "refused and reloaded");
            Assert.Equal("邀请达到上限", alert.LabMessage.text);
            Assert.Equal("2/5", fans.label_AssistCount.text);
        }
    }

    [Fact]
    public void Chat_sent_to_the_world_shows_the_answers_messages()
    {
        using (InGame game = Town())
        {
            ChatMainUI chat = game.Scene.chatMainUI;
            UIChatList list = chat.uiChatList;
            // All three chat tabs are backed by the same list page.
            InGame.PageTabs(chat, list, list, list);
            Click(game.Scene.btnChat);
            InGame.Until(() => chat.activeSelf && list.activeSelf, "chat");

            list.txtMessage.value = "我来！";
            Click(list.btnEnter.gameObject);
            // The input is cleared once the message is sent. The sender's own line appears with
            // its colour tags, next to the lines that came in the answer.
            InGame.Until(() => list.txtMessage.value == "", "sent");
            Assert.Contains(Rows<UIChatItem>(list.grid_card.transform), r => r.labMessage.text == "[54caff]【Tester】[-]：[fff799]我来！[-]");
            Assert.Contains(Rows<UIChatItem>(list.grid_card.transform), r => r.chat.Name == "云天河");
        }
    }

    [Fact]
    public void Mail_list_a_thread_its_gift_taken_and_a_reply_sent()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            UIEmailList list = game.Scene.emailMainUI.uiList;
            // The list is given the view it opens, the chat object gets a collider, and the
            // attachment icons get 2 placeholders before the panel opens.
            UIEmailView view = list.uiEmailView = game.Scene.emailMainUI.uiView;
            view.chatObj.gameObject.AddComponent<BoxCollider>();
            Engine.FillPlaceholders(view.uiAttach.cardIcon, 2);
            game.Scene.SetEmailUIShow(true);
            // Two mails arrive: a system mail with a title, then one from a player.
            InGame.Until(() => Rows<UIEmailItem>(list.listShowGrid).Length == 2, "mails");
            UIEmailItem[] rows = Rows<UIEmailItem>(list.listShowGrid);
            Assert.Equal("系统邮件请放心查收", rows[0].nameTitle.text);
            Assert.Equal("云天河", rows[1].userName.text);

            Click(rows[1].gameObject);
            InGame.Until(() => view.activeSelf && view.userName.text == "云天河", "mail");
            // The opened thread shows 2 chat rows.
            Assert.Equal(2, Rows<EmailChatUI>(view.chatPanle).Length);
            Click(view.btnGet);
            InGame.Until(() => alert.LabMessage.text == "领取附件成功", "gift taken");
            // Taking the gift adds flowers, leaving flowernum at 5, and switches the button to its
            // taken state.
            Assert.Equal(5, Global.GetInstance().user.flowernum);
            Assert.True(view.btnGeted.activeSelf);

            // btnReport opens the send panel, which is used here to reply.
            Click(view.btnReport);
            view.uiSendEmail.txtEmail.value = "明天见";
            Click(view.uiSendEmail.btnSend);
            InGame.Until(() => alert.LabMessage.text == "发送邮件成功", "reply sent");
        }
    }

    [Fact]
    public void Task_map_accepting_and_handing_in_move_the_tasks_and_their_markers()
    {
        using (InGame game = Town())
        {
            // Fixed copy progress is answered, so the task map opens on the same chapter, copy and
            // level every time.
            game.Answer("copy!getProcess", "{\"process\":{\"currAreaId\":1,\"currPowerId\":11,\"currPowerPointId\":1102,"
                + "\"clearCount\":2,\"maxClearCount\":5,\"resetGold\":20,\"resetCount\":1}}");
            TaskMapUI map = game.Scene.taskMapUI;
            map.npcClick.talkUI = game.Scene.talkUI;
            map.gameObject.SetActive(false);
            Engine.FillPlaceholders(map.npcClick.npcShow, 1);
            // The NPC show animation is turned off.
            map.npcClick.npcShow.isAnimaShow = false;
            game.Scene.SetWorldMapUIShow(true);
            // Map button 101 exists only once the world map has built its buttons.
            InGame.Until(() => game.Scene.worldMapUI.GetMapBtn(101) != null, "world map");
            Click(game.Scene.worldMapUI.GetMapBtn(101).gameObject);
            InGame.Until(() => map.activeSelf && map.GetNpc(1002) != null, "task map");
            // The two NPCs start with different marker sprites. After accepting 1001's task, its
            // marker is hidden; after handing in 1002's task, 1002 takes the sprite 1001 had.
            Assert.Equal("任务_！", map.GetNpc(1001).stateImg.spriteName);
            Assert.Equal("任务_？", map.GetNpc(1002).stateImg.spriteName);

            UserTask tasks = Global.GetInstance().usertask;
            Click(map.GetNpc(1001).gameObject);
            InGame.Until(() => tasks.NowTask.Any(t => t.ID == 3), "task accepted");
            InGame.Until(() => !map.GetNpc(1001).stateImg.gameObject.activeSelf, "marker moved");

            Click(map.GetNpc(1002).gameObject);
            InGame.Until(() => tasks.dataList.All(t => t.ID != 2), "task handed in");
            // Handing in task 2 removes it from the task list and leaves money at 20300.
            Assert.Equal(20300, Global.GetInstance().user.money);
            InGame.Until(() => map.GetNpc(1002).stateImg.spriteName == "任务_！", "marker of the accepted task");
        }
    }

    [Fact]
    public void System_feedback_gift_code_account_binding_and_notes()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            SystemUI sys = game.Scene.systemUI;
            game.Scene.SetSystemUIShow(true);
            InGame.Until(() => sys.activeSelf, "system");
            // Feedback, gift code, account binding and notes run one after another in the same
            // system panel; each step waits for its own alert or panel before the next.
            sys.OnClickSystemBtn(SystemItemType.CustomerCenter);
            InGame.Until(() => sys.feedBackUI.activeSelf, "feedback");
            sys.feedBackUI.feedBackInput.value = "登录太慢";
            Click(sys.feedBackUI.feedBackBtn);
            InGame.Until(() => alert.LabMessage.text == "发送成功,谢谢您对我们的支持", "feedback sent");

            sys.OnClickSystemBtn(SystemItemType.GetGift);
            sys.codeRewardTips.codeText.value = "GIFT2026";
            Click(sys.codeRewardTips.btnEnter);
            // The gift code sets gold to 100 and leaves 3 of material 3002.
            InGame.Until(() => Global.GetInstance().user.gold == 100, "gift");
            Assert.Equal(3, MaterialManager.GetInstance().CardMaterials.Single(m => m.StaticID == 3002).Count);

            sys.OnClickSystemBtn(SystemItemType.AccBinding);
            BindingAccUI bind = game.Scene.bindingAccUI;
            InGame.Until(() => bind.activeSelf, "binding");
            bind.accName.value = "tester@example.com";
            // Both password fields get the same value, and binding sets hasBindAcc.
            bind.password.value = bind.password2.value = "abc123";
            Click(bind.enterClick);
            InGame.Until(() => alert.LabMessage.text == "绑定成功", "bound");
            Assert.True(Global.GetInstance().useracc.hasBindAcc);

            sys.OnClickSystemBtn(SystemItemType.NewNotice);
            InGame.Until(() => game.Scene.serverNoteInfoUI.activeSelf, "notes");
            // The notes panel shows exactly one note row.
            Assert.Equal("公告", Rows<ServerNoteItemShowCog>(game.Scene.serverNoteInfoUI.NoteShowObj.transform).Single().title.text);
        }
    }

    [Fact]
    public void Rename_from_the_shops_special_service_pays_and_takes_the_new_name()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            // An empty gold shop list is answered, and change info gives the rename price cnGold
            // 100, which item 0 shows as its price.
            game.Answer("goldShop!getList", "[]");
            game.Answer("player!getChangeInfo", "{\"cnGold\":100,\"cnLv\":0,\"ccGold\":200,\"ccLv\":3}");
            SpecialSerManager.GetInstance().oldLV = 0;
            GoldShopMainUI shop = game.Scene.goleShopUI;
            // The pray page and the gold shop page are added as the shop's tabs, in that order.
            shop.TabList.AddRange(new UIBaseTab[] { shop.prayDlg, shop.goldShopDlg });
            shop.needTryOpen = true;
            // The rename panel gets 2 placeholders before the shop opens.
            Engine.FillPlaceholders(shop.goldShopDlg.sshowItem.uiChangeName, 2);
            game.Scene.SetGoldShopUIShow(true, GoldShopDlgShowState.GoldShop);
            InGame.Until(() => Rows<SServerItemCog>(shop.goldShopDlg.listShowGrid).Length == 2, "special services");

            SServerItemCog item = Rows<SServerItemCog>(shop.goldShopDlg.listShowGrid)[0];
            Assert.Equal("100", item.price.text);
            Click(item.gameObject);
            InGame.Until(() => item.uiChangeName.activeSelf, "rename");
            item.uiChangeName.username.text = "侠客";
            Click(item.uiChangeName.btnEnter);
            // The new name is entered, then both the rename panel and its confirmation message are
            // confirmed. Success sets the user's name and leaves vgold at 0.
            Click(item.uiChangeName.uiMessage.btnEnter);
            InGame.Until(() => alert.LabMessage.text == "更改昵称成功", "renamed");
            Assert.Equal("侠客", Global.GetInstance().user.name);
            Assert.Equal(0, Global.GetInstance().user.vgold);
        }
    }
}
