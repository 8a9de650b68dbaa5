/*
 * Shows the server's activity notices as a scrolling list of collapsible panels, one panel per
 * dictionary group. Opening first shows a loading overlay and fetches the notices. Only on success
 * are the list and grouped dictionary copied in, the first group is marked as selected, and the
 * base open continues. Each enable then rebuilds the panels from that data, or shows the
 * empty-list tip instead. Every panel reports back when it finishes opening, so the other open
 * panels can be played back closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActivityNoteInfo : UIBase
{
    public ActivityShowUI itemShow;                        //UI单项
    public GameObject noteShowObj;                         //UI显示的父物体
    
    private string _selectItemDic;                         //选中活动的类型
    private ActiveNoteItem _selectHelpInfo;                //选中的活动提示

    public UIScrollView scrollView;                        //滚动条
    OnBack onBack;
    List<ActiveNoteItem> itemList = new List<ActiveNoteItem>();            //存放显示的游戏活动
    /// <summary>
    /// Activity notices grouped by key; each key becomes one ActivityShowUI panel holding that
    /// key's list.
    /// </summary>
    Dictionary<string, List<ActiveNoteItem>> itemDic = new Dictionary<string, List<ActiveNoteItem>>(); 
    List<ActivityShowUI> _noteshowlist = new List<ActivityShowUI>();       //UI游戏活动记录列表
    public GameObject label_Tips;                         //显示游戏活动类型，如限时狂欢

    protected override void Awake()
    {
        base.Awake();    
       
        itemShow.gameObject.SetActive(false); 
    }

    protected override void OnEnable()
    {
        base.OnEnable();     
        // The tip starts hidden and is shown only when no notices were loaded, whether the list is
        // null or empty.
        label_Tips.SetActive(false);
        //0 .数据检查，为空则删除
        if (itemList != null && itemList.Count != 0)
        {
            //1.显示游戏活动
              Refresh();   
        }   
        else
        {
            label_Tips.SetActive(true);
        }
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _selectHelpInfo = null;
    }

    void Refresh()
    {
        // Previous panels are destroyed first, so repeated enables do not stack duplicates. The
        // template is then made active only while cloning, so each clone starts active.
        DestroyItems();

        //1.生成游戏活动列表
        itemShow.gameObject.SetActive(true);

        int i = 0;
        foreach (string key in itemDic.Keys)
        {
            ActiveNoteItem Hitem = itemList[i];
            GameObject _obj = PrefabHelper.InstantiatePrefab(itemShow.gameObject, noteShowObj);
            ActivityShowUI noteshowUi = _obj.GetComponent<ActivityShowUI>();
            // Only the panel whose key equals the group picked in OnTryOpen starts opening. That
            // is the key enumerated first, and this loop visits the unchanged dictionary in the
            // same order.
            bool _isshow = _selectItemDic == key ? true : false;
            // The callback fires when this panel finishes opening. noteshowUi is declared inside
            // the loop body, so each closure captures and passes its own panel.
            noteshowUi.SetInfo(itemDic[key], _isshow, i, ()=> { OnChangeActivity(noteshowUi); });
            _noteshowlist.Add(noteshowUi);
            i++;
        }
        itemShow.gameObject.SetActive(false);

        // Puts the scroll view back at its starting position along y after the content was
        // rebuilt.
        scrollView.relativePositionOnReset.y = 0;
        scrollView.ResetPosition();
    }

    /// <summary>
    /// Called by a panel once it has opened. Each other panel still flagged open has its tween
    /// played, and that panel's finish handler then flips its flag to closed.
    /// </summary>
    void OnChangeActivity(ActivityShowUI cog)
    {
        foreach (ActivityShowUI obj in _noteshowlist)
        {
            if(cog != obj && obj.isopen)
            {
                obj.playTween.Play(true);
            }
        }
    }

    void DestroyItems()
    {
        //移除所有的UI游戏活动列表
        foreach (ActivityShowUI cog in _noteshowlist)
        {
           Destroy(cog.gameObject);
        }
        _noteshowlist.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // The loading overlay covers the fetch. base.OnTryOpen runs only inside the success
        // branch, so on failure the callback is never passed on and only an error message is
        // shown.
        UIAlter.Open();
        //0 .加载游戏活动列表
        ServerNoteInfo.GetActiveInfo((isSuccess) =>
        {
            if (isSuccess)
            {
                UIAlter.Close();

                itemList = ServerNoteInfo.activeListTips;
                itemDic = ServerNoteInfo.activeListTipsDic;

                //0 .选择显示组
                if (itemList != null && itemList.Count != 0)
                {
                    _selectHelpInfo = itemList[0];
                }
                if (itemDic != null && itemDic.Count != 0)
                {
                    // Takes just the first key enumerated as the selected group, then breaks out
                    // of the loop.
                    foreach (string key in itemDic.Keys)
                    {
                        _selectItemDic = key;
                        break;
                    }
                }
                base.OnTryOpen(objs, callback);
             
            }
            else
            {
                UIAlter.ShowInfo("加载失败，请检查网络是否连接正常");
            }
        });
    }
}
