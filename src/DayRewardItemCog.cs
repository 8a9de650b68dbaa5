/*
 * Drives one cell of the daily sign-in reward grid. SetInfo stores the reward entry and paints the
 * icon, name, claimed and current masks and the VIP badge. A click on a claimable cell asks the
 * server for the reward, marks the entry rewarded, clears the global can-claim flag, and refreshes
 * this cell and the parent panel's counter.
 */
using UnityEngine;
using System.Collections.Generic;

public class DayRewardItemCog : MonoBehaviour
{
    public DayRewardUI mainUI;
    public UICardICO itemIcon;
    public UILabel itemNum;
    public GameObject getMask;
    public GameObject nowMask;
    public GameObject vipMask;
    public UILabel vipLv;

    private DayRewardItem _item;

    public void SetInfo(DayRewardItem item)
    {
        _item = item;
        Refresh();
    }

    void OnClick()
    {
        // Only a cell in the CanGet state reacts; claimed or not-yet-due days ignore clicks.
        if (_item.State != DayRewardState.CanGet)
            return;
        UIAlter.Open();
        NetManager.GetDayRewardItem(MonoMainScene.mono, (NetReceive receive) =>
        {
            UIAlter.Close();
            if (receive.isComplate)
            {
                GuideMgr.GetInstance().SendGuideMsg("签到领奖");
                // Rewards come under the body's "rewards" key, wrapped in MiniJsonData so the
                // generic list deserializer can read them.
                List<BagItem> items = JsonListBase<BagItem>.Deserializes(new MiniJsonData(receive.body["rewards"]).listData);
                MonoMainScene.RewardUI.AddItems(items);
                _item.State = DayRewardState.Rewarded;
                Global.GetInstance().userDayReward.CanReward = false;
                NewStateMgr.GetInstance().ForceRefresh();
                Refresh();
                mainUI.RefreshInfo();
            }
        });
    }

    private void Refresh()
    {
        itemIcon.Load(_item);
        itemNum.text = _item.Name;
        getMask.SetActive(_item.State == DayRewardState.Rewarded);
        nowMask.SetActive(_item.State == DayRewardState.CanGet);
        // The VIP badge appears only for entries with a positive VIP level; zero hides it.
        if (_item.VipLevel > 0)
        {
            vipMask.SetActive(true);
            vipLv.text = _item.VipLevel.ToString();
        }
        else
        {
            vipMask.SetActive(false);
        }
    }
}
