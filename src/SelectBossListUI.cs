/*
 * Lists the bosses a guild can open, one page at a time, cloned from a template row. The boss list
 * is fetched from the server once and cached on Global.bossList, and later opens reuse it without
 * a request. Selecting a boss sends an open request. On success it stores the returned boss info
 * on the guild, deducts the boss's cost locally and hides the guild function panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectBossListUI : UIList
{
    public OpenBossItemCog showItem;
    public UIGrid listShowGrid;

    public UIBaseTab tab;
    public GuildFunMainUI mainUI;


    public UIBG bg;

    protected override void Awake()
    {
        base.Awake();

        tab.OnTabEnable = OnTabEnabled;
        tab.OnTabDisable = OnTabDisabled;
    }

    void OnTabEnabled()
    {
        bg.helpType = E_GameHelpType.GuildCopy;
    }


    void OnTabDisabled()
    {
    }


    List<OpenBossItemCog> _showList = new List<OpenBossItemCog>();

    List<GuildOpenBossItem> _bossList = new List<GuildOpenBossItem>();

    public void Refresh()
    {
        RefreshShowList();
    }

    /// <summary>
    /// No local exp check is made before the request, so the server result decides. On success the
    /// guild's BossInfo is rebuilt from the response, which makes rows built later show this boss
    /// as open.
    /// </summary>
    public void OnSelectBoss(GuildOpenBossItem boss)
    {
        UIAlter.Open();
        NetManager.GuildOpenBoss(MonoMainScene.mono, boss.ID, (receive) =>
        {
            if (receive.isComplate)
            {
                Global.GetInstance().userGuild.DeserializeBossInfo(receive.body);

                Global.GetInstance().userGuild.Exp -= boss.NeedExp;

                UIAlter.ShowInfo("开启BOSS成功");

                mainUI.SetShow(false);
            }
            else
            {
                UIAlter.ShowInfo("开启BOSS失败");
            }
        });
    }

    protected override void RefreshShowList()
    {
        RefreshMaxPage(_bossList.Count);

        DestroyItem();

        showItem.gameObject.SetActive(true);
        // Page p shows indices from p*MAX_PAGE_SHOW up to, but not including, (p+1)*MAX_PAGE_SHOW,
        // cut at the end of the list.
        int idx = curPage * Global.MAX_PAGE_SHOW;
        for (int i = idx + Global.MAX_PAGE_SHOW, index = idx; index < i; index++)
        {
            if (index >= _bossList.Count) break;

            GuildOpenBossItem showData = _bossList[index];

            GameObject prefab = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            OpenBossItemCog itemCog = prefab.GetComponent<OpenBossItemCog>();
            itemCog.BeginMove(index);
            itemCog.SetInfo(showData);

            _showList.Add(itemCog);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
    }


    public override void DestroyItem()
    {
        foreach (var pair in _showList)
        {
            Destroy(pair.gameObject);
        }
        _showList.Clear();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // The cache is used only when both Global.bossList and its inner list are non-null.
        if (Global.GetInstance().bossList != null && Global.GetInstance().bossList.bossList != null)
        {
            _bossList = Global.GetInstance().bossList.bossList;
            Refresh();
            base.OnTryOpen(objs, callback);
        }
        else
        {
            UIAlter.Open();

            NetManager.GetGuildOpenBossList(MonoMainScene.mono, (receive) =>
            {
                if (receive.isComplate)
                {
                    UIAlter.Close();

                    // The fetched list is stored globally before being read back, so the next open
                    // takes the cached branch.
                    Global.GetInstance().bossList = new GuildOpenBossList();
                    Global.GetInstance().bossList.Deserialize(receive.body.listData);

                    _bossList = Global.GetInstance().bossList.bossList;
                    Refresh();
                    base.OnTryOpen(objs, callback);
                }
                else
                    UIAlter.OpenFail();
            });
        }
    }



    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
    }
}
