/*
 * Singleton that builds the list of paid account services shown to the player, a name change and a
 * job change, and forwards the matching change requests to the server. GetSServer fills
 * SServerList with each service's price and required VIP level from the server, keeping the list
 * until the player's level changes. ChangeJob and ChangeName only turn the request's completion
 * flag into the OnFinish result.
 */
using System.Collections.Generic;

public class SpecialSerManager
{
    /// <summary>
    /// Player level at the last fetch; 0 makes the next GetSServer call fetch.
    /// </summary>
    public int oldLV = 0;
    public List<SServerItem> SServerList = new List<SServerItem>();
 
    private static SpecialSerManager instance = null;

    public static SpecialSerManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SpecialSerManager();

        }
        return instance;
    }

    /// <summary>
    /// The service list is rebuilt only when the player's level differs from the level at the last
    /// successful fetch. oldLV starts at 0 and is reset on a failed fetch, so such calls fetch.
    /// </summary>
    public void GetSServer(OnFinish onfinish)
    {
        if (Global.GetInstance().user.lv != oldLV)
        {
            oldLV = Global.GetInstance().user.lv;
            // The list is emptied before the request is sent, so until the response arrives
            // readers see no services.
            SServerList = new List<SServerItem>();
            NetManager.GetChangeInfo(MonoMainScene.mono, (receive) =>
            {
                if (receive.isComplate)
                {
                    SServerItem item = new SServerItem();
                    // cnGold and cnLv give the name change's price and required VIP level, ccGold
                    // and ccLv those of the job change; display name and icon come from
                    // GameConfigData.
                    item.Price = (int)receive.body["cnGold"];
                    item.vipLv = (int)receive.body["cnLv"];
                    item.Name = GameConfigData.CNameName;
                    item.Ico = GameConfigData.CNameIco;
                    item.Intro = "更改主角当前昵称";
                    item.Type = SServerType.ChangeName;
                    SServerItem itemJob = new SServerItem();
                    itemJob.Price = (int)receive.body["ccGold"];
                    itemJob.vipLv = (int)receive.body["ccLv"];
                    itemJob.Name = GameConfigData.TJobName;
                    itemJob.Ico = GameConfigData.TJobIco;
                    itemJob.Intro = "更改主角当前职业";
                    itemJob.Type = SServerType.TransferJob;
                    SServerList.Add(item);
                    SServerList.Add(itemJob);
                }
                else
                {
                    // Forgetting the level makes the next call send the request again instead of
                    // keeping the empty list.
                    oldLV = 0;
                }
                // true is passed on both branches; an empty SServerList is what remains after an
                // incomplete fetch.
                onfinish(true);

            });
        }
        else
        {
            onfinish(true);
        }

    }

    /// <summary>
    /// Name and StaticId are sent to the server as given; the callback receives the request's
    /// completion flag.
    /// </summary>
    public void ChangeJob(string Name, int StaticId, OnFinish onfinish)
    {
        NetManager.ChangeJob(MonoMainScene.mono, Name, StaticId, ((receive) =>
            {
                if (receive.isComplate)
                {
                    onfinish(true);
                }
                else
                {
                    onfinish(false);
                }
            }));
    }
    public void ChangeName(string Name, OnFinish onfinish)
    {
        NetManager.ChangeName(MonoMainScene.mono, Name, ((receive) =>
        {
            if (receive.isComplate)
            {
                onfinish(true);
            }
            else
            {
                onfinish(false);
            }
        }));
    }
    
}
