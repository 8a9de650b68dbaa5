/*
 * Holds one chest-table row; Init derives the non-serialized BGType from Quality through
 * CardStyle.GetBorderType and swallows any failure, leaving BGType at its default.
 */
using System;

using System.Xml.Serialization;
/// <summary>
/// 宝箱表
/// </summary>
[Serializable]
public class ChestItem
{
    public int StaticID;
    public string Name;
    public int Level;
    public string Icon;
    public int Quality;

    public string NumLimit;
    public int SalePrice;
    public string Intro;
    
    [NonSerialized]
    [XmlIgnore]
    public CardBorderType BGType;

    public ChestItem()
    {
    }

    public void Init()
    {
        try
        {
            BGType = CardStyle.GetBorderType(Quality);
        }
        catch { }
    }
}
