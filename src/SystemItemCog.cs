/*
 * One entry in the system menu. Awake hides entries that the build or server doesn't allow and
 * sets labels for the account-binding and SDK-user entries. A click passes itemType to
 * SystemUI.OnClickSystemBtn.
 */
using UnityEngine;

public class SystemItemCog : MonoBehaviour
{
    public UILabel labName;
    public SystemUI mainUI;
    public SystemItemType itemType;

    private void Awake()
    {
        // Invite is hidden when versionURL.IsNew or the server disallows sharing, and also on WP
        // or when Global.HasAndroid5 is set. Gift is hidden when IsNew or the server disallows
        // gifts.
        if (itemType == SystemItemType.InviteFriend && (Global.GetInstance().versionURL.IsNew || !Global.GetInstance().serverInfo.CanShare))
        {
            gameObject.SetActive(false);
            return;
        }
        if (itemType == SystemItemType.GetGift && (Global.GetInstance().versionURL.IsNew || !Global.GetInstance().serverInfo.CanOpenGift))
        {
            gameObject.SetActive(false);
            return;
        }
        if (itemType == SystemItemType.InviteFriend && (Global.platform == SysPlatform.WP || Global.HasAndroid5))
        {
            gameObject.SetActive(false);
            return;
        }
        // Entries without a label stop here.
        if (!(labName != null))
            return;
        if (itemType == SystemItemType.AccBinding)
        {
            if (Global.GetInstance().useracc.hasBindAcc)
                labName.text = "修改密码";
            else
                labName.text = "账号绑定";
        }
        else
        {
            if (itemType != SystemItemType.SDKUser)
                return;
            // Any Android platform, and the LJ, QQ and WP8 web platforms, label it as account
            // switching; all others label it as the user center.
            if (Global.webPlatform == WebPlatform.LJ || Global.webPlatform == WebPlatform.QQ || (Global.platform == SysPlatform.Android || Global.webPlatform == WebPlatform.WP8))
                labName.text = "切换账号";
            else
                labName.text = "用户中心";
        }
    }

    private void OnClick()
    {
        mainUI.OnClickSystemBtn(itemType);
    }
}
