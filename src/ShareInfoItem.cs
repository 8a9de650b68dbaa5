/*
 * Holds one share entry read from JSON: type and state cast from integers, a gold reward, and the
 * share text, icon and link URLs. Deserialize reads everything. DeserializeInfo refreshes only the
 * text and URL fields, leaving type, state and reward as they were.
 */
using UnityEngine;


public class ShareInfoItem : IJsonSerialize
{
    public E_Share_Type shareType;
    public E_Share_State shareState;
    public int rewardGold;
    public string shareInfo;
    public string iconUrl;
    /// <summary>
    /// 好友分享链接
    /// </summary>
    public string hostUrl;
    /// <summary>
    /// 短链接
    /// </summary>
    public string hostSimpleUrl;

    public void Deserialize(MiniJsonData jsondata)
    {
        shareType = (E_Share_Type)(int)jsondata["id"];
        shareState = (E_Share_State)(int)jsondata["state"];
        // The reward is two colon-separated parts with the gold second, so "1:50" gives 50. Any
        // other number of parts gives 0, and a non-numeric second part makes Int32.Parse throw.
        string reward = jsondata["reward"].ToString();
        string[] rewardarr = reward.Split(':');
        if (rewardarr.Length == 2)
        {
            rewardGold = System.Int32.Parse(rewardarr[1]);
        }
        else
        {
            rewardGold = 0;
        }      
        shareInfo = jsondata["content"].ToString();
        iconUrl = jsondata["iconUrl"].ToString();
        hostUrl = jsondata["hostUrl"].ToString();
        hostSimpleUrl = jsondata["hostSimpleUrl"].ToString();
    }

    public void DeserializeInfo(MiniJsonData jsondata)
    {
        shareInfo = jsondata["content"].ToString();
        iconUrl = jsondata["iconUrl"].ToString();
        hostUrl = jsondata["hostUrl"].ToString();
        hostSimpleUrl = jsondata["hostSimpleUrl"].ToString();
    }
}
