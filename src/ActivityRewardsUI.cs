/*
 * Builds a row of reward icons for one activity notice by cloning a hidden template once per bag
 * item, capped at five, then lays the clones out horizontally. Each SetInfo destroys the previous
 * clones first, so the row shows only the latest notice's rewards.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityRewardsUI : MonoBehaviour
{
    public ActivityItemUI itemUI;                        //游戏奖励列表项
    public GameObject itemUIParent;                      //游戏列表项父物体

    private List<BagItem> _bagItems;                     //游戏奖励
    private List<ActivityItemUI> _activityBagItems = new List<ActivityItemUI>();   //游戏奖励克隆列表
	// Use this for initialization
	void Start () 
    {
	}

    /// <summary>
    /// item.BagItems must be non-null here; InfoShowUI only calls this when the list has entries.
    /// </summary>
    public void SetInfo(ActiveNoteItem item)
    {
        DestroyItem();

        _bagItems = item.BagItems;
        itemUI.gameObject.SetActive(true);

        for (int i = 0; i < _bagItems.Count; i++)
        {
            // Caps the row at five icons; any further rewards are not shown.
            if (i >= 5)
            {
                break;
            }
            GameObject _obj = PrefabHelper.InstantiatePrefab(itemUI.gameObject, itemUIParent);
            ActivityItemUI Hitem = _obj.GetComponent<ActivityItemUI>();

            Hitem.iconItem.Load(_bagItems[i], true);
            Hitem.transform.name = i.ToString();
            _activityBagItems.Add(Hitem);
        }
        IconRank();
        itemUI.gameObject.SetActive(false);
    }

    void IconRank()
    {
        int np = _activityBagItems.Count;
        for (int i = 0; i < np; i++ )
        {
            ActivityItemUI Hitem = _activityBagItems[i];
            // Steps leftwards 106 units from x = -98, so slots 0 to 4 land at -98, -204, -310,
            // -416 and -522.
            Hitem.transform.localPosition = new Vector3(-98 - i * 106, 0, 0);
        }
    }

    void DestroyItem()
    {
        foreach (ActivityItemUI cog in _activityBagItems)
        {
            Destroy(cog.gameObject);
        }
        _activityBagItems.Clear();
    }
}
