/*
 * Describes one town map: its ID, background image and placed items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
public class TownMapInfo
{
    public int mapid;
    public string imgbg;
    public List<TownMapItem> items;
}
