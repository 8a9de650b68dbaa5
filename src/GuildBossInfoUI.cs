/*
 * Shows one guild boss and lets the player boost attack against it, start a fight, or reset the
 * challenge count. OnTryOpen fetches the boss from the server into _boss before the base open
 * continues, and OnEnable then redraws from that data. The fight button is rebound on every
 * RefreshBaseInfo: with no challenges left it runs a confirm-and-reset flow, otherwise it runs
 * OnFight. A successful boost or reset deducts personal contribution locally and refreshes the
 * main scene's guild info panel.
 */
using UnityEngine;

public class GuildBossInfoUI : UIBase
{
    public TeamSortMainUI sortMainUI;

    public UILabel needSp;

    public UILabel fightCount;

    public UILabel activeSkillName;

    public UILabel activeSKillEffect;

    public GameObject IsActiveSkill;

    public UICardICO activeSkillIcon;

    public UISprite activeSkillExpBar;

    public UISprite hpBar;

    public UICard enemyCard;

    public UILabel bossHp;

    public UILabel addAtk;

    public UILabel needGExp;


    public GameObject addClick;

    public GameObject readyFightClick;

    public UILabel labFight;

    public UIMessage uiMessage;

    /// <summary>
    /// Replaced with a fresh instance on each OnTryOpen and filled from the server response before
    /// the base open continues.
    /// </summary>
    GuildBossItem _boss = new GuildBossItem();

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(addClick).onClick = OnAddPower;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        Refresh();
    }

    /// <summary>
    /// Checks run in order: remaining challenges, then the boost cap, then whether personal
    /// contribution covers ExciteDec. The first failure shows a message and returns without sending
    /// a request.
    /// </summary>
    void OnAddPower(GameObject obj)
    {
        if(Global.GetInstance().userGuild.FightLimit <= 0)
        {
            UIAlter.ShowInfo("挑战次数不足，无法鼓舞");
            return;
        }

        if (_boss.IsMaxExcite)
        {
            UIAlter.ShowInfo("已经鼓舞到上限");
            return;
        }

        if (!Global.GetInstance().userGuild.CanDecGExp(_boss.ExciteDec))
        {
            UIAlter.ShowInfo("贡献不足");
            return;
        }

        UIAlter.Open();

        // Older guild info uses the request without a boss ID, and otherwise the current boss's ID
        // is sent. Both callbacks do the same work.
        if (Global.GetInstance().userGuild.isOldInfo)
        {
            NetManager.GuildBossExcite(MonoMainScene.mono, (receive) =>
            {
                if (receive.isComplate)
                {
                    // The server returns the new boost count as a string, and int.Parse throws if
                    // it is not numeric. The contribution is subtracted locally, not read back
                    // from the server.
                    _boss.ExciteCount = int.Parse(receive.body.strData);

                    Global.GetInstance().userGuild.MyGuildExp -= _boss.ExciteDec;

                    MonoMainScene.GetNowScene<GameMainScene>().baseui.guildInfo.Refresh();

                    addAtk.text = _boss.ToEffectString();

                    UIAlter.ShowInfo("鼓舞成功,消耗了" + _boss.ExciteDec + "点贡献");
                }
            });
        }
        else
        {
            NetManager.GuildBossExcite(MonoMainScene.mono, _boss.ID, (receive) =>
            {
                if (receive.isComplate)
                {
                    _boss.ExciteCount = int.Parse(receive.body.strData);

                    Global.GetInstance().userGuild.MyGuildExp -= _boss.ExciteDec;

                    MonoMainScene.GetNowScene<GameMainScene>().baseui.guildInfo.Refresh();

                    addAtk.text = _boss.ToEffectString();

                    UIAlter.ShowInfo("鼓舞成功,消耗了" + _boss.ExciteDec + "点贡献");
                }
            });
        }
    }

    /// <summary>
    /// Returns silently when InfoUIHelper.HasSP fails, and with a message when no challenges
    /// remain. Otherwise the boss is stored on Global as AttackGuildEnemy, and the team sort screen
    /// then opens in Scout battle mode.
    /// </summary>
    void OnFight(GameObject obj)
    {
        if (!InfoUIHelper.HasSP(_boss.NeedSp))
            return;

        if (Global.GetInstance().userGuild.FightLimit <= 0)
        {
            UIAlter.ShowInfo("挑战次数已用完!");
            return;
        }

        Global.GetInstance().AttackGuildEnemy = _boss;
        sortMainUI.TryOpen(new object[] { false, BattleType.Scout }, (ui) =>
        {
            ui.SetShow(true);
        });
    }



    void Refresh()
    {
        RefreshBtn();
        RefreshBaseInfo();
    }



    /// <summary>
    /// Rebinds readyFightClick on every call, so the button's handler follows the current
    /// FightLimit.
    /// </summary>
    void RefershReset()
    {
        if (Global.GetInstance().userGuild.FightLimit <= 0)
        {
            labFight.text = "重置挑战";
            UIEventListener.Get(readyFightClick).onClick = (go) =>
            {
                Guild guild = Global.GetInstance().userGuild;

                // The contribution check runs only after the player confirms. It uses
                // guild.UseBossExp from the guild captured when the button was clicked.
                uiMessage.Load(string.Format("[4d2d09]重置挑战次数，需要消耗个人贡献[ff3600]{0}[-]，是否确定？[-]", guild.UseBossExp), () =>
                {
                    uiMessage.Close();

                    if (!Global.GetInstance().userGuild.CanDecGExp(guild.UseBossExp))
                    {
                        UIAlter.ShowInfo("个人贡献值不足");
                        return;
                    }

                    UIAlter.Open();

                    GuildDataManager.ResetBossCount(MonoMainScene.mono, _boss.ID, (suc) =>
                    {
                        if (suc)
                        {
                            UIAlter.ShowInfo("重置成功");
                            // After a successful reset the fight count is zeroed and
                            // RefreshBaseInfo runs, which calls this method again. If FightLimit
                            // is then positive, the button switches back to OnFight.
                            Global.GetInstance().userGuild.SetFightCount(0);

                            Global.GetInstance().userGuild.MyGuildExp -= guild.UseBossExp;

                            MonoMainScene.GetNowScene<GameMainScene>().baseui.guildInfo.Refresh();
                            RefreshBaseInfo();
                        }
                    });
                });
            };
        }
        else
        {
            labFight.text = "战斗";
            UIEventListener.Get(readyFightClick).onClick = OnFight;
        }
    }

    void RefreshBaseInfo()
    {
        needSp.text = _boss.NeedSp.ToString();

        fightCount.text = Global.GetInstance().userGuild.ToFightCountString();

        RefershReset();

        activeSkillName.text = _boss.ActiveSkillName;

        activeSKillEffect.text = _boss.ActiveSkillInfo;

        activeSkillIcon.Load(_boss.ActiveSkillIcon, CardBorderType.Green, RewardType.GuildSkill, true);

        // The marker object is shown when _boss.IsActiveSkill is false.
        IsActiveSkill.SetActive(!_boss.IsActiveSkill);

        activeSkillExpBar.fillAmount = _boss.ActiveSkillExpRate;

        addAtk.text = _boss.ToEffectString();

        needGExp.text = _boss.ExciteDec.ToString();

        hpBar.fillAmount = _boss.HpRate;

        bossHp.text = _boss.NowHp.ToString();

        // AvatarID is a string parsed to an int, and a non-numeric value throws here.
        RoleCard card = new RoleCard(int.Parse(_boss.npcData.AvatarID));

        enemyCard.Load(MonoMainScene.mono, card, CardSize.Big, () =>
        {
        }, true);
    }

    void RefreshBtn()
    {

    }

    protected override void OnTryOpen(object[] objs, opencallback callback)
    {
        // objs[0] is read with as, so an argument of any other type gives null. Only the ID-based
        // request below dereferences it.
        GuildBossItem showData = objs[0] as GuildBossItem;
        _boss = new GuildBossItem();

        if (Global.GetInstance().userGuild.isOldInfo)
        {
            NetManager.GetGuildBossInfo(MonoMainScene.mono, (receive) =>
            {
                if (receive.isComplate)
                {
                    _boss.Deserialize(new MiniJsonData(receive.body["bossDto"]));

                    // base.OnTryOpen runs only in the success branch, so after a failed request
                    // the open never completes and the callback is never called.
                    base.OnTryOpen(objs, callback);
                }
            });
        }
        else
        {
            NetManager.GetGuildBossInfo(MonoMainScene.mono, showData.ID, (receive) =>
            {
                if (receive.isComplate)
                {
                    _boss.Deserialize(new MiniJsonData(receive.body["bossDto"]));

                    base.OnTryOpen(objs, callback);
                }
            });
        }
    }
}
