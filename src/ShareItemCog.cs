/*
 * One share button slot. SetInfo shows or hides it for the given ShareInfoItem and platform,
 * Refresh shows the gold reward or a claimed label, and clicks go to ShareInfoUI.StartShare.
 */
using UnityEngine;

public class ShareItemCog : MonoBehaviour
{
    public UILabel goldShow;
    public GameObject shareBtn;
    public ShareInfoUI mainUI;
    private ShareInfoItem _share;

    private void Awake()
    {
        UIEventListener.Get(shareBtn).onClick = OnShare;
    }

    public void SetInfo(ShareInfoItem share)
    {
        // Hidden when empty. The rating entry (SetPoint) also needs an App Store build and a bound
        // account, and the WeiXin entry needs Global.HasWXShare.
        if (share == null || share.shareType == E_Share_Type.SetPoint && (!Global.IsAppStore || !Global.GetInstance().useracc.hasBindAcc))
        {
            gameObject.SetActive(false);
        }
        else
        {
            if (share == null || share.shareType == E_Share_Type.WeiXin && !Global.HasWXShare)
            {
                gameObject.SetActive(false);
            }
            else
            {
                gameObject.SetActive(true);
                _share = share;
                Refresh();
            }
        }
    }

    private void OnShare(GameObject obj)
    {
        // A slot that was never filled keeps _share null and ignores clicks.
        if (_share == null)
            return;
        mainUI.StartShare(_share);
    }

    private void Refresh()
    {
        goldShow.text = _share.shareState != E_Share_State.Geted ? _share.rewardGold.ToString() : "已领取";
    }
}
