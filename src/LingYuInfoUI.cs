/*
 * Shows the user's lingYuPoint total, read again from the global user each time the panel is
 * enabled.
 */
using UnityEngine;

/// <summary>
/// 灵玉信息面板
/// </summary>
public class LingYuInfoUI : UIBase
{
    public UILabel lingYuCount;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    void Refresh()
    {
        lingYuCount.text = Global.GetInstance().user.lingYuPoint.ToString();
    }
}
