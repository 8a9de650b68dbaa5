/*
 * Runs the share-for-reward panel. OnTryOpen loads ShareInfoMgr's share list on first use, Refresh
 * hands each entry to a ShareItemCog slot, and a slot's click calls StartShare. StartShare sends
 * through the matching phone channel, and its completion path reports the share to the server and
 * claims the reward, after which the slots are refreshed. Closing the panel forces NewStateMgr to
 * refresh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShareInfoUI : UIBase
{
    public List<ShareItemCog> shareList;
    private ShareInfoItem _nowShare;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }

    public void StartShare(ShareInfoItem share)
    {
        // Sharing is off entirely when versionURL.IsNew, matching OnTryOpen, which refuses to open
        // in that case.
        if (Global.GetInstance().versionURL.IsNew)
            return;
        _nowShare = share;
        // On WP no external share is sent; completion runs right away.
        if (Global.platform == SysPlatform.WP)
        {
            ShareComplate();
        }
        else
        {
            // Whatever message a channel returns, its callback proceeds to ShareComplate; share
            // types not listed here do nothing.
            switch (_nowShare.shareType)
            {
                case E_Share_Type.WeiXin:
                    PhoneInfo.SendWXMsg(_nowShare, message => ShareComplate());
                    break;
                case E_Share_Type.Sina:
                    PhoneInfo.SendWBMsg(_nowShare, message => ShareComplate());
                    break;
                case E_Share_Type.QQZone:
                    PhoneInfo.SendQQMsg(_nowShare, message => ShareComplate());
                    break;
                case E_Share_Type.SetPoint:
                    PhoneInfo.AppScore(message => ShareComplate());
                    break;
            }
        }
    }

    private void ShareComplate()
    {
        // An entry already marked Shared skips reporting and goes straight to claiming.
        if (_nowShare.shareState == E_Share_State.Shared)
        {
            GetShareReward(_nowShare);
        }
        else
        {
            ShareInfoMgr.GetInstance().SendDoShare(_nowShare, sendok =>
            {
                if (sendok)
                {
                    // After reporting, a reward is claimed unless it was already taken (Geted), in
                    // which case only a success note appears.
                    if (_nowShare.shareState != E_Share_State.Geted)
                        GetShareReward(_nowShare);
                    else
                        UIAlter.ShowInfo("分享成功");
                }
                else
                    UIAlter.Close();
            });
        }
    }

    private void GetShareReward(ShareInfoItem share)
    {
        ShareInfoMgr.GetInstance().GetShareReward(share, getok =>
        {
            UIAlter.Close();
            if (getok)
            {
                MonoMainScene.RewardUI.AddItems(ShareInfoMgr.GetInstance().rewardList);
                // rewardList is cleared after display so the same items aren't shown again.
                ShareInfoMgr.GetInstance().rewardList = null;
                Refresh();
            }
        });
    }

    private void Refresh()
    {
        List<ShareInfoItem> items = ShareInfoMgr.GetInstance().shareList;
        // Slots beyond the number of entries get null, which makes ShareItemCog hide them; for
        // example, 4 slots and 3 entries leave the last slot hidden.
        for (int index = 0; index < shareList.Count; ++index)
        {
            if (index < items.Count)
                shareList[index].SetInfo(items[index]);
            else
                shareList[index].SetInfo(null);
        }
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        if (Global.GetInstance().versionURL.IsNew)
        {
            OnOpenFail(objs, callback);
        }
        else if (ShareInfoMgr.GetInstance().shareList == null)
        {
            ShareInfoMgr.GetInstance().LoadShareInfo(loadok =>
            {
                if (loadok)
                    base.OnTryOpen(objs, callback);
                else
                    OnOpenFail(objs, callback);
            });
        }
        else
        {
            base.OnTryOpen(objs, callback);
        }
    }
}
