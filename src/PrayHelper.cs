/*
 * Maps a pray state to its display text and sends a pray request, showing an alert until the reply
 * arrives. On success it updates the pray item and the shared RewardInfo before reporting the
 * outcome.
 */
using UnityEngine;

public class PrayHelper
{
    const string PRAY_FREE_TEXT = "商城_免费祈福";
    const string PRAY_MONEY_TEXT = "商城_银两祈福";
    const string PRAY_GOLD_TEXT = "商城_元宝祈福";
    /// <summary>
    /// Shared reward data, overwritten by every successful pray.
    /// </summary>
    public static PrayRewardInfo RewardInfo = new PrayRewardInfo();

    public static string GetPrayTextByState(PrayState state)
    {
        switch (state)
        {
            case PrayState.Free:
                return PRAY_FREE_TEXT;
            case PrayState.Money:
                return PRAY_MONEY_TEXT;
            case PrayState.Gold:
                return PRAY_GOLD_TEXT;
            default:
                // Any other state has no text.
                return string.Empty;
        }
    }

    public delegate void OnBack(bool dook);
    public static void DoPray(PrayItem pray, int count, UserPray userpray, OnBack back)
    {
        // The alert is closed when the reply arrives, on success and on failure alike.
        UIAlter.Open();
        NetManager.DoPray(MonoMainScene.mono, pray.ID, count, (NetReceive receive) =>
        {
            if (receive.isComplate == true)
            {
                UIAlter.Close();
                // The item reads the "prayInfo" field of the reply body, while RewardInfo reads
                // the whole body; both update before back(true), so the callback sees fresh data.
                pray.Deserialize(new MiniJsonData(receive.body["prayInfo"]));
                RewardInfo.Deserialize(receive.body);
                back(true);
            }
            else
            {
                UIAlter.Close();
                back(false);
            }
        });
    }
}
