/*
 * Describes one dungeon inside a chapter and the chain of its levels, linked by privid and nextid,
 * where 0 marks an end. The owning chapter is set through father. The dungeon-kind checks and
 * GetNext read it, so it must be assigned before they are used. Level lookups scan copylevellist.
 * The boss checks combine the star record of each non-boss level, taken from CopyLevelData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CopyData
{
    private CopyChapter _father;
    public int nowid;
    public string copyname;
    public int privid;
    public int nextid;
    public int openlevel;
    public int opentask;
    public string openinfo;
    public int matrixFlag;
    public Vector2 itempos;
    public string bg;
    public string icon;
    public List<CopyLevelData> copylevellist;

    public CopyData()
    { }

    public CopyChapter father
    {
        get { return _father; }
        set { _father = value; }
    }

    public bool isfirst
    {
        get
        {
            return privid == 0;
        }
    }

    public bool islast
    {
        get
        {
            return nextid == 0;
        }
    }

    public int length
    {
        get
        {
            return copylevellist.Count;
        }
    }

    public bool IsActiveCopy
    {
        // The dungeon kind is decided by comparing the parent chapter's name with fixed chapter
        // titles, so renaming a chapter in data changes these results.
        get { return father.chaptername == "活动副本"; }
    }

    public bool IsNormalCopy
    {
        get { return father.chaptername == "英雄崛起"; }
    }

    public bool IsStarCopy
    {
        get { return father.chaptername == "明星副本"; }
    }

    public bool IsTaskCopy
    {
        get { return father.chaptername == "任务章节"; }
    }

    public int GetCopyLevelIdx(int id)
    {
        // Counts the steps along the nextid chain from the first level. With levels 101 then 102,
        // asking for 102 returns 1, and an ID the chain never reaches returns -1.
        int idx = 0;
        // The walk starts at the level with privid 0. A boss level, whose privid is -1, is reached
        // only if some level's nextid points to it.
        CopyLevelData c = GetFirstCopyLevelData();

        while (c.nowid != id)
        {
            idx++;
            c = c.GetNext();
            if (c == null)
            {
                return -1;
            }
        }

        return idx;
    }

    public CopyLevelData FindCopyLevelDataByID(int id)
    {
        foreach (CopyLevelData c in copylevellist)
        {
            if (c.nowid == id)
            {
                return c;
            }
        }
        return null;
    }

    public CopyLevelData GetFirstCopyLevelData()
    {
        foreach (CopyLevelData c in copylevellist)
        {
            if (c.isfirst)
            {
                return c;
            }
        }
        return null;
    }

    public CopyLevelData GetLastCopyLevelData()
    {
        foreach (CopyLevelData c in copylevellist)
        {
            if (c.islast)
            {
                return c;
            }
        }
        return null;
    }

    public CopyLevelData GetBossCopyLevelData()
    {
        foreach (CopyLevelData c in copylevellist)
        {
            if (c.isBoss)
            {
                return c;
            }
        }
        return null;
    }

    /// <summary>
    /// 副本，除了boss关卡所有的都3星才开放
    /// </summary>
    public bool IsOpenBoss
    {
        get
        {
            // Boss levels are skipped, so a list that holds only the boss, or no levels at all,
            // opens the boss.
            foreach (CopyLevelData cl in copylevellist)
            {
                if (!cl.isBoss && !cl.IsMaxStar)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public bool CanShowBoss
    {
        get
        {//BOSS的可见性设置为：只有一次都不挑战时，不可见
            foreach (CopyLevelData cl in copylevellist)
            {
                // A single non-boss level with zero stars hides the boss, including a level with
                // no star record.
                if (!cl.isBoss && cl.StarCount == 0)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public CopyData GetNext()
    {
        if (islast)
        {
            return null;
        }
        // Unlike CopyChapter.GetNext, the last dungeon returns null instead of wrapping around.
        return father.FindCopyDataByID(nextid);
    }
}
