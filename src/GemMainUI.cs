/*
 * A tab container that holds the gem inlay and gem synthesis tabs. Each open resets nowTabIdx to 0
 * and shows that default tab before base opening completes. Enabling it sends a guide message, and
 * isOpen simply reports activeSelf.
 */
using UnityEngine;

public class GemMainUI : UITabControl
{
    public EquipEnchUI equipEnchUI;
    public GemSynthUI gemSynthUI;

    /// <summary>
    /// 获取仙符阁界面是否打开
    /// </summary>
    public bool isOpen{
        get{
            if (activeSelf)
            {
                return true;
            }
            return false;
        }
    }
    protected override void OnEnable() {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开仙符阁界面");
    }

    protected override void OnDisable() {
        base.OnDisable();
    }

    protected override void Awake() {
        base.Awake();
    }
    protected override void OnTryOpen(object[] objs, opencallback callback) {
        nowTabIdx = 0;
        ShowDefTab(delegate {
            base.OnTryOpen(objs, callback);
        });
    }
    public override void SetShow(bool bshow) 
    {
        base.SetShow(bshow);
    }
}
