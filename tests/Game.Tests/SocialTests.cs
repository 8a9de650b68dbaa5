using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The social jobs (friends, chat, mail, task map, inn, system) as the scene's buttons open them.</summary>
public class SocialTests
{
    static InGame Town()
    {
        InGame game = new InGame();
        game.Scene.resetAptitudeMainUI.name = "Anchor_ResetAptitude";
        InGame.Until(() => game.Scene.windowstate == GameWindowState.GameMain && !game.Scene.ChangeWindow, "town");
        return game;
    }

    static void Click(GameObject go)
    {
        Engine.Run(2);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    static T[] Rows<T>(Component list) where T : Component
    {
        return list.GetComponentsInChildren<T>().Where(r => r.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void Friends_list_by_intimacy_requests_accepted_and_a_found_player_asked()
    {
        using (InGame game = Town())
        {
            UIAlter alert = game.Alert();
            FriendMainUI dlg = game.Scene.frienddlg;
            InGame.Tabs(dlg, dlg.friendlistdlg, dlg.addfrienddlg);
            game.Scene.SetFriendDlgShow(true);
            InGame.Until(() => dlg.friendlistdlg.cardNum.text == "好友:2", "friend list");
            Assert.Contains("云天河", Rows<UserItemFriendCog>(dlg.friendlistdlg.listShowGrid)[0].friendname.text);

            Click(dlg.TabList[1].gameObject);
            FriendAddUI add = dlg.addfrienddlg;
            InGame.Until(() => add.friendNum.text == "2" && !add.locked, "requests");
            Click(Rows<UserItemAddFriend>(add.listShowGrid)[0].enterClick);
            InGame.Until(() => add.friendNum.text == "1", "request accepted");
            Assert.True(Global.GetInstance().userfriend.forceRefresh);

            add.txtSltUser.value = "玄";
            Click(add.btnEnter);
            InGame.Until(() => Rows<UserItemAddFriend>(add.listShowGrid).Length == 2 && !add.locked, "players found");
            Click(Rows<UserItemAddFriend>(add.listShowGrid)[0].enterClick);
            InGame.Until(() => alert.LabMessage.text == "申请添加成功", "request sent");
            Assert.Contains("玄震", Rows<UserItemAddFriend>(add.listShowGrid).Single().friendname.text);
        }
    }
}
