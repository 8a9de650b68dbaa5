/*
 * Keeps one shared index of chapter, copy and copy-level configuration, plus rewards and per-copy
 * star records. Init walks every chapter, sorts its copies by nowid and sets the father
 * back-links, then fills the id lookups and indexes rewards by ID. Star records are fetched per
 * copy from the server by LoadCopyStarInfo and cached in copyStarList until Clear or a forced
 * reload; GetCopyStar only reads that cache. Count, Clear and the chapter lookups iterate
 * copychapterlist without a null check, so Init must have run with map data first.
 */
using UnityEngine;
using System.Collections.Generic;

public class CopyMgr
{
    public List<CopyChapter> copychapterlist;
    /// <summary>
    /// Keyed by level nowid. If two levels share a nowid, the last one visited wins.
    /// </summary>
    public Dictionary<int, CopyLevelData> copylevellist = new Dictionary<int, CopyLevelData>();
    public Dictionary<int, CopyData> copylist = new Dictionary<int, CopyData>();
    public Dictionary<int, CopyRewardItem> copyRewardList = new Dictionary<int, CopyRewardItem>();
    /// <summary>
    /// Keyed by copy nowid. Only the LoadCopyStarInfo callback fills it, and Clear empties it.
    /// </summary>
    public Dictionary<int, List<CopyStarItem>> copyStarList = new Dictionary<int, List<CopyStarItem>>();

