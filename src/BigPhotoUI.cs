/*
 * Shows a player's avatar at full size and lets the viewer report it. Opening reads the player id
 * from the first argument and hides the report button for the viewer's own id. The base open
 * finishes only after the avatar atlas and sprite have been fetched and applied.
 */
using UnityEngine;

public class BigPhotoUI : UIBase
{
    public UISprite photoShow;
    public GameObject reportBtn;
    public UIMessage uiMessage;
    int _playerid;
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(reportBtn).onClick = OnReport;
    }

    void OnReport(GameObject obj)
    {
        // Confirming the dialog sends the report; on success a message is shown and the window
        // hides itself.
        uiMessage.Load("[4d2d09]你确定要举报此人头像吗?[-]",
            () =>
            {
                UIAlter.Open();
                NetManager.ReportPhoto(MonoMainScene.mono, _playerid,
                    (receive) =>
                    {
                        UIAlter.Close();
                        if (receive.isComplate)
                        {
                            UIAlter.ShowInfo("举报成功");
                            SetShow(false);
                        }
                    });
            }, true);
    }

    public void Refresh()
    {
        // Switching the sprite's object off and on again makes Unity run its disable and enable
        // handlers once more.
        photoShow.gameObject.SetActive(false);
        photoShow.gameObject.SetActive(true);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _playerid = (int)objs[0];
        reportBtn.SetActive(Global.GetInstance().user.playerid != _playerid);
        MonoMainScene.GetNowScene<MonoMainScene>().GetHeaderAtlas(_playerid, (atlas, sprname) =>
            {
                photoShow.atlas = atlas;
                photoShow.spriteName = sprname;
                base.OnTryOpen(objs, callback);
            });
    }
}
