/*
 * Stacks the text lines of one activity notice as cloned labels, adds the notice's reward row when
 * it has bag items, and places a divider line under the result. height ends as the positive
 * distance from the parent origin down to the bottom of the block, which ActivityShowUI uses to
 * place the next block.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class InfoShowUI : MonoBehaviour 
{
    public ActivityLabelUI labelUI;
    public GameObject parent;
    public ActivityRewardsUI rewards;
    public GameObject liner;

    List<ActivityLabelUI> _labelUI;
    public  float height;
	// Use this for initialization
	void Start () 
    {
        
	}

    /// <summary>
    /// h is the y of the first line, and each later line sits directly under the previous one by
    /// that label's height. Example: h = -30 with two 40-high labels gives y = -30 and -70 and a
    /// bottom of -110. With rewards, the row goes at y = -165 and height becomes 230; without them,
    /// height is 110.
    /// </summary>
    public void SetInfo(List<string> str, float h, ActiveNoteItem item)
    {
        height = 0;
        int i = 0;
        _labelUI = new List<ActivityLabelUI>();
        labelUI.gameObject.SetActive(true);
        foreach(string s in str)
        {
            GameObject _obj = PrefabHelper.InstantiatePrefab(labelUI.gameObject, parent);
            ActivityLabelUI cog = _obj.GetComponent<ActivityLabelUI>();
            cog.SetInfo(s, null);
            _labelUI.Add(cog);
            if (i > 0)
            {
                cog.transform.localPosition = _labelUI[i - 1].transform.localPosition - new Vector3(0, _labelUI[i - 1].height(), 0);
            }
            else
            {
                cog.transform.localPosition = new Vector3(0, h, 0);
            }
            // Only the last label's value survives: its bottom edge, still negative at this point.
            // With no lines, height stays 0.
            if (i + 1 == str.Count) height = cog.transform.localPosition.y - cog.height();
            else height = -cog.transform.localPosition.y;
            i++;
        }
        labelUI.gameObject.SetActive(false);
        
        if (item.BagItems != null && item.BagItems.Count != 0)
        {
            rewards.SetInfo(item);
            rewards.gameObject.SetActive(true);
            rewards.transform.localPosition = new Vector3(585, height-55, 0);
            height = -rewards.transform.localPosition.y + 65;
        }
        else
        {
            rewards.gameObject.SetActive(false);
            height = -height;
        }
        
        liner.transform.localPosition = new Vector3(270, -height, 0);
    }
}
