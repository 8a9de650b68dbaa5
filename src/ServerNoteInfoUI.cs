/*
 * A panel that lists all server notes. OnTryOpen first asks serverNoteInfo to load the notes and
 * continues the base open only if loading succeeds; otherwise it shows a failure message. OnEnable
 * then rebuilds one ServerNoteItemShowCog per note in noteList from a hidden template. Each item
 * shows a title and text and, after the first, anchors itself to the bottom of the previous item,
 * so the list stacks by content height.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 服务器公告面板
/// </summary>
public class ServerNoteInfoUI : UIBase
{
    public ServerNoteItemShowCog itemShow;//公告显示区域
    public GameObject NoteShowObj;//公告显示区域
    public UIScrollView scrollView;//公告滚动区域
    
    private List<ServerNoteItemShowCog> _noteshowlist = new List<ServerNoteItemShowCog>();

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

    void Refresh()
    {
        List<ServerNoteItem> noteInfos = Global.GetInstance().serverNoteInfo.noteList;
        
        DestroyItems();
        
        itemShow.gameObject.SetActive(true);
        for (int i = 0; i < noteInfos.Count; i++)
        {
            ServerNoteItem info = noteInfos[i];
            
            GameObject obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, NoteShowObj);
            ServerNoteItemShowCog shw = obj.GetComponent<ServerNoteItemShowCog>();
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

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        Global.GetInstance().serverNoteInfo.LoadNote(MonoMainScene.mono, delegate(bool loadok)
            {
               // On failure, base.OnTryOpen is never reached, so the panel stays closed and
               // callback is not invoked.
               if(loadok)
                   base.OnTryOpen(objs, callback);
               else
                   UIAlter.ShowInfo("获取公告失败,请重新尝试");
            });

    }
}

public class ServerNoteItemShowCog : MonoBehaviour
{
    public UILabel title;//标题
    public UILabel info;//内容
    
    private ServerNoteItem _note;//公告
    private GameObject _privobj;

    public void SetInfo(ServerNoteItem note, GameObject privobj)
    {
        _note = note;
        _privobj = privobj;
        Refresh();
    }

    void Refresh()
    {
        title.text = _note.Title;
        info.text = _note.Info;

        if (_privobj != null)
        {
            // Items are cloned afresh on each rebuild, so each gets one anchor; the offset (6,
            // -40) puts it 40 units below and 6 to the right of the previous item's bottom edge.
            UIAnchor anchor = gameObject.AddComponent<UIAnchor>();
            anchor.container = _privobj;
            anchor.side = UIAnchor.Side.Bottom;
            anchor.pixelOffset.x = 6;
            anchor.pixelOffset.y = -40;
        }
        // Refits the collider to the widgets after the text is set.
        NGUITools.UpdateWidgetCollider(gameObject);
    }
}
