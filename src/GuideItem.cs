/*
 * Holds one guide step's serializable fields plus three XmlIgnore properties derived from them, so
 * those values are computed and never written to XML.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;

[Serializable]
public class GuideItem
{
    public int ID;
    public int GuideID;
    public int FirstID;
    public string Name;
    public string Condition;
    public string Targht;
    public string Info;
    public int ImgHeight;
    public Vector2 TarghtPos;
    public int OpenLevel;      
    public int OverLevel;
    /// <summary>
    /// 会有多个下一步id，用“,”分割
    /// </summary>
    public string NextID;
    public int ShowType;
    public int NeedSave;

    List<int> _NextIDs;

    public GuideItem()
    {
        
    }

    [XmlIgnore]
    public E_GuideType GuideType
    {
        get
        {
            // An Info exactly equal to the empty string gives OnlyBox; any other value, null
            // included, gives Dialog.
            return Info == string.Empty ? E_GuideType.OnlyBox : E_GuideType.Dialog;
        }
    }

    [XmlIgnore]
    public List<int> NextIDs
    {
        get
        {
            // Parsed once on first read and then cached, so later changes to NextID are not seen;
            // "3,5" yields [3, 5], and any piece that is not an integer makes int.Parse throw.
            if (_NextIDs == null)
            {
                _NextIDs = new List<int>();
                string[] split = NextID.Split(',');
                for (int i = 0; i < split.Length; i++)
                {
                    _NextIDs.Add(int.Parse(split[i]));
                }
            }
            return _NextIDs;
        }
    }

    [XmlIgnore]
    public bool CanSave
    {
        get
        {
            // True only when NeedSave is exactly 1.
            return NeedSave == 1 ? true : false;
        }
    }
}
