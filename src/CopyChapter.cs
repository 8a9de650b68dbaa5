/*
 * Describes one chapter of dungeons, linked to the chapters around it by ID, where 0 marks that
 * there is no previous or next chapter. Lookups over copylist are linear scans that return null
 * when nothing matches. GetNext and GetPriv walk the chapter chain through CopyMgr, wrapping from
 * the last chapter to the first and from the first back to the last.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class CopyChapter
{
    public int nowid;
    public string chaptername;
    public int privid;
    public int nextid;
    public int openlevel;
    public string info;
    public string bg;
    public List<CopyData> copylist;

    public CopyChapter()
    { }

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

    public bool isSpCopyChapter
    {
        get
        {
            // True for a chapter with neither a previous nor a next chapter, one that stands
            // outside the chain.
            return isfirst && islast;
        }
    }

    public string ToNameString()
    {
        return "第" + nowid.ToString() + "章" + "   " + chaptername;
    }

    public CopyData FindCopyDataByID(int id)
    {
        foreach (CopyData c in copylist)
        {
            if (c.nowid == id)
            {
                return c;
            }
        }
        return null;
    }

    public CopyData GetFirstCopyData()
    {
        foreach (CopyData c in copylist)
        {
            if (c.isfirst)
            {
                return c;
            }
        }
        return null;
    }

    public CopyData GetLastCopyData()
    {
        foreach (CopyData c in copylist)
        {
            if (c.islast)
            {
                return c;
            }
        }
        return null;
    }

    public CopyChapter GetNext()
    {
        // The last chapter wraps to the first, so repeated GetNext calls cycle around the chain
        // instead of ending.
        if (islast)
        {
            return CopyMgr.GetInstance().GetFirstCopyChapter();
        }
        return CopyMgr.GetInstance().FindCopyChapterByID(nextid);
    }

    public CopyChapter GetPriv()
    {
        if (isfirst)
        {
            return CopyMgr.GetInstance().GetLastCopyChapter();
        }
        return CopyMgr.GetInstance().FindCopyChapterByID(privid);
    }
}
