/*
 * Lays out list items in a row or column at fixed spacing by setting each transform's local
 * position; the three overloads differ only in item type, and the chat overload also refreshes the
 * scroll view's scrollbars.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewHelper
{
	public static void GridRePosition(List<UIChatItem> items, UIGrid.Arrangement arrangement, int space, UIScrollView drag, bool hideInactive)
	{
		float totalWidth = 0f;
		float totalHeight = 0f;
		items.ForEach(delegate(UIChatItem item)
		{
			ViewHelper.SetGrid(item.go().transform, arrangement, space, hideInactive, ref totalWidth, ref totalHeight, (float)item.width(), (float)item.height());
		});
		if (drag != null)
		{
			drag.UpdateScrollbars(true);
		}
	}

	public static void GridRePosition(List<UIRaidItem> items, UIGrid.Arrangement arrangement, int space, bool hideInactive)
	{
		float totalWidth = 0f;
		float totalHeight = 0f;
		items.ForEach(delegate(UIRaidItem item)
		{
			ViewHelper.SetGrid(item.go().transform, arrangement, space, hideInactive, ref totalWidth, ref totalHeight, (float)item.width(), (float)item.height());
		});
	}

	public static void GridRePosition(List<HelpItemShowCog> items, UIGrid.Arrangement arrangement, int space, bool hideInactive = false)
	{
		float totalWidth = 0f;
		float totalHeight = 0f;
		items.ForEach(delegate(HelpItemShowCog item)
		{
			ViewHelper.SetGrid(item.transform, arrangement, space, hideInactive, ref totalWidth, ref totalHeight, (float)item.width(), (float)item.height());
		});
	}

	/// <summary>
	/// Horizontal places items at growing x, any other arrangement at y going down; both running
	/// totals advance for every placed item. Example, vertical: heights 40 and 60 with space 10
	/// give y 0 and -50. Inactive items are skipped only when hideInactive is set, and z is kept.
	/// </summary>
	private static void SetGrid(Transform t, UIGrid.Arrangement arrangement, int space, bool hideInactive, ref float totalWidth, ref float totalHeight, float width, float height)
	{
		if (NGUITools.GetActive(t.gameObject) || !hideInactive)
		{
			float z = t.localPosition.z;
			Vector3 localPosition = (arrangement != UIGrid.Arrangement.Horizontal) ? new Vector3(0f, totalHeight, z) : new Vector3(totalWidth, 0f, z);
			t.localPosition = localPosition;
			totalWidth += width + (float)space;
			totalHeight -= height + (float)space;
		}
	}

	public static void SetAshing(UIWidget widget)
	{
		// Darkens the widget to a grey with full alpha.
		widget.color = new Color(0.352f, 0.352f, 0.352f, 1f);
	}
}
