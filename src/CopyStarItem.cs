/*
 * Holds the server record of a level's best star count and its used and maximum fights. The
 * maximum is scaled by a per-level multiplier from ServerNoteInfo.
 */
using UnityEngine;

public class CopyStarItem : IJsonSerialize
{
    public int ID;
    public int StarNum;
    public int FightCount;
    public int MaxFightCount;
    public float MaxFightCountM;
    public int ExpM;
    public int SilverM;

    public CopyStarItem()
    {
    }

    public int FightLimitCount
    {
        // Not clamped, so it goes negative if FightCount exceeds the maximum.
        get { return MaxFightCount - FightCount; }
    }

    public void Deserialize(MiniJsonData jsondata)
    {
        ID = (int)jsondata["id"];
        StarNum = (int)jsondata["star"];
        FightCount = (int)jsondata["fightCount"];
        MaxFightCount = (int)jsondata["maxFightCount"];
        MaxFightCountM = ServerNoteInfo.GetCopyCount(ID);
        // Only a multiplier above 1 rescales. Max 5 with 1.5 gives (int)7.5 = 7.
        if(MaxFightCountM > 1.0f)
        {
            MaxFightCount = (int)(MaxFightCountM * MaxFightCount);
        }
    }
}
