/*
 * Shows the guild member list one page at a time as cloned MemberItemCog rows, and handles the
 * worship and settle flows those rows trigger. Opening fetches the list, derives IsManager from
 * the player's own entry and builds the first page. Each rebuild destroys the previous clones, so
 * _showList holds only the current page's rows. Returning from a member's details re-sorts the fan
 * list and rebuilds the page.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MemberListShowUI : UIList
{
    public MemberItemCog showItem;
    public UIGrid listShowGrid;
    /// <summary>
    /// Holds the clones of showItem for the current page. The template is never added, so
    /// DestroyItem leaves it intact.
    /// </summary>
    private List<MemberItemCog> _showList = new List<MemberItemCog>();
    List<GuildMember> _memberList = new List<GuildMember>();
    public MemberInfoUI uiMemberInfo;
    public UIScrollView uiScrollView;
    public UIMessage uiMessage;

    public bool IsManager;

    public void Refresh()
    {
        RefreshShowList();
    }

    protected override void RefreshShowList()
    {
        RefreshMaxPage(_memberList.Count);

        DestroyItem();
        // The template is active only while cloning, so the copies start active. It is switched
        // off again after the loop.
        showItem.gameObject.SetActive(true);

        // Page window: with MAX_PAGE_SHOW 10 and curPage 2 the rows are indexes 20 to 29. The loop
        // stops early when the list is shorter.
        int startIndex = curPage * Global.MAX_PAGE_SHOW;
        int endIndex = startIndex + Global.MAX_PAGE_SHOW;
        for (int i = startIndex; i < endIndex; i++)
        {
            if (i >= _memberList.Count)
                break;

            var member = _memberList[i];
            GameObject itemLink = PrefabHelper.InstantiatePrefab(showItem.gameObject, listShowGrid.gameObject);
            var script = itemLink.GetComponent<MemberItemCog>();
            script.BeginMove(i);
            script.SetInfo(member, IsManager, () =>
            {
                uiMemberInfo.Load(member, () =>
                {
                    GuildDataManager.SortFanList();
                    RefreshShowList();
                });
            }, (isWorship) =>
            {
                AppWorship(member, isWorship);
            });
            _showList.Add(script);
        }
        showItem.gameObject.SetActive(false);
        listShowGrid.repositionNow = true;
        uiScrollView.ResetPosition();
    }

    /// <summary>
    /// isWorship true worships the given member. False settles the silver the player earned by
    /// being worshipped.
    /// </summary>
    private void AppWorship(GuildMember member, bool isWorship)
    {
        var guild = Global.GetInstance().userGuild;
        if (isWorship)
        {
            uiMessage.Load(string.Format("[4d2d09]花费 [ff3600]{0}[-] 银两崇拜 [ff3600]{1}[-]，可获得 [ff3600]{2}[-] 体力（剩余崇拜次数 [ff3600]{3}[-]）[-]", guild.WorshipSilver, member.playername, guild.WorshipStam, guild.WorshipCount), () =>
            {
                // Money is checked only after the player confirms. If it is short, the dialog
                // closes and the silver purchase opens instead of the request.
                if (Global.GetInstance().user.money < guild.WorshipSilver)
                {
                    uiMessage.Close(() =>
                    {
                        InfoUIHelper.BuySilver(null);
                    });
                    return;
                }
                uiMessage.Close();
                UIAlter.Open();
                GuildDataManager.GuildWorship(MonoMainScene.mono, member.PlayerID, (suc) =>
                {
                    if (suc)
                    {
                        UIAlter.ShowInfo("[FFF799]获得体力 [00FF00]" + guild.WorshipStam + "[-] 点[-]");
                        // When the last worship is used, the page is rebuilt so every row re-runs
                        // SetWorship, which hides the button once WorshipCount is 0.
                        if (guild.WorshipCount == 0)
                            RefreshShowList();
                    }
                    else
                        UIAlter.OpenFail();
                });
            }, true);
        }
        else
        {
            UIAlter.Open();
            // This first request, with false, only loads the pending count and silver for the
            // confirmation text. The second, with true, performs the settlement and is skipped
            // when BeWsCount is 0.
            GuildDataManager.GetGuildWorship(MonoMainScene.mono, false, (suc) =>
            {
                if (suc)
                {
                    UIAlter.Close();
                    uiMessage.Load(string.Format("[4d2d09]目前已被崇拜 [ff3600]{0}[-] 次，可获得 [ff3600]{1}[-] 银币，是否进行结算？[-]", guild.BeWsCount, guild.BeWsSilver), () =>
                    {
                        uiMessage.Close();
                        if (guild.BeWsCount != 0)
                        {
                            UIAlter.Open();
                            GuildDataManager.GetGuildWorship(MonoMainScene.mono, true, (suc1) =>
                            {
                                if (suc1)
                                {
                                    UIAlter.ShowInfo("[FFF799]获得银币 [00FF00]" + guild.BeWsSilver + "[-][-]");
                                }
                                else
                                    UIAlter.OpenFail();
                            });
                        }
                    }, true);
                }
                else
                    UIAlter.OpenFail();
            });
        }
    }

    public override void DestroyItem()
    {
        foreach (MemberItemCog item in _showList)
        {
            Destroy(item.gameObject);
        }
        _showList.Clear();
    }
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        GuildDataManager.GetGuildMemberList(MonoMainScene.mono, false, (isfinish) =>
        {
            if (isfinish)
            {
                _memberList = GuildDataManager.fansList;
                // The flag is reset before the scan. The player counts as a manager when their own
                // entry holds any job other than None and Normal.
                IsManager = false;
                foreach (var i in _memberList)
                {
                    if (i.playerid == Global.GetInstance().user.playerid && i.guildJob != GuildJobType.None && i.guildJob != GuildJobType.Normal)
                        IsManager = true;
                }

                RefreshShowList();
                // The base opening runs only after the list has loaded, so a failed request leaves
                // the panel unopened.
                base.OnTryOpen(objs, callback);
            }
            else
            {
                UIAlter.OpenFail();
            }
        });
    }

    /// <summary>
    /// Orders members by guildJob descending, then online members first, then higher level, then
    /// higher battle ranking.
    /// </summary>
    private static int SortMember(GuildMember gm1, GuildMember gm2)
    {
        if (gm1.guildJob > gm2.guildJob)
            return -1;
        if (gm1.guildJob < gm2.guildJob)
            return 1;

        if (gm1.online == true)
            return -1;
        if (gm2.online == true)
            return 1;

        if (gm1.lv > gm2.lv)
            return -1;
        if (gm1.lv < gm2.lv)
            return 1;

        if (gm1.bettleranking > gm2.bettleranking)
            return -1;
        if (gm1.bettleranking < gm2.bettleranking)
            return 1;

        return 0;
    }
}
