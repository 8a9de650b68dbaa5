/*
 * A sweep confirmation dialog that shows today's remaining sweep count and adds a second button,
 * with its own callback, beside the base UIMessage action.
 */
using UnityEngine;

//扫荡提示
public class ClearCopyTips : UIMessage
{
    public UILabel clearCount;
    public GameObject clear5Btn;
    private OnBack onBack5;
    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(clear5Btn).onClick = OnClickClear5;
    }
    void OnClickClear5(GameObject obj)
    {
        // The second button's callback fires at most once per LoadClear; it is cleared after use,
        // so further clicks do nothing until the next load.
        if (onBack5 != null)
        {
            onBack5();
            onBack5 = null;
        }
    }
    public void LoadClear(int count, OnBack onBack, OnBack onBack5)
    {
        clearCount.text = "[4d2d09]今日剩余扫荡次数[-][FF0000] " + count + "[-]";
        this.onBack5 = onBack5;
        Load(string.Empty, onBack, true);
    }
}
