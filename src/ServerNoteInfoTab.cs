/*
 * A tab that lists the server notes of one category, showType, taken from the global
 * serverNoteInfo. Each time enabling finishes, the previous items are destroyed and one
 * ServerNoteItemShowCog is cloned per note from a hidden template. Each clone is anchored below
 * the one before, and the scroll view is reset.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 服务器公告界面
/// </summary>
public class ServerNoteInfoTab : UIBaseTab
{
    public E_ServerNote_Type showType;
    public ServerNoteItemShowCog itemShow;//公告显示区域
    public GameObject NoteShowObj;//公告显示区域
    public UIScrollView scrollView;//公告滚动区域
    
    private List<ServerNoteItemShowCog> _noteshowlist = new List<ServerNoteItemShowCog>();

    
    protected override void Awake()
    {
        base.Awake();
        itemShow.gameObject.SetActive(false);
    }

    protected override void OnEnabledFinish()
    {
        base.OnEnabledFinish();
        Refresh();
    }

    void Refresh()
    {
        List<ServerNoteItem> noteInfos = Global.GetInstance().serverNoteInfo.GetNotes(showType);
        
        DestroyItems();
        
        // The template is active only while cloning, so the clones come out active while the
        // template stays hidden.
        itemShow.gameObject.SetActive(true);
        for (int i = 0; i < noteInfos.Count; i++)
        {
            ServerNoteItem info = noteInfos[i];
            
            GameObject obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, NoteShowObj);
            ServerNoteItemShowCog shw = obj.GetComponent<ServerNoteItemShowCog>();
            // The first note gets no previous object and keeps the template's position; later ones
            // hang under the note before them.
            shw.SetInfo(info, i > 0 ?_noteshowlist[i - 1].gameObject : null);
            _noteshowlist.Add(shw);
        }
        itemShow.gameObject.SetActive(false);
        scrollView.SetResetPosition();
    }
    
    void DestroyItems()
    {
        foreach (ServerNoteItemShowCog pfShow in _noteshowlist)
        {
            Destroy(pfShow.gameObject);
        }
        _noteshowlist.Clear();
    }
}
