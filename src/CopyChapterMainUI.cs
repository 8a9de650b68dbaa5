/*
 * Chooses the tab the copy chapter window opens on, then opens it once that tab is shown. A
 * remembered level or copy picks tab 1 for active copies, else 0.
 */
using UnityEngine;

public class CopyChapterMainUI : UITabControl
{
    public CopyChapterMapUI copyChapterMapUI;
    public ActiveCopyUI activeCopyUI;

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // An explicit index wins, and it must be a boxed int. Each remembered selection is cleared
        // once used, so later opens fall back to tab 0.
        if (objs[0] != null)
        {
            DefTabShow = (int)objs[0];
            Global.GetInstance().usercopy.lastCopyLevel = null;
            Global.GetInstance().usercopy.selectcopy = null;
        }
        else if (Global.GetInstance().usercopy.lastCopyLevel != null)
        {
            DefTabShow = Global.GetInstance().usercopy.lastCopyLevel.father.IsActiveCopy ? 1 : 0;
            Global.GetInstance().usercopy.lastCopyLevel = null;
        }
        else if (Global.GetInstance().usercopy.selectcopy != null)
        {
            DefTabShow = Global.GetInstance().usercopy.selectcopy.IsActiveCopy ? 1 : 0;
            Global.GetInstance().usercopy.selectcopy = null;
        }
        else
        {
            DefTabShow = 0;
        }

        ShowDefTab(() => 
        { 
            base.OnTryOpen(objs, callback);
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        activeCopyUI.Clear();
    }
}
