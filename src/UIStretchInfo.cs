/*
 * Expands and collapses a panel. The open and close buttons swap visibility, the background is
 * resized, the info widget is shown or hidden, and onClick runs after each toggle.
 */
using UnityEngine;

public class UIStretchInfo : UIBase
{
    public UIWidget uiInfo;
    public GameObject btnOpen;
    public GameObject btnClose;
    public UIWidget uiBG;

    public Vector2 openP;
    public Vector2 endP;

    public OnBack onClick;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(btnOpen).onClick = (go) =>
        {
            SetStatus(true);

            if (onClick != null)
                onClick();
        };
        UIEventListener.Get(btnClose).onClick = (go) =>
        {
            SetStatus(false);

            if (onClick != null)
                onClick();
        };
    }

    public void SetStatus(bool isOpen)
    {
        if (isOpen)
            SetStatus(openP, btnClose, btnOpen, true);
        else
            SetStatus(endP, btnOpen, btnClose, false);
    }

    private void SetStatus(Vector2 position, GameObject showBtn, GameObject hideBtn, bool isShow)
    {
        showBtn.SetActive(true);
        hideBtn.SetActive(false);
        // The vector is the background size itself: an openP of (400, 300) makes it 400 wide and
        // 300 high.
        uiBG.width = (int)position.x;
        uiBG.height = (int)position.y;
        uiInfo.gameObject.SetActive(isShow);
    }
}
