/*
 * Component that pairs a chapter map UI with a previous or next scroll direction for a chapter
 * arrow.
 */
using UnityEngine;

public class CopyChapterClick : MonoBehaviour 
{
    public enum ClickType
    {
        Priv,//往前一张地图
        Next//往后一张地图
    }
    public CopyChapterMapUI mainui;
    public ClickType type = ClickType.Next;//该图标点击后,会滚到哪里

	void Start () 
    {
	
	}
    void OnClick()
    {
    }

}
