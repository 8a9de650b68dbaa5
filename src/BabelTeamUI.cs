/*
 * Tower version of the team card detail panel, reading the team from BabelDataManager.fightInfo
 * rather than the normal team. On open it picks the card passed in, or the last card of the fight
 * list when null is passed. Refresh fills the stat, equipment and power views from that card after
 * merging stats from the user's own copy. The change-card action opens BabelSelectFightUI. One-key
 * equip calls the tower equip helper, reloads tower info from the server, and then redraws with
 * the reloaded card that has the same ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BabelTeamUI : TeamCardInfoUI
{
    public BabelSelectFightUI selectFightUI;

    BabelFightInfo _FightInfo;

    protected override void Awake()
    {
        // Set before base.Awake runs, so any base setup that reads the flag already sees true.
        _isBabelTeam = true;
        base.Awake();
    }

    /// <summary>
    /// 一键装备
    /// </summary>
    /// <param name="obj"></param>
    public override void OnOnekeyEquip(UnityEngine.GameObject obj)
    {
        // Works only on the player's own team; with no card shown it opens card selection instead.
        if (!_isMeTeam)
            return;

        if (_card == null)
        {
            OnChangeCard(null);
            return;
        }

        // Equipping targets the user's own card object, not the fight info copy. If the user does
        // not own the card, nothing happens.
        RoleCard usercard = Global.GetInstance().rolecards.FindCard(_card.ID);

      
        if (usercard == null)
            return;

        UIAlter.Open();
        EquipCardHelper.BabelOnekeyEquip(MonoMainScene.mono, Global.GetInstance().equipcards, usercard, _FightInfo.fightsList, delegate(bool chgok)
        {
            if (chgok)
            {
                if (usercard != null)
                {
                    RoleCardHelper.AppendEquipValue(usercard);
                }
                // After the reload, _card is swapped for the object with the same ID in the new
                // fight list, so the panel shows the reloaded values; if no ID matches, the old
                // object stays.
                ReLoadBabelInfo(delegate(bool loadok)
                {
                    if (loadok)
                    {
                        _FightInfo = BabelDataManager.fightInfo;
                        List<RoleCard> cs = _FightInfo.fightsList;
                        foreach (RoleCard tr in cs)
                        {
                            if (tr.ID == _card.ID)
                            {
                                _card = tr;
                                break;
                            }
                        }
                        Refresh();
                        RefreshHead();
                    }
                    // UIAlter.Close is reached on every path once the callbacks finish, whether
                    // they succeed or fail.
                    UIAlter.Close();
                });
            }
            else
            {
                UIAlter.Close();
            }
        });
    }

    void ReLoadBabelInfo(OnFinish onBack)
    {
        BabelDataManager.babelRefresh = true;
        BabelDataManager.GetBabelInfo(onBack);
    }
	/// <summary>
	/// 切换卡牌
	/// </summary>
	/// <param name="obj"></param>
    public override void OnChangeCard(UnityEngine.GameObject obj)
    {
        if (!_isMeTeam)
            return;

        // Null means no card is preset; this panel hides only after the selector has opened.
        selectFightUI.TryOpen(new object[]{null}, delegate(UIBase ui)
        {
            SetShow(false);
            ui.SetShow(true);
        });
    }

    protected override void RefreshHead()
    {
        // Replaces the base _teamlist with the tower fight list. Power adds up the shown heads
        // plus a hired card that is not dead.
        _teamlist = _FightInfo.fightsList;
        int power = 0;
        for (int i = 0; i < teamHeadList.Count; i ++)
        {
            if (i < _teamlist.Count)
            {
                teamHeadList[i].SetInfo(_teamlist[i], !Global.GetInstance().user.GetTeamPosOpen(i));
                power += _teamlist[i].Force;
            }
            else
            {
                teamHeadList[i].SetInfo(null, !Global.GetInstance().user.GetTeamPosOpen(i));
            }
        }

        if (_FightInfo.HireItem != null && !_FightInfo.HireItem.Card.IsDead)
            power += _FightInfo.HireItem.Card.Force;
        teamPower.text = "[FFCC00]总战力 [-][EEEEEE]" + power + "[-]";
    }
    /// <summary>
    /// 刷新显示
    /// </summary>
    protected override void Refresh()
    {
        // Head highlights are refreshed before the early returns, so they update even when the
        // info is cleared.
        RefreshHeadSelect();
        if (_card == null)
        {
            ClearInfo();
            return;
        }
        List<RoleCard> teamlist = _FightInfo.fightsList;
        if (teamlist.Count == 0)
        {
            ClearInfo();
            return;
        }

        // If the shown card on the player's own team no longer fights, the first team card is
        // shown instead.
        if (_isMeTeam && !_card.isfight)
        {
            _card = teamlist[0];
        }
        // _card belongs to the fight info and gets these stats from the user's card with the same
        // ID. powerShow receives that user card, which may be null.
        RoleCard card = Global.GetInstance().rolecards.FindCard(_card.ID);
        if (card != null)
        {
            _card.DetailEffects = card.DetailEffects;
            _card.EquipEffects = card.EquipEffects;
            _card.Aptitude = card.Aptitude;
            _card.Skills = card.Skills;
            _card.Attack = card.Attack;
            _card.Renting = card.Renting;
        }

        aptitudeShow.SetActive(!_card.isMainCard);
        cardExp.text = _card.ToExpString();
        cardExpBar.fillAmount = _card.GetExpRate();
        cardName.text = _isMeTeam ? _card.ToColorName() : _card.ToColorNameEx();
        cardAptitude.text = _card.Aptitude.ToString();
        cardPower.text = _card.Force.ToString();
        // The label shows HP minus EquipEffects[0].
        cardHp.text = (_card.HP - _card.EquipEffects[0]) + "";
        cardAtkName.text = _card.AtkName;
        cardAtk.text = _card.Attack.ToString();
        cardDef.text = _card.Def.ToString();
        cardSkillDef.text =  _card .SkillDef.ToString();
        cardCR.text = _card.GetPropertyByType(CardEffectEnum.crit).ToString();
        cardEvasion.text = _card.GetPropertyByType(CardEffectEnum.evasion).ToString();
        cardJob.gameObject.SetActive(true);
        cardJob.spriteName = CardStyle.GetJobICOName(_card.JobType);
        cardLv.text = _card.Level.ToString();
        cardShow.Load(MonoMainScene.mono, _card, CardSize.Middle, delegate () { }, true);
        powerShow.Load(card);
        // The player's own team looks up equipment in the user's equip store; other teams use the
        // equipment carried on the card.
        if (_isMeTeam)
        {
            _equiplist = Global.GetInstance().equipcards.FindEquipByCard(_card);
        }
        else
        {
            _equiplist = _card.Equips;
        }
        // Equipment views beyond the number of equipment items are cleared.
        for (int i = 0; i < _equipshowlist.Count; i++)
        {
            if (i < _equiplist.Length)
            {
                _equipshowlist[i].SetInfo(_equiplist[i]);
            }
            else
            {
                _equipshowlist[i].SetInfo(null);
            }
        }

        RefrshAddNum();
    }
    /// <summary>
    /// 清除显示
    /// </summary>
    protected void ClearInfo()
    {
        for (int i = 0; i < _equipshowlist.Count; i++)
        {
            _equipshowlist[i].SetInfo(null);
        }
        cardHpAdd.text = string.Empty;
        cardAtkAdd.text = string.Empty;
        cardDefAdd.text = string.Empty;
        cardSkillDefAdd.text = string.Empty;
        cardCRAdd.text = string.Empty;
        cardEvasionAdd.text = string.Empty;
        cardExp.text = string.Empty;
        cardExpBar.fillAmount = 0;
        cardName.text = string.Empty;
        cardAptitude.text = string.Empty;
        cardPower.text = string.Empty;
        cardHp.text = string.Empty;
        // The attack name label gets a fixed default text instead of being emptied.
        cardAtkName.text = "物攻";
        cardAtk.text = string.Empty;
        cardDef.text = string.Empty;
        cardSkillDef.text = string.Empty;
        cardCR.text = string.Empty;
        cardEvasion.text = string.Empty;
        cardJob.gameObject.SetActive(false);
        cardLv.text = string.Empty;
        powerShow.Load(null);
    }
    
    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        _FightInfo = BabelDataManager.fightInfo;
        _isBabelTeam = true;
        // objs must hold at least one element. With null, _card becomes the last fight card, or
        // stays as it was if the list is empty; a value that is not a RoleCard also leaves _card
        // unchanged.
        if (objs[0] == null)
        {
            List<RoleCard> teamlist = _FightInfo.fightsList;
            if (teamlist.Count > 0)
                _card = teamlist[teamlist.Count - 1];
        }
        else if (objs[0] is RoleCard)
        {
            _card = objs[0] as RoleCard;
        }
        base.OnTryOpen(objs, callback);
    }

    public override void SetShow(bool bshow)
    {
        // Showing and hiding goes through MonoMainScene.AddSetActive.
        MonoMainScene.AddSetActive(gameObject, bshow);
    }
}
