/*
 * Runs the system menu. OnTryOpen shows either the account-binding button or the SDK user button,
 * depending on whether the platform has its own user system. OnClickSystemBtn routes each menu
 * entry to its screen, dialog or phone call. The gift entry opens the code dialog and, on confirm,
 * redeems the typed code with the server.
 */
using UnityEngine;

public class SystemUI : UIList
{
    public CodeRewardTips codeRewardTips;
    public FeedBackUI feedBackUI;
    public ShareInfoUI shareInfoUI;
    public GameObject btnBingUser;
    public GameObject btnSDKUser;
    public UIGrid uiGird;

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        PlatformItem platform = Global.GetPlatform();
        // Exactly one of the two buttons is active, and the grid is repositioned because its
        // visible children changed.
        if (platform.HasUser)
        {
            btnBingUser.SetActive(false);
            btnSDKUser.SetActive(true);
        }
        else
        {
            btnBingUser.SetActive(true);
            btnSDKUser.SetActive(false);
        }
        uiGird.repositionNow = true;
        base.OnTryOpen(objs, callback);
    }

    public void OnClickSystemBtn(SystemItemType itemType)
    {
        switch (itemType)
        {
            case SystemItemType.AccBinding:
                MonoMainScene.GetNowScene<GameMainScene>().SetBindingAccUIShow(true);
                break;
            case SystemItemType.GameForum:
                break;
            case SystemItemType.GameRaiders:
                MonoMainScene.GetNowScene<GameMainScene>().SetHelpInfoShow(true, E_GameHelpType.None);
                break;
            case SystemItemType.GetGift:
                // The callback runs when the player confirms. On success the rewards are shown and
                // the dialog closes; on failure it stays open for another try.
                codeRewardTips.LoadCodeReward(() =>
                {
                    UIAlter.Open();
                    NetManager.GetCodeReward(MonoMainScene.mono, codeRewardTips.code, receive =>
                    {
                        if (receive.isComplate)
                        {
                            UIAlter.Close();
                            MonoMainScene.RewardUI.AddItems(receive.body.listData);
                            codeRewardTips.Close();
                        }
                        else
                            UIAlter.ShowInfo("领取失败");
                    });
                });
                break;
            case SystemItemType.InviteFriend:
                // Both dialogs open with no arguments and are shown once their open completes.
                shareInfoUI.TryOpen(null, ui => ui.SetShow(true));
                break;
            case SystemItemType.CustomerCenter:
                feedBackUI.TryOpen(null, ui => ui.SetShow(true));
                break;
            case SystemItemType.NewNotice:
                MonoMainScene.GetNowScene<GameMainScene>().SetServerNoteUIShow(true);
                break;
            case SystemItemType.SDKUser:
                PhoneInfo.ShowUserView(true, null);
                break;
            case SystemItemType.CardAtlas:
                MonoMainScene.GetNowScene<GameMainScene>().SetCardAtlasUIShow(true);
                break;
            case SystemItemType.ReplayCG:
                PhoneInfo.PlayMovic();
                break;
        }
    }
}
