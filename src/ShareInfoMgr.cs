/*
 * Singleton that fetches the player's share tasks from the server and keeps the latest list in
 * shareList, plus the last reward in rewardList. LoadShareInfo makes two requests in sequence:
 * first the list itself, then a second response whose body each item parses for its own details.
 * SendDoShare and GetShareReward replace shareList with the server's updated copy; callers read
 * the public fields after their OnFinish callback reports true.
 */
using System.Collections.Generic;

public class ShareInfoMgr
{

    private static ShareInfoMgr instance = null;

    /// <summary>
    /// Created on the first call and reused for every later call.
    /// </summary>
    public static ShareInfoMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new ShareInfoMgr();
        }
        return instance;
    }
    public List<ShareInfoItem> shareList;
    public List<BagItem> rewardList;

    public void LoadShareInfo(OnFinish onfinish)
    {
        NetManager.GetShareInfo(MonoMainScene.mono, (receive) =>
        {
            if (receive.isComplate)
            {
                shareList = JsonListBase<ShareInfoItem>.Deserializes(receive.body.listData);
                // The second request is made only when at least one share item came back.
                if (shareList != null && shareList.Count > 0)
                {
                    NetManager.GetShareCInfo(MonoMainScene.mono, (receive1) =>
                    {
                        if (receive1.isComplate)
                        {
                            foreach (ShareInfoItem item in shareList)
                            {
                                // Every item reads its own details out of the same response body.
                                item.DeserializeInfo(receive1.body);
                            }
                            onfinish(true);
                        }
                        else
                        {
                            onfinish(false);
                        }
                    });
                }
            }
            else
            {
                onfinish(false);
            }
        });
    }

    public void SendDoShare(ShareInfoItem share, OnFinish onfinish)
    {
        NetManager.SendDoShare(MonoMainScene.mono, (int)share.shareType, (receive) =>
        {
            if (receive.isComplate)
            {
                shareList = JsonListBase<ShareInfoItem>.Deserializes(receive.body.listData);
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }

        });
    }

    public void GetShareReward(ShareInfoItem share, OnFinish onfinish)
    {
        NetManager.GetShareReward(MonoMainScene.mono, (int)share.shareType, (receive) =>
        {
            if (receive.isComplate)
            {
                // The reward response carries two parts, shareInfo and reward, each wrapped in
                // MiniJsonData to reach its list.
                shareList = JsonListBase<ShareInfoItem>.Deserializes(new MiniJsonData(receive.body["shareInfo"]).listData);
                rewardList = JsonListBase<BagItem>.Deserializes(new MiniJsonData(receive.body["reward"]).listData);
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }

        });
    }
}
