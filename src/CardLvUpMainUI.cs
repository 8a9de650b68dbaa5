/*
 * Container window for card upgrading. Opening hides both pickers, opens EditCardUI with the same
 * arguments, and finishes its own open only inside that tab's callback. Disabling clears
 * EditCardUI's info and forces a NewStateMgr refresh.
 */
using UnityEngine;

public class CardLvUpMainUI : UIBase
{
    public EditCardUI editCardUI;
    public SelectCardUI selectCardUI;
    public SelectEvolutionEquipUI selectECardUI;
    protected override void Awake()
    {
        base.Awake();
        
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        GuideMgr.GetInstance().SendGuideMsg("打开修仙坛界面");
        
    }
    protected override void OnDisable()
    {
        editCardUI.ClearInfo();
        base.OnDisable();
        NewStateMgr.GetInstance().ForceRefresh(MonoMainScene.mono);
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        selectCardUI.SetShow(false);
        selectECardUI.SetShow(false);
        editCardUI.TryOpen(objs, (ui) =>
        {
            ui.SetShow(true);
            base.OnTryOpen(objs, callback);
        });
    }

    public override void SetShow(bool bshow)
    {
        gameObject.SetActive(bshow);
    }
    /// <summary>
    /// Tracks whether the GameObject is active, which SetShow controls directly.
    /// </summary>
    public bool isOpen { get { return this.activeSelf; } }
}
