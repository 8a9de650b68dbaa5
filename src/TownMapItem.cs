/*
 * Describes one item placed on a town map, with positions, name, icons and type.
 */
using System;
using UnityEngine;

[Serializable]
public class TownMapItem
{
    public Vector4 itempos;
    public Vector2 namepos;
    public string itemname;
    public string icon;
    public string smallicon;
    public TownMapItemType itemtype;
}
