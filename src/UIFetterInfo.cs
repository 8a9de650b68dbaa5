/*
 * Lists a card's fetters with pooled UIFetterItem clones stacked 260 units apart under parent, and
 * grows the background to fit. Each refresh hides the whole pool, reuses existing items first, and
 * clones more only when the pool runs out.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 羁绊信息
/// </summary>
public class UIFetterInfo : MonoBehaviour
{
    private const int v3_fetter = 261;
    private const int v3_fetterBegin = 47;

    public GameObject parent;
    public UIFetterItem fetterItem;
    public UISprite fetterSprite_bg;

    private List<UIFetterItem> fetterItemArray = new List<UIFetterItem>();

    public void RefreshFetter(RoleCard rCard, OnBackData onClick)
    {
        CloseFetterItem();
        // The height is 47 plus 261 per fetter, so three fetters give 830; with no fetters it
        // stays 47.
        fetterSprite_bg.height = v3_fetterBegin;
        if (rCard.Fetters == null)
        {
            return;
        }
        fetterItem.gameObject.SetActive(true);
        int fetterCount = rCard.Fetters.Count;
        int reuseCount = fetterItemArray.Count;
        fetterSprite_bg.height += v3_fetter * fetterCount;
        for (int i = 0; i < fetterCount; i++)
        {
            // Once the reused items run out, Count equals i, so Add puts the new clone at index i.
            if (reuseCount != 0)
            {
                fetterItemArray[i].gameObject.SetActive(true);
                fetterItemArray[i].FetterInfoItemShow(rCard, rCard.Fetters[i], onClick);
                reuseCount--;
            }
            else
            {
                UIFetterItem item = (UIFetterItem)Instantiate(fetterItem);
                item.transform.parent = parent.transform;
                item.transform.localScale = fetterItem.transform.localScale;
                item.transform.localPosition = fetterItem.transform.localPosition - new Vector3(0f, 260 * i, 0f);
                fetterItemArray.Add(item);
                fetterItemArray[i].FetterInfoItemShow(rCard, rCard.Fetters[i], onClick);
            }
        }
        fetterItem.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the template and every pooled item, so items that are not reused stay hidden.
    /// </summary>
    void CloseFetterItem()
    {
        fetterItem.gameObject.SetActive(false);
        if (fetterItemArray == null || fetterItemArray.Count == 0)
        {
            return;
        }
        foreach (UIFetterItem item in fetterItemArray)
        {
            item.gameObject.SetActive(false);
        }
    }
}
