/*
 * Shows another player's team in the inherited team card panel, with a fight button that starts an
 * arena attack on that team. OnTryOpen must run first: it stores the team, fills the inherited
 * card list and picks the first card before the base open. OnEnable then fills the head slots and
 * refreshes the total power.
 */
using System;
using UnityEngine;

public class OtherTeamUI : TeamCardInfoUI
{
    public GameObject fightBtn;

    /// <summary>
    /// Set in OnTryOpen from the first open argument; OnFight reads its PlayID.
    /// </summary>
    UserTeam _team;
    
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        UIEventListener.Get(fightBtn).onClick = OnFight;
        InitBG();
    }

    void OnFight(GameObject obj)
    {
        InfoUIHelper.AtkArena(_team.PlayID);
    }

    private void OnSelectHead(GameObject obj)
    {
        _card = obj.GetComponent<UICardICO>().NowCard as RoleCard;
        Refresh();
    }

    protected override void OnEnable()
    {
        UIBaseEnable();


        RefreshList();
        Refresh();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _card = null;
    }

    void RefreshList()
    {
        // Slots past the team size are shown locked; for example, with 3 cards and 5 slots, slots
        // 3 and 4 get SetInfo(null, true).
        for (int i = 0; i < teamHeadList.Count; i++)
        {
            if (i < _teamlist.Count)
            {
                teamHeadList[i].SetInfo(_teamlist[i], false);
            }
            else
            {
                teamHeadList[i].SetInfo(null, true);
            }
        }
    }

    protected override void Refresh()
    {
        // Falls back to the first card, so the team list must hold at least one card.
        if (_card == null)
        {
            _card = _teamlist[0];
        }

        // Total power is the sum of Force over all cards; for example, 1200 and 800 give 2000.
        int power = 0;
        foreach (var card in _teamlist)
        {
            power += card.Force;
        }

        teamPower.text = "[FFCC00]总战力 [-][EEEEEE]" + power + "[-]";

        base.Refresh();
    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // Marks the panel as not the player's own team before the base open runs.
        _isMeTeam = false;
        _team = objs[0] as UserTeam;
        _teamlist = _team.CardList.dataList;
        _card = _team.CardList[0];
        base.OnTryOpen(objs, callback);
    }

    public override void SetShow(bool bshow)
    {
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
