/*
 * Pages through pending guild join requests and lets the user accept or reject one, or clear them
 * all. Opening loads the applicants through GuildDataManager, shows the clear button only when
 * there are any, and builds the current page. Each answered request is removed locally and the
 * page is rebuilt. userGuild.ApplyNum is copied from the list after loading and on disable, then
 * the new-state badge is forced to refresh.
 */
using UnityEngine;
using System.Collections.Generic;

public class MemberRequestUI : UIList 
{
    public MemberRequestItemCog showItem;
    public UIGrid listShowGrid;
    public UILabel findText;
    public GameObject findClick;
    public GameObject refusalAllClick;
    public UIMessage uiMessage;
    public UIScrollView uiScrollView;
    List<MemberRequestItemCog> _showList = new List<MemberRequestItemCog>();
    List<GuildMember> _requestList = new List<GuildMember>();
    string title = "提示信息";
    string msgClearApply = "[4d2d09]是否确定清除所有的粉丝加入请求？ [-]";
    string msgApplyFans = "[4d2d09]是否同意该粉丝请求？ [-]";
    protected override void OnDisable()
    {
        base.OnDisable();
        Global.GetInstance().userGuild.ApplyNum = _requestList.Count;
        NewStateMgr.GetInstance().ForceRefresh();
    }
    public void Refresh()
    { 
        RefreshShowList();
    }
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Clear-all is rewired on every open; assigning onClick replaces the previous handler.
        UIEventListener.Get(refusalAllClick).onClick = ClearApply;
        UIAlter.Open();
        GuildDataManager.GetGuildMemberList(MonoMainScene.mono,true,(bool isfinish)=>{

            if (isfinish)
            {
                _requestList = GuildDataManager.fansApplyList;
                if (_requestList.Count > 0)
                {
                    refusalAllClick.SetActive(true);
                }
                else
                {
                    refusalAllClick.SetActive(false);
                }
                RefreshShowList();
                base.OnTryOpen(objs, callback);
                UIAlter.Close();
                Global.GetInstance().userGuild.ApplyNum = _requestList.Count;
                NewStateMgr.GetInstance().ForceRefresh();
            }
            else
                UIAlter.Open(UIAlter.AlterType.LoadFail);
        });
    }
    protected override void RefreshShowList()
    {
        // RefreshMaxPage and curPage come from the UIList base.
        RefreshMaxPage(_requestList.Count);
        
        DestroyItem();
        showItem.gameObject.SetActive(true);
        int startIndex = curPage * Global.MAX_PAGE_SHOW;
        int endIndex = startIndex + Global.MAX_PAGE_SHOW;
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i >= _requestList.Count)
                break;
            var member = _requestList[i];
            var item = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            var cog = item.GetComponent<MemberRequestItemCog>();
            cog.BeginMove(i);
            // cog is declared inside the loop, so each closure keeps its own row. Accept goes
            // through a confirmation dialog, while reject sends the request directly.
            cog.SetInfo(member,()=>{  ApplyFans(cog);},()=>{ ApplyFans(cog,false);});
            _showList.Add(cog);
            
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
        uiScrollView.ResetPosition();
    }
    public override void DestroyItem()
    {
        foreach (var each in _showList)
        {
            Destroy(each.gameObject);
        }
        _showList.Clear();
    }
    public void ClearApply(GameObject go)
    { 
         uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
         uiMessage.Load(title, msgClearApply, () => 
         {
             uiMessage.Close();
             UIAlter.Open();
             // Clear-all is sent as mode 2 with player id 0. Success requires strData to equal the
             // string "1"; then all rows, the list and the clear button are removed.
             NetManager.AgreeJoinGuild(MonoMainScene.mono, 2, 0, (receive) =>
             {
                 if (receive.isComplate && receive.body.strData == "1")
                 {
                     DestroyItem();
                     _requestList.Clear();
                     refusalAllClick.SetActive(false);
                     UIAlter.ShowInfo("操作成功");
                 }
                 else
                     UIAlter.Open(UIAlter.AlterType.LoadFail);
             });
         }, true);
    }

    /// <summary>
    /// Public entry for accepting: it asks for confirmation first, then sends the accept.
    /// </summary>
    public void ApplyFans(MemberRequestItemCog item)
    {
        uiMessage.labMessage.pivot = UIWidget.Pivot.Center;
        uiMessage.Load(title, msgApplyFans, () =>
        {
            uiMessage.Close();
            ApplyFans(item,true);
        }, true);
    }

    void ApplyFans(MemberRequestItemCog item,bool isApply)
    { 
         UIAlter.Open();
         // isApply maps to mode 1 (accept) or 0 (reject), keyed by the applicant's player id.
         NetManager.AgreeJoinGuild(MonoMainScene.mono, isApply?1:0, item._user.playerid, (receive) =>
         {
             if (receive.isComplate && receive.body.strData == "1")
             {
               
                 _requestList.Remove(item._user);
                 // After a successful answer, the cached fansList is emptied and the current page
                 // is rebuilt from the shortened list.
                 GuildDataManager.fansList.Clear();
                 Refresh();  
                 UIAlter.ShowInfo("操作成功");
             }
             else
                 UIAlter.Open(UIAlter.AlterType.LoadFail);
         });
    }
    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
    }
}
