/*
 * Holds every town map layout and finds one by map ID, checking the entries in array order.
 */
using System;
using UnityEngine;
[Serializable]
public class TownMapData : ScriptableObject
{
    public TownMapInfo[] data;

    public TownMapInfo GetAssetItem(int mapid)
    {
        TownMapInfo info = null;
        for (int i = 0; i < data.Length; ++i)
        {
            info = data[i];
            if (info.mapid == mapid)
            {
                return info;
            }
        }
        return info;
    }
}
