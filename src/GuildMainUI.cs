/*
 * Wraps the recommended guild list. Opening this panel waits until the list has opened, showing or
 * hiding passes straight through to the list, and isOpen reports whether the list object is
 * active. Enabling the panel also sends a guide message.
 */
using UnityEngine;


public class GuildMainUI : UIBase
{
    public RecomGuildList reFansList;

    public bool isOpen
    {
        get
        {
            if (reFansList.activeSelf)
            {
                return true;
            }
            return false;
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        GuideMgr.GetInstance().SendGuideMsg("打开明星界面");
    }

    protected override void Awake()
    {
        base.Awake();

    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        reFansList.TryOpen(new object[1], (ui) =>
        {
            base.OnTryOpen(objs, callback);
        });
    }

    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
        reFansList.SetShow(bshow);
    }

}
