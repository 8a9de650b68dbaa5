/*
 * Renders one collapsible activity panel: a title taken from the first notice of its group and,
 * below it, one InfoShowUI block per notice stacked downward. Expanding and collapsing are driven
 * by a UIPlayTween. Its finish handler flips the open flag, turns the click collider off while
 * open, and invokes the owner's callback after an open completes. SetInfo is expected to run once
 * per instance, because block placement indexes into infoShowList assuming it holds only this
 * group's blocks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class ActivityShowUI : MonoBehaviour 
{
    public UILabel title;                                      //活动标题
    public ActivityLabelUI itemShow;                           //活动
    public ActivityRewardsUI rewards;                          //奖励
    public GameObject itemShowObj;                             //活动 父物体
    public GameObject infoShowObj;                             //活动详情 父物体
    public UITable table;                                      //第一个tab的table
    public UISprite bg;                                        //UI背景
    public UIPlayTween playTween;                              //播放动画
    public InfoShowUI infoShowUI;                              //活动详情精灵

    ActiveNoteItem _activityNote;                             //活动信息
    bool _isopen = false;                                     //活动是否开启
    OnBack _onBack;                                           //回调

    public int index;                                         //活动列表中的第几个
    float _height = 0;                                       //记录活动的总高度
    
    List<ActivityLabelUI> _noteshowlist = new List<ActivityLabelUI>();       //游戏活动记录列表
    public List<ActiveNoteItem> _notesList = new List<ActiveNoteItem>();

    List<InfoShowUI> infoShowList = new List<InfoShowUI>();

    /// <summary>
    /// Setting the flag also disables the tween's click collider while open, so an open panel
    /// cannot be clicked directly again.
    /// </summary>
    public bool isopen
    {
        get { return _isopen; }
        set { 
            _isopen = value; 
            playTween.collider.enabled = !_isopen;
        }
    }
    // Use this for initialization
	void Start () 
    {
        // Every completed tween toggles the state, so the flag matches the panel only while each
        // play is one open or one close. _onBack runs only after an open.
        playTween.onFinished.Add(new EventDelegate(() =>
            {
                 _isopen = !_isopen;
                 playTween.collider.enabled = !_isopen;

                 NGUITools.UpdateWidgetCollider(infoShowObj);
                 if (_onBack != null && _isopen)
                 {
                     _onBack();
                 }
            }));

        // After each table reposition, the background height is reset to the recorded total
        // without the 20-unit margin that Refresh2 adds.
        table.onReposition = () =>
        {
            bg.height = (int)_height;
        };
    }

    public void SetInfo(List<ActiveNoteItem> notesList, bool opening, int index, OnBack onBack)
    {
        this._notesList = notesList;
        _onBack = onBack;
        this.index = index;
        Refresh2();
        // To start expanded, the flag is forced to closed and the tween is played. The finish
        // handler then sets the flag open and calls onBack.
        if (opening)
        {
            isopen = false;
            playTween.Play(true);
        }
    }
    
    void Refresh2()
    {
        _height = 0;
        title.text = _notesList[0].Title;
        infoShowUI.gameObject.SetActive(true);
        for (int i = 0; i < _notesList.Count; i++)
        {
            string[] strs = _notesList[i].Notes;
            List<string> list = new List<string>();
            // Only the first notice gets a leading line with its start and end time, formatted as
            // month.day hour:minute.
            if (i == 0)
            {
                string s = "活动时间：【" + _notesList[0].StartTime.ToString("MM.dd HH:mm") + "】 至 【" + _notesList[0].EndTime.ToString("MM.dd HH:mm") + "】";
                list.Add(s);
            }
            
            for (int j = 0; j < strs.Length; j++)
            {
                list.Add(strs[j]);
            }
            GameObject _obj = PrefabHelper.InstantiatePrefab(infoShowUI.gameObject, infoShowObj);
            InfoShowUI item = _obj.GetComponent<InfoShowUI>();
            // Each later block starts 35 units below the bottom of the previous one, because
            // InfoShowUI.height is the positive distance down to that bottom. Example: a previous
            // height of 110 gives a start y of -145.
            if (i > 0)
            { 
                item.SetInfo(list, -infoShowList[i - 1].height - 35, _notesList[i]);
            }
            else
            {
                item.SetInfo(list, -30, _notesList[i]);
            }
            // Only the last block's height is kept. Each block's height is measured from the
            // shared origin, so this value is the full depth of the stack.
            if (i + 1 == _notesList.Count) _height = item.height;
            infoShowList.Add(item);
        }

        // The background covers the stack plus a 20-unit margin.
        bg.height = (int)_height + 20;
        itemShow.gameObject.SetActive(false);
        infoShowUI.gameObject.SetActive(false);
        table.repositionNow = true;
    }

    void DestroyItems()
    {
        //移除所有的UI游戏活动列表
        foreach (ActivityLabelUI cog in _noteshowlist)
        {
            Destroy(cog.gameObject);
        }
        _noteshowlist.Clear();
    }
}
