/*
 * HelpShowCog shows one help entry: a title and one HelpItemShowCog line per note, cloned from a
 * hidden template into a UITable. After the table lays the lines out, the background is resized to
 * reach the last line, and playTween expands the entry when it is opened. HelpItemShowCog only
 * sets its label text and reports the label's size.
 */
using UnityEngine;
using System.Collections.Generic;

public class HelpItemShowCog : MonoBehaviour {
    
    public UILabel info;//内容
    
	public void SetInfo(string note, GameObject privobj){
        info.text = note;
        Refresh();
    }

    public int height()
    {
        return info.height;
    }

    public int width()
    {
        return info.width;
    }
	
    private void Refresh(){

    }
}

/// <summary>
/// 玩法帮助道具
/// </summary>
public class HelpShowCog : MonoBehaviour
{
    public UILabel title;//标题
    public HelpItemShowCog itemShow;
    public GameObject itemShowObj;
    public GameObject infoShowObj;
    public UITable table;
    public UISprite bg;
    
    public UIPlayTween playTween;
    
    private GameHelpItem _helpNote;//帮助
    
    private List<HelpItemShowCog> _noteshowlist = new List<HelpItemShowCog>();

    void Start()
    {
        // Refits the collider of infoShowObj after the tween ends, so its clickable area matches
        // the new size.
        playTween.onFinished.Add(new EventDelegate(delegate()
        {
            NGUITools.UpdateWidgetCollider(infoShowObj);
        }));
        
        table.onReposition = delegate()
        {
            HelpItemShowCog last = _noteshowlist[_noteshowlist.Count - 1];
            
            // Fits the background to the last line, adding 40 above plus its depth and its height;
            // for example, y = -120 and height 30 give 190.
            bg.height = 40 - (int)last.transform.localPosition.y + last.info.height;
        };
    }
	
    public void SetInfo(GameHelpItem helpnote, bool opening)
    {
        _helpNote = helpnote;
        Refresh();
        
        if (opening)
        {
            playTween.Play(true);
        }
    }
	
    void Refresh()
    {
        DestroyItems();
        
        title.text = _helpNote.Title;
        
        string[] notes = _helpNote.Notes;
        
        itemShow.gameObject.SetActive(true);
        for (int i = 0; i < notes.Length; i++)
        {
            string note = notes[i];
            
            GameObject obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, itemShowObj);
            HelpItemShowCog shw = obj.GetComponent<HelpItemShowCog>();
            shw.SetInfo(note, i > 0 ?_noteshowlist[i - 1].gameObject : null);
            _noteshowlist.Add(shw);
        }
        itemShow.gameObject.SetActive(false);
        // The table repositions on its next update, which runs onReposition and resizes the
        // background.
        table.repositionNow = true;
    }
	
    void DestroyItems()
    {
        foreach (HelpItemShowCog pfShow in _noteshowlist)
        {
            Destroy(pfShow.gameObject);
        }
        _noteshowlist.Clear();
    }
}
