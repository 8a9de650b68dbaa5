/*
 * Holds one activity dungeon's server state: its dungeon ID, open days, open flag and fight
 * counts. Deserialize scales the maximum fights by a per-dungeon multiplier from ServerNoteInfo
 * and rewrites the open days as display text. The getters look the dungeon up in the global copy
 * table and compare its open level with the player's level.
 */
using System;
using UnityEngine;

public class ActiveCopyItem : IJsonSerialize
{
    public int CopyID;
    public string OpenCopyTime;
    public bool Opening;
    public int FightCount;
    public int MaxFightCount;

    public float MaxFightCountM = 1.0f;

    public ActiveCopyItem()
    {
    }


    public int LastFightCount
    {
        // Clamped at zero, so a fight count above the maximum shows 0 remaining instead of a
        // negative number.
        get { return Mathf.Max(0, MaxFightCount - FightCount); }
    }

    public bool CanJoin
    {
        get
        {
            if (Copy == null)
            {
                return false;
            }
            return Global.GetInstance().user.lv >= Copy.openlevel;
        }
    }

    public string ToFightCountString()
    {
        return LastFightCount + "/" + MaxFightCount;
    }

    public CopyData Copy
    {
        // Looked up on every access and not cached. An ID missing from the table makes CanJoin
        // return false.
        get { return Global.GetInstance().copyInfoData.FindCopyByID(CopyID); }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        CopyID = (int)jsondata["id"];
        OpenCopyTime = jsondata["openTime"].ToString();
        Opening = (bool)jsondata["open"];
        FightCount = (int)jsondata["fightCount"];
        MaxFightCount = (int)jsondata["maxFightCount"];
        MaxFightCountM = ServerNoteInfo.GetACopyCount(CopyID);
        // Only a positive multiplier rescales. For example, 10 with 1.5 becomes (int)15.0 = 15,
        // while 0 leaves the server value as it is.
        if (MaxFightCountM > 0)
        {
            MaxFightCount = (int)(MaxFightCountM * MaxFightCount);
        }

        //对开放日期进行解析，如果全部开启变成每天显示
        if (OpenCopyTime.Split(',').Length == 7)
        {
            OpenCopyTime = "每天";
        }
        else
        {
            OpenCopyTime = OpenCopyTime.Replace("2", "一");
            OpenCopyTime = OpenCopyTime.Replace("3", "二");
            OpenCopyTime = OpenCopyTime.Replace("4", "三");
            OpenCopyTime = OpenCopyTime.Replace("5", "四");
            OpenCopyTime = OpenCopyTime.Replace("6", "五");
            OpenCopyTime = OpenCopyTime.Replace("7", "六");
            OpenCopyTime = OpenCopyTime.Replace("1", "日");
            OpenCopyTime = OpenCopyTime.Replace(",", " ");
        }
    }
}
