/*
 * Displays one reward card by passing it to the icon component.
 */
using UnityEngine;

public class CopyRewardItemCog : MonoBehaviour
{
    public UICardICO icon;

    public void SetInfo(ICard item)
    {
        this.icon.Load(item);
        return;
    }
}
