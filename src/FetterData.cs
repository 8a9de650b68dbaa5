/*
 * Builds a reverse index from card ID to every fetter row that lists that card, with each list
 * sorted by ascending FetterSort. Init must run before GetFetterData, which otherwise throws on
 * the null dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class FetterData : ScriptableObject
{
	public FetterItem[] fetterData;

	private Dictionary<int, List<FetterItem>> fetterDic;
    private int[] FetterCardsID;

    #region 初始化
	public void Init()
    {
        fetterDic = new Dictionary<int, List<FetterItem>>();

        for (int p = 0; p < fetterData.Length; p++)
        {
            FetterItem fd = fetterData[p];
            fd.Init();
            // A shared scratch field. A row is filed under each ID in its FettersID, so an ID
            // repeated within one row adds that row twice.
            FetterCardsID = fd.FettersID;
            for (int j = 0; j < FetterCardsID.Length; j++)
            {
                if (fetterDic.ContainsKey(FetterCardsID[j]))
                {
                    fetterDic[FetterCardsID[j]].Add(fd);
                }
                else
                {
                    List<FetterItem> fetters = new List<FetterItem>();
                    fetters.Add(fd);
                    fetterDic.Add(FetterCardsID[j], fetters);
                }
            }
        }

        // Sorting the lists in place does not change the dictionary itself, so iterating Keys here
        // is allowed.
        foreach (var id in fetterDic.Keys)
        {
            fetterDic[id].Sort(SortFetter);
        }
    }

    private static int SortFetter(FetterItem item1, FetterItem item2)
    {
        if (item1.FetterSort < item2.FetterSort)
            return -1;
        else if (item1.FetterSort > item2.FetterSort)
			return 1;
        else
            return 0;
    }
#endregion
    public List<FetterItem> GetFetterData(int id)
    {
        if (!fetterDic.ContainsKey(id))
        {
            return null;
        }

        // The stored list itself is returned, so a caller's edits change the index.
        List<FetterItem> returnVal = fetterDic[id];
        return returnVal;
    }
}
