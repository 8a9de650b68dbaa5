/*
 * Shows the user's flower count, read again from the global user each time the panel is enabled.
 */
using UnityEngine;

/// <summary>
/// 鲜花信息面板
/// </summary>
public class FlowerInfoUI : UIBase
{
    public UILabel flowerCount;

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    void Refresh()
    {
        flowerCount.text = Global.GetInstance().user.flowernum.ToString();
    }
}