    private static CopyMgr _instance = null;
    /// <summary>
    /// Creates the shared instance on the first call and returns that same object afterwards.
    /// </summary>
    public static CopyMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new CopyMgr();
        }
        return _instance;
    }

    /// <summary>
    /// Either argument may be null, and that part is then skipped. A second call replaces
    /// copychapterlist but only adds to or overwrites the dictionaries, so entries from the earlier
    /// data whose ids are absent now are kept.
    /// </summary>
    public void Init(CopyMapData copymapdata, CopyRewardData copyrewarddata)
    {
        if (copymapdata != null)
        {
            // Copies the array into a new list, but the chapter objects are the same ones held by
            // copymapdata.
            copychapterlist = new List<CopyChapter>(copymapdata.data);
            foreach (CopyChapter chapter in copychapterlist)
            {
                // Sorts in place, ascending by nowid, so each chapter's copylist is in id order
                // afterwards. For example, 103, 101, 102 becomes 101, 102, 103.
                chapter.copylist.Sort(SortCopyData);
                foreach (CopyData copy in chapter.copylist)
                {
                    // Back-links let a copy reach its chapter and a level reach its copy. Code
                    // that holds only the child object depends on them.
                    copy.father = chapter;
                    // A nowid repeated in another chapter overwrites the earlier entry here.
                    copylist[copy.nowid] = copy;
                    foreach (CopyLevelData level in copy.copylevellist)
                    {
                        level.father = copy;
                        copylevellist[level.nowid] = level;
                    }
                }
            }
        }

        if (copyrewarddata != null)
        {
            int N = copyrewarddata.data.Length;
            for (int i = 0; i < N; ++i)
            {
                CopyRewardItem item = copyrewarddata.data[i];
                // GetCopyReward queries this map with a copy-level id, so the reward ID is matched
                // against level ids.
                copyRewardList[item.ID] = item;
            }
        }
    }

    /// <summary>
    /// Returns -1, 0 or 1 by comparing, not by subtracting, so extreme nowid values cannot overflow
    /// the result.
    /// </summary>
    private static int SortCopyData(CopyData c1, CopyData c2)
    {
        if (c1.nowid < c2.nowid)
        {
            return -1;
        }
        else if (c1.nowid > c2.nowid)
        {
            return 1;
        }
        return 0;
    }

    public int Count
    {
        get
        {
            // Requires Init to have been given map data; otherwise copychapterlist is still null
            // here.
            return copychapterlist.Count;
        }
    }

    public bool initok
    {
        get
        {
            // Only the chapter data counts. Rewards may still be absent when this is true.
            return copychapterlist != null;
        }
    }

    /// <summary>
    /// 查找副本级别
    /// </summary>
    public CopyLevelData FindCopyLevelByID(int id)
    {
        if (copylevellist.ContainsKey(id))
        {
            return copylevellist[id];
        }
        return null;
    }

    /// <summary>
    /// 查找副本
    /// </summary>
    public CopyData FindCopyByID(int id)
    {
        if (copylist.ContainsKey(id))
        {
            return copylist[id];
        }
        return null;
    }

    public CopyChapter FindCopyChapterByID(int id)
    {
        // Linear scan that returns the first chapter with a matching nowid, or null if none
        // matches.
        foreach (CopyChapter chapter in copychapterlist)
        {
            if (chapter.nowid == id)
            {
                return chapter;
            }
        }
        return null;
    }

    public CopyChapter GetFirstCopyChapter()
    {
        foreach (CopyChapter chapter in copychapterlist)
        {
            // Returns the first chapter in list order flagged isfirst, or null if none is flagged.
            // GetLastCopyChapter does the same with islast.
            if (chapter.isfirst)
            {
                return chapter;
            }
        }
        return null;
    }

    public CopyChapter GetLastCopyChapter()
    {
        foreach (CopyChapter chapter in copychapterlist)
        {
            if (chapter.islast)
            {
                return chapter;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取副本奖励
    /// </summary>
    public CopyRewardItem GetCopyReward(int copylevelid)
    {
        if (copyRewardList.ContainsKey(copylevelid))
        {
            return copyRewardList[copylevelid];
        }
        return null;
    }

    /// <summary>
    /// 获取信息
    /// </summary>
    /// <param name="copyid">副本ID</param>
    /// <param name="copylevelid">难度ID</param>
    public CopyStarItem GetCopyStar(int copyid, int copylevelid)
    {
        // Null here means no stars were loaded for this copy. A null after the loop means they
        // were loaded, but no entry matches this level.
        if (!copyStarList.ContainsKey(copyid))
        {
            return null;
        }
        List<CopyStarItem> list = copyStarList[copyid];
        foreach (CopyStarItem item in list)
        {
            // The star item's ID is compared with the copy-level id, not the copy id.
            if (item.ID == copylevelid)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取副本评价信息
    /// </summary>
    public void LoadCopyStarInfo(CopyData copy, OnFinish onFinish)
    {
        // Non-forced load: if stars for this copy are already cached, onFinish(true) runs without
        // a request.
        LoadCopyStarInfo(copy, false, onFinish);
    }

    public void Clear()
    {
        // Drops the star cache and every level's copyStar reference, so the next LoadCopyStarInfo
        // call fetches from the server again.
        this.copyStarList.Clear();

        foreach (CopyChapter chapter in copychapterlist)
        {
            foreach (CopyData copy in chapter.copylist)
            {
                foreach (CopyLevelData level in copy.copylevellist)
                {
                    level.copyStar = null;
                }
            }
        }
    }

    public void LoadCopyStarInfo(CopyData copy, bool bforce, OnFinish onFinish)
    {
        if (copy == null)
        {
            // A null copy reports failure at once, before the method returns.
            onFinish(false);
            return;
        }
        // A cache hit also calls onFinish before returning. Callers must therefore accept a
        // callback that runs either synchronously or later.
        if (!bforce && copyStarList.ContainsKey(copy.nowid))
        {
            onFinish(true);
            return;
        }
        // Asynchronous request run on MonoMainScene.mono. The delegate captures copy and reads its
        // nowid when the reply arrives.
        NetManager.GetCopyExInfo(MonoMainScene.mono, copy.nowid, delegate(NetReceive receive)
        {
            if (receive.isComplate)
            {
                // Before the new list replaces the old one, the old entries are nulled and this
                // copy's levels lose their copyStar references.
                if (copyStarList.ContainsKey(copy.nowid))
                {
                    List<CopyStarItem> list = copyStarList[copy.nowid];
                    for (int i = 0, count = list.Count; i < count; ++i)
                    {
                        list[i] = null;
                    }
                    list = null;
                    foreach (CopyLevelData level in copy.copylevellist)
                    {
                        level.copyStar = null;
                    }
                }
                // The cache entry is replaced only on success. A failed request leaves any earlier
                // entry in place and passes false to onFinish.
                copyStarList[copy.nowid] = JsonListBase<CopyStarItem>.Deserializes(receive.body.listData);
            }
            onFinish(receive.isComplate);
        }
        );
    }
}
