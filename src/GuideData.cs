/*
 * Indexes guide steps two ways. By row ID, a later duplicate replaces an earlier one; by GuideID,
 * the first row seen is kept. Init must run before GetGuide or Count, and initok reports whether
 * it has.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 引导总数据文件，所有引导的静态数据
/// </summary>
[System.Serializable]
public class GuideData : ScriptableObject
{
	public GuideItem[] data;
	
	Dictionary<int,GuideItem> _guideList;
	
	[System.NonSerialized]
	[System.Xml.Serialization.XmlIgnore]
	public Dictionary<int, GuideItem> guideIDList;

    public void Init()
    {
        _guideList = new Dictionary<int, GuideItem>();
        guideIDList = new Dictionary<int, GuideItem>();
        int Count = data.Length;
        for (int i = 0; i < Count; i++)
        {
            GuideItem item = data[i];
            _guideList[item.ID] = item;
            if (!guideIDList.ContainsKey(item.GuideID))
                guideIDList[item.GuideID] = item;
        }
    }

	public bool initok
	{ get { return _guideList != null; } }

	public GuideItem GetGuide(int id)
	{
		if(_guideList.ContainsKey(id))
			return _guideList[id];
		return null;
	}
	
	public int Count
	{ get { return _guideList.Count;} }
	
}
