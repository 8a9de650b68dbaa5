/*
 * Fetches the guild's skills from the server when opened and shows one page of them as
 * GuildSkillItemCog rows cloned from a template. The base open continues only after a successful
 * fetch, and a failure calls UIAlter.OpenFail instead. Disabling the tab clears the skill list
 * reference and destroys the rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildSkillUI : UIList
{
    public GuildSkillItemCog showItem;

    public UIGrid listShowGrid;

    public UILabel skillNum;

    public UIBaseTab tab;

    public UIBG bg;



    protected override void Awake()
    {
        base.Awake();

        tab.OnTabEnable = OnTabEnabled;
        tab.OnTabDisable = OnTabDisabled;
    }


    void OnTabEnabled()
    {
        bg.helpType = E_GameHelpType.GuildSkill;
    }


    void OnTabDisabled()
    {
        // This sets the list to null rather than emptying it. RefreshShowList reads
        // _skillList.Count, so it must not run before OnTryOpen assigns a new list.
        _skillList = null;
        DestroyItem();
    }


    List<GuildSkillItemCog> _showList = new List<GuildSkillItemCog>();

    List<GuildSkill> _skillList = new List<GuildSkill>();



    public void Refresh()
    {
        RefreshShowList();
    }



    protected override void RefreshShowList()
    {
        RefreshMaxPage(_skillList.Count);

        skillNum.text = _skillList.Count.ToString();

        DestroyItem();

        // The template is active only while cloning, so each copy starts active, and it is hidden
        // again afterwards.
        showItem.gameObject.SetActive(true);
        // Shows indices from curPage*MAX_PAGE_SHOW up to the next page's start, stopping at the
        // end of the list. With 6 per page, page 2 covers indices 12 to 17.
        int idx = curPage * Global.MAX_PAGE_SHOW;
        for (int i = idx + Global.MAX_PAGE_SHOW, index = idx; index < i; index++)
        {
            if (index >= _skillList.Count) break;

            GuildSkill showData = _skillList[index];

            GameObject prefab = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            GuildSkillItemCog itemCog = prefab.GetComponent<GuildSkillItemCog>();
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
        UIAlter.Open();

        NetManager.GetGuildSkills(MonoMainScene.mono, (receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();

                GuildSkillList list = new GuildSkillList();
                list.Deserialize(receive.body.listData);

                // The fetched list replaces the old one before Refresh, so the count label and
                // rows reflect this response.
                _skillList = list.skillList;
                Refresh();

                base.OnTryOpen(objs, callback);
            }
            else
                UIAlter.OpenFail();
        });
    }

    public override void SetShow(bool bshow)
    {
        base.SetShow(bshow);
    }
}
