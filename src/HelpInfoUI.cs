/*
 * Lists every game help entry as an expandable HelpShowCog, with one entry optionally opened.
 * OnTryOpen reads the help data and a selection index before the base open runs. OnEnable then
 * rebuilds the list from a hidden template and scrolls so the opened entry is in view, and
 * OnDisable forgets the selection.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩法帮助面板
/// </summary>
public class HelpInfoUI : UIBase
{
    public HelpShowCog itemShow;//公告显示区域
    public GameObject noteShowObj;//公告显示区域
    public UIScrollView scrollView;//公告滚动区域
    
    private GameHelpData _helpData;
    
    private GameHelpItem _selectHelpInfo;
    
    private List<HelpShowCog> _noteshowlist = new List<HelpShowCog>();

    protected override void Awake()
    {
        base.Awake();
        itemShow.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _selectHelpInfo = null;
    }

    void Refresh()
    {
        DestroyItems();
        
        // _helpData is set only in OnTryOpen, so the panel must be opened through it before it is
        // enabled.
        GameHelpItem[] infolist = _helpData.data;
        
        // The template is active only while cloning, so the clones come out active while the
        // template stays hidden.
        itemShow.gameObject.SetActive(true);
        
        int indx = 0;
        for (int i = 0; i < infolist.Length; i++)
        {
            GameHelpItem info = infolist[i];
            
            GameObject obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, noteShowObj);
            
            HelpShowCog shw = obj.GetComponent<HelpShowCog>();
            bool opening = info == _selectHelpInfo;
            shw.SetInfo(info, opening);
            
            if (opening)
            {
                indx = i;
            }
            
            _noteshowlist.Add(shw);
        }
        itemShow.gameObject.SetActive(false);
        
        // The scroll position is the opened entry's share of the list: entry 4 of 10 gives 0.4,
        // and with no selection it is 0, the top.
        scrollView.relativePositionOnReset.y = (float)indx / (float)_noteshowlist.Count;
        scrollView.ResetPosition();
    }
    
    void DestroyItems()
    {
        foreach (HelpShowCog pfShow in _noteshowlist)
        {
            Destroy(pfShow.gameObject);
        }
        _noteshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _helpData = Global.GetInstance().gameHelpData;
        
        // objs[0] must be a boxed int. It is 1-based, so 3 selects data[2], and 0 or less selects
        // nothing.
        int indx = (int)objs[0];
        if(indx > 0)
        {
            _selectHelpInfo = _helpData.data[indx - 1];
        }
        
        base.OnTryOpen(objs, callback);
    }
}
