/*
 * Builds one guide object per configured guide ID and restores each one's progress from a server
 * string of "id:step" pairs joined by ';'. Guides that are not over are kept in a second list,
 * which level checks, target messages and Refresh work on. When progress changes, or the server's
 * entry count differs from the configured guides, every guide's state is sent back to the server.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GuideMgr 
{
    public GuideData guideData;

    private static GuideMgr _instance = null;

    public static GuideMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GuideMgr();
        }

        return _instance;
    }
    public bool initok { 	
		get{ return guideData!=null&&guideData.initok; }
	}
    /// <summary>
    /// Last user level checked. Starting at 0, the first Refresh runs a level check unless the user
    /// level is 0.
    /// </summary>
    private int _nowCheckLv=0;
    /// <summary>
    /// All guides created from guideData, in key order.
    /// </summary>
    List<BaseGuide> _guideList = new List<BaseGuide>();    
    /// <summary>
    /// Subset of _guideList whose IsOver is false. RefreshLeftGuide rebuilds it after any change.
    /// </summary>
    List<BaseGuide> _lifeGuide = new List<BaseGuide>();    

    public void CreateGuideInfo()
    {
        // Rebuilding from scratch drops any progress held before, so the server string that
        // follows is the only source of state.
        _guideList.Clear();
        foreach (int id in guideData.guideIDList.Keys)
        {
            BaseGuide guide= CreateGuide(id, guideData.guideIDList[id].FirstID);
            _guideList.Add(guide);           
        }        
    }
    BaseGuide CreateGuide(int id, int guidefirstid)
    {
        switch (id)
        {
            // Each known ID maps to its own guide type. Any other ID still gets a plain BaseGuide,
            // so every configured ID yields one guide.
            case 1: return new NewGameGuide(id, guidefirstid);
            case 2: return new DayRewardGuide(id, guidefirstid);
            case 3: return new MainTaskGuide(id, guidefirstid);
            case 4: return new SkillGuide(id, guidefirstid);
            case 5: return new CopyGuide(id, guidefirstid);
            case 6: return new EquipLvUpGuide(id, guidefirstid);
            case 7: return new PrayGuide(id, guidefirstid);
            case 8: return new CardEvolutionGuide(id, guidefirstid);
            case 9: return new ResetAptitudeGuide(id, guidefirstid);
            case 10: return new ArenaGuide(id, guidefirstid);
            case 11: return new BabelGuide(id, guidefirstid);
            case 12: return new StarGuide(id, guidefirstid);
            case 13: return new InnGuide(id, guidefirstid);
            case 14: return new SShopGuide(id, guidefirstid);
            case 15: return new WakeGuide(id, guidefirstid);
            case 16: return new GemGuide(id, guidefirstid);
            default:
                return new BaseGuide(id, guidefirstid);
        }
    }
    public void LoadNetGuideInfo(MonoBehaviour mono, OnFinish onFinish)
    {
        NetManager.GetGuideInfo(mono, (NetReceive receive) =>
        {

            if (receive.isComplate)
            {
                CreateGuideInfo();                                            
                // An empty body means the server has no progress, so the new default state is
                // uploaded and onFinish is passed on to that upload.
                if (receive.body.IsNull)
                {
                    UpdateGuideInfo(onFinish);
                    return;
                }

                string str = receive.body.strData;
                // For example, "1:1005;3:3002" sets guide 1 to step 1005 and guide 3 to step 3002.
                // Entries with no matching guide are ignored.
                string[] infos = str.Split(';');
                for (int i = 0; i < infos.Length; i++)
                {
                    string[] guideinfo = infos[i].Split(':');
                    int guideid = int.Parse(guideinfo[0]);
                    int newid = int.Parse(guideinfo[1]);
                    foreach (var guide in _guideList)
                    {
                        if (guide.GuideID == guideid)
                        {
                            guide.Init(guideid, newid);
                            break;
                        }
                    }
                }
                // Only counts are compared: if 16 guides are configured and 15 entries arrive, the
                // full state is uploaded again.
                if (infos.Length != _guideList.Count)
                {
                    UpdateGuideInfo(onFinish);
                }
                else
                {
                    RefreshLeftGuide();
                    onFinish(true);
                }
            }
            else
            {
                onFinish(false);
            }

        });
    }

    /// <summary>
    /// Does the same parsing as LoadNetGuideInfo, but from data already received and with no
    /// completion callback.
    /// </summary>
    public void InitGuide(MiniJsonData jsondata)
    {
        CreateGuideInfo();
        if (jsondata.IsNull)
        {
            UpdateGuideInfo(null);
            return;
        }

        string str = jsondata.strData;
        string[] infos = str.Split(';');
        for (int i = 0; i < infos.Length; i++)
        {
            string[] guideinfo = infos[i].Split(':');
            int guideid = int.Parse(guideinfo[0]);
            int newid = int.Parse(guideinfo[1]);
            foreach (var guide in _guideList)
            {
                if (guide.GuideID == guideid)
                {
                    guide.Init(guideid, newid);
                    break;
                }
            }
        }
        if (infos.Length != _guideList.Count)
        {
            UpdateGuideInfo(null);
        }
        else
        {
            RefreshLeftGuide();
        }
    }
    /// <summary>
    /// The live list is rebuilt first. The uploaded string still covers every guide in _guideList,
    /// finished ones included.
    /// </summary>
    public void UpdateGuideInfo(OnFinish onFinish)
    {
        RefreshLeftGuide();

        string str = string.Empty;
        foreach (var guide in _guideList)
        {
            if (str != string.Empty)
            {
                str +=";";
            }
            str += guide.ToNetString();    
        }

        // With no guides the callback reports success and no request is sent.
        if (str == string.Empty)
        {
            if (onFinish != null)
            {
                onFinish(true);
            }
            return;
        }

        NetManager.UpdateGuideInfo(MonoMainScene.mono, str, (NetReceive receive) =>
        {
            if (onFinish != null)
            {
                onFinish(receive.isComplate);
            }


        });
    }
    public void RefreshLeftGuide()
    {
        _lifeGuide.Clear();
        foreach (var guide in _guideList)
        {
            // Finished guides are left out so Refresh and target checks skip them.
            if (!guide.IsOver)
            {
                _lifeGuide.Add(guide);
            }
        }
    }
    public void Refresh()
    {       
        // The level check runs first because it can end guides and rebuild _lifeGuide before they
        // are refreshed.
        CheckUserLv();
        foreach (var guide in _lifeGuide)
        {            
            guide.Refresh();
        }
    }

    public void CheckUserLv()
    {
        // The work runs only when the level changes, so repeated Refresh calls at one level do
        // nothing here.
        if (Global.GetInstance().user.lv != _nowCheckLv)
        {
            _nowCheckLv = Global.GetInstance().user.lv;
            bool needsave = false;
            foreach (var item in _lifeGuide)
            {
                // Every live guide is checked, with no early exit, so several can end on one
                // level-up.
                if (item.CheckOverLvTry(_nowCheckLv))
                {
                    needsave = true;
                }
            }
            if (needsave)
            {
                RefreshLeftGuide();
                UpdateGuideInfo(null);
            }
        }
    }

    public void SendGuideMsg(string targht)
    {
        // Upload failure is only logged. Local guide state keeps whatever changed.
        CheckGuideTarght(targht, (isok) =>
        {
            if (!isok)
            {
                Trace.Log("新手引导同步服务器失败");
            }
        });
    }
    private static OnFinish zx;
    void CheckGuideTarght(string targht, OnFinish onFinish)
    {
        bool needsave = false;
        foreach (var guide in _lifeGuide)
        {
            // All live guides see the target, and the flag only records whether any of them
            // changed.
            if (guide.CheckGuideTarght(targht))
            {
                needsave = true;
            }            
        }
        if (needsave)
        {
            // The upload runs before Refresh, which rebuilds nothing here itself, because
            // UpdateGuideInfo has already refreshed _lifeGuide.
            UpdateGuideInfo(onFinish);
            Refresh();
        }
        else
        {
            onFinish(true);
        }
    }

    public void SetGuideInfo(int newid)
    {
        foreach (var guide in _guideList)
        {
            // Only the first unfinished guide that claims this ID is updated.
            if (!guide.IsOver&&guide.IsMe(newid))
            {           
                guide.SetNewID(newid);
                break;
            }
        }
        
    }

    /// <summary>
    /// Returns the guide with this ID whether or not it is over, or null if none is configured.
    /// </summary>
    public BaseGuide GetGuide(int id)
    {
        foreach (var guide in _guideList)
        {
            if (guide.GuideID == id)
            {
                return guide;
            }
        }
        return null;
    }
}
