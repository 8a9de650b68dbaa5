/*
 * Plays back a battle record that was already computed, as animation in a Unity scene, and then
 * shows a result panel. Battle takes the record from BattleManager and loads the background and
 * both teams. BeginBattle starts only after both the black transition and the team loading have
 * finished. PlayBattle then steps through the record's items by NowCount and hands each item to
 * its handler, and each handler calls PlayBattle again from a timer or animation callback. An
 * attack passes through a chain of callbacks: PlayAttack, BigSpaceAttack, MeleeDistanceAttack,
 * Attack, PlayBeAttack, FlyDelay, FlyEffect, NowDefStatus, BeNumberEffect, BeNumber, and
 * AttackOver moves on only once three completion flags are all set. BattleOver chooses between the
 * record message, the win panel and the fail panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleMainScene : MonoMainScene
{
    /// <summary>
    /// Only a default; Battle overwrites it with BattleManager's nowType before anything reads it.
    /// </summary>
    public BattleType type = BattleType.Copy;
    public UILabel labelTest;
    public UITips uiTips;
    public UIBattleTeam EnemyTeam;
    public UIBattleTeam PlayerTeam;
    public UIBackground uiBG;
    public UIRootAuto uiRootBG;
    public UIBlackBGMove battleBlack;
    public UIAnimationControl cloudMove;
    public UILabel labRound;
    public UILabel MatrixInfo;
    public GameObject MatrixShow;
    public UIBuffer uiBufferList;
    public GameObject btnName;
    public bool IsWin;
    /// <summary>
    /// IsBlackMove and IsCardLoad are the two gates for BeginBattle, set by the transition and the
    /// enemy-team load. IsBeginBattle stops a second start, and IsCardTeamFinish stops the
    /// ReLoadCard retry.
    /// </summary>
    bool IsBlackMove = false;
    bool IsCardLoad = false;
    bool IsCardTeamFinish = false;
    bool IsBeginBattle = false;
    public UIEffect uiEffect;
    /// <summary>
    /// Scratch pointer that SetTeam points at PlayerTeam or EnemyTeam. It is used for attackers and
    /// defenders alike, so every read of attTeam.uiCard must come right after a SetTeam call for
    /// the side that is wanted.
    /// </summary>
    UIBattleTeam attTeam;
    /// <summary>
    /// Counts the BeNumber calls still due in the current attack. Attack sets it per effect mode,
    /// and the attack's closing step runs when it reaches zero.
    /// </summary>
    int attackComboCount;
    SkillEffectItem skillEffectItem;
    /// <summary>
    /// Number of defenders in sortDef. Begin and block loops use it, and it is also passed to the
    /// fly effect.
    /// </summary>
    int aoeDefCount = 0;
    Defenfield[] sortDef;
    public UIBigSpaceEffect bigSpaceBG;
    public UIBigSpaceBlackBG bigSpaceBlackBG;
    /// <summary>
    /// Starts at 1, so a round-1 marker leaves the label unchanged.
    /// </summary>
    int nowRound = 1;
    Vector3 attCardPos;
    Attackfield attackfield;
    /// <summary>
    /// proReady and onProReady hand off between a protector's move animation and a hit that must
    /// wait for it. See BeginProtect and PlayBeAttack.
    /// </summary>
    bool proReady = false;
    OnBack onProReady;
    /// <summary>
    /// Marks the start and end of an attack's animation. BeNumber uses the gap between them to pad
    /// the attack out to MaxFlyTime.
    /// </summary>
    DateTime begin;
    DateTime end;
    /// <summary>
    /// uiDyingCard is a card left in the dying state after it dies. nextDyingCard is the card that
    /// attacks in the next record item, and it is kept on screen if it dies now.
    /// </summary>
    UIBattleCard uiDyingCard;
    UIBattleCard nextDyingCard;
    Attackfield atk;
    /// <summary>
    /// Set when a card enters the dying state so that the 400-delay cleanup in BeNumber leaves its
    /// tint alone once; that cleanup then clears the flag.
    /// </summary>
    bool isuiDyingCard = false;
    /// <summary>
    /// One-shot flag: the attacker's own buffer is applied on the first landing hit of each attack
    /// only.
    /// </summary>
    bool isAtkBuff = false;
    /// <summary>
    /// Scratch milliseconds shared by BeNumber and GetDelay.
    /// </summary>
    private int x = 0;
    /// <summary>
    /// NumOver, MoveOver and UIeffectMoveOver must all be true before AttackOver moves to the next
    /// item.
    /// </summary>
    bool NumOver = false;
    /// <summary>
    /// Both are true only for the first hit of a combo. SetHudText passes them on so the first
    /// number can be shown differently.
    /// </summary>
    bool isCrit = false;
    bool isMiss = false;
    public UIFightEffect fightEffect;
    public UIBtnSpeed btnSpeed;
    public UITexture btnJump;
    /// <summary>
    /// Guards BattleOver so it runs once. The delayed auto-jump also checks it.
    /// </summary>
    bool isJump = false;
    public GameObject btnReset;
    public UIMessage uiMessage;
    /// <summary>
    /// Placeholder that Battle replaces with the manager's record when one exists.
    /// </summary>
    Battlefield battlefield = new Battlefield();
    bool isNameShow = true;

    /// <summary>
    /// Updates the label only when the round really changes and is positive. For example,
    /// SetRound(3) shows "3/30". The fixed 30 matches the TurnCount check in BattleOver.
    /// </summary>
    public void SetRound(int round)
    {
        if (round != nowRound && round > 0)
        {
            nowRound = round;
            labRound.text = round + "/30";
        }
    }

    /// <summary>
    /// 战斗结束时显示的界面
    /// </summary>
    public UIBattleAccout failAccout;
    public UIBattleAccout winAccout;
    public UIBattMessage uiBattMessage;

    /// <summary>
    /// The jump button stays hidden until JumpShow decides it may appear.
    /// </summary>
    void Start()
    {
        btnJump.gameObject.SetActive(false);
        Battle();
    }

    /// <summary>
    /// 战斗
    /// </summary>
    public void Battle()
    {
        // The result panels are first given the experience rate and level from before the battle.
        var manager = BattleManager.GetInstance();
        winAccout.Init(manager.OldExpRate, manager.OldLv);
        failAccout.Init(manager.OldExpRate, manager.OldLv);
        type = BattleManager.GetInstance().nowType;
        // Babel battles use the PVP music and every other type uses the PVE music.
        if (type == BattleType.Babel)
        {
           GetNowScene<MonoMainScene>().PlaySound("Sound-FightPVP");
        }
        else
        {
            GetNowScene<MonoMainScene>().PlaySound("Sound-FightPVE");
        }
        IsWin = false;
        // With no record there is nothing to play, so the result is chosen at once. IsWin stays
        // false here.
        if(manager.nowBattlefield!=null)
        {
            battlefield = manager.nowBattlefield;
            IsWin = battlefield.IsWin;
            LoadBG(manager.BGScaleType, manager.BGName);
            LoadTeamBattle();
        }
        else
        {
            BattleOver();
        }
    }

    void LoadBG(UIRootAuto.AutoType scale, string bg)
    {
        // The scale mode is set before Awake is called by hand, so Awake sees the new mode.
        uiRootBG.autoType = scale;
        uiRootBG.Awake();
        // The background sprite loads asynchronously, and it is initialised only in the load
        // callback.
        uiBG.LoadDynamicSprite(bg, this, delegate
        {
            uiBG.Init(true);
        });
    }

    /// <summary>
    /// Two tasks run in parallel: the black transition and the team loading. Whichever of them
    /// finishes last calls BeginBattle. The transition callback also starts the ReLoadCard
    /// watchdog.
    /// </summary>
    public void LoadTeamBattle()
    {
        battleBlack.SetPlay(delegate
        {
            ReLoadCard();
            IsBlackMove = true;
            // IsBlackMove has just been set, so this starts the battle only if the teams finished
            // loading first.
            if (IsBlackMove && IsCardLoad && !IsBeginBattle)
            {                               
                BeginBattle();
            }
        });
        // The player team loads first, and the enemy team loads from its callback, so the two
        // loads never overlap.
        PlayerTeam.Load(this, true, battlefield.PalyCards, delegate
        {
            if (hasShowName())
            {
                PlayerTeam.ShowName();
            }
            EnemyTeamLoad();
        },true);
    }
    /// <summary>
    /// Loads the enemy side and then shows both health bars. It is the second gate for BeginBattle,
    /// and ReLoadCard calls it again.
    /// </summary>
    public void EnemyTeamLoad()
    {
        EnemyTeam.Load(this, false, battlefield.EnemyCards, delegate
        {
            if (hasShowName())
            {
                EnemyTeam.ShowName();
                // The name toggle button is wired only for battle types that show names.
                SetName();
            }
            PlayerTeam.BloodShow();
            EnemyTeam.BloodShow();
            IsCardLoad = true;
            // This starts the battle only if the transition is already done.
            if (IsBlackMove && IsCardLoad && !IsBeginBattle)
            {
                BeginBattle();
            }
        },true);
    }
    /// <summary>
    /// Names are shown only for the two fight-record types and the two star types.
    /// </summary>
    bool hasShowName()
    {
        return type == BattleType.BossFightRecord || type == BattleType.NormalFightRecord || type == BattleType.StarWar || type == BattleType.StarBoss;
    }
    /// <summary>
    /// Flips isNameShow and shows or hides the names on both teams with each click.
    /// </summary>
    void SetName()
    {
        UIEventListener.Get(btnName).onClick = delegate (GameObject go)
        {
            if (isNameShow)
            {
                isNameShow = false;
                PlayerTeam.CloseName();
                EnemyTeam.CloseName();
            }
            else
            {
                isNameShow = true;
                PlayerTeam.ShowName();
                EnemyTeam.ShowName();
            }
        };
    }
    /// <summary>
    /// Watchdog. A 5000 delay after the transition, if the battle still has not begun, both teams
    /// are loaded again and a second 5000 delay is armed. If the battle has still not begun when
    /// that second delay ends, it goes straight to BattleOver.
    /// </summary>
    void ReLoadCard()
    {
        GTimer.AddTimer(this, 5000, obj =>
        {
            if (!IsCardTeamFinish)
            {
                GTimer.AddTimer(this, 5000, obj1 =>
                {
                    if (!IsCardTeamFinish)
                    {
                        BattleOver();
                    }
                });
                PlayerTeam.Load(this, true, battlefield.PalyCards, delegate
                {
                    EnemyTeamLoad();
                }, true);
            }
        });
    }

    /// <summary>
    /// Starts at -1, so the first PlayBattle call raises it to 0, the index of the first record
    /// item.
    /// </summary>
    int nowCount = -1;
    int NowCount
    {
        set { nowCount = value; }
        get { return nowCount; }
    }
    /// <summary>
    /// 开战
    /// </summary>
    public void BeginBattle()
    {
        IsCardTeamFinish = true;
        IsBeginBattle = true;
        IsBlackMove = false;
        IsCardLoad = false;
        if (cloudMove != null) {
            cloudMove.gameObject.SetActive(true);
            cloudMove.SetPlay();
        }
        BattleManager manager = BattleManager.GetInstance();
        // A skip button is offered for Arena, InnRob, repeated normal copies and active copies,
        // but only when this is not a replay and the function is open. A JumpBattleTime of 0 shows
        // it at once. Otherwise it appears after that delay, unless the battle has already ended.
        if (manager.nowType == BattleType.Arena || manager.nowType == BattleType.InnRob || ((manager.IsNormalCopy && !manager.IsFrist) || manager.IsActiveCopy))
        {
            if (!BattleManager.GetInstance().IsReset && manager.IsFunOpen) {
                Debug.LogWarning(manager.nowType + ", NeedJump");
                if(Global.GetInstance().gameConfigData.JumpBattleTime == 0)
                {
                    JumpShow();
                }
                else
                {
                    GTimer.AddTimer(mono, Global.GetInstance().gameConfigData.JumpBattleTime, obj =>
                    {
                        if (!isJump)
                        {
                            JumpShow();
                        }
                    });
                }
                
            }
        }
        PlayBattle();
    }
    /// <summary>
    /// Plays the record one item at a time. Each handler calls back into here from its own
    /// completion callback, so the items play strictly one after another.
    /// </summary>
    public void PlayBattle()
    {
        NowCount++;
        // On the second step, replays and the PC test platform show the skip button straight away.
        if(NowCount == 1)
        {
            if (BattleManager.GetInstance().IsReset || Global.webPlatform == WebPlatform.PCTest)
            {
                JumpShow();
            }
        }
        if (NowCount < battlefield.Battlefields.Count)
        {
            // Looks ahead one item before playing this one, so BeNumber knows whether a dying card
            // must stay on screen.
            DeterNextDying();
            BattlefieldItem item = battlefield.Battlefields[NowCount];
            switch (item.Type)
            {
                case FieldType.Attack:
                    PlayAttack(item.atkfield);
                    break;
                case FieldType.Buffer:
                    AppBuffer(item.bufferfield);
                    break;
                case FieldType.Clear:
                    DltBuffer(item.clearfield);
                    break;
                case FieldType.Bench:
                    PlayBench(item.benchfield);
                    break;
                case FieldType.Fight:
                    PlayFight(item.fightfield);
                    break;
                // Any other item type is treated as a round marker. Rounds after the first wait
                // RoundTime before the next item. Round 1 moves on at once.
                default:
                    SetRound(item.Round);
                    if (item.Round > 1)
                    {

                        OTimer.AddTimer(this, Global.GetInstance().gameConfigData.RoundTime, delegate (object obj)
                        {
                            PlayBattle();
                        });
                    }
                    else
                    {
                        PlayBattle();
                    }
                    break;
            }
        }
        else if (NowCount == battlefield.Battlefields.Count)
        {
            NowCount = 0;
            BattleOver();
        }
    }

 
    /// <summary>
    /// If the next item is an Arms attack, remembers the card that will make it. When no item
    /// follows, the field is cleared. Otherwise it keeps its earlier value.
    /// </summary>
    private void DeterNextDying()
    {
        if (NowCount + 1 < battlefield.Battlefields.Count)
        {
            BattlefieldItem item = battlefield.Battlefields[NowCount + 1];
            if (item.Type == FieldType.Attack)
            {
                if (item.atkfield.atkType == AtkType.Arms)
                {
                    SetTeam(item.atkfield.IsPlayer);
                    // Local is a 1-based slot, so slot 1 is uiCard[0].
                    nextDyingCard = attTeam.uiCard[item.atkfield.Local - 1];
                }
            }
        }
        else
        {
            nextDyingCard = null;
        }
    }
    bool MoveOver = true;
    void SetTeam(bool isPlayer)
    {
        if (isPlayer)
        {
            attTeam = PlayerTeam;
        }
        else
        {
            attTeam = EnemyTeam;
        }
    }
    bool UIeffectMoveOver = true;
    /// <summary>
    /// Prepares one attack: it looks up the skill effect, sorts the defenders into hit order, and
    /// then takes either the melee path (IsMove) or the ranged path. Both paths lead to
    /// BigSpaceAttack.
    /// </summary>
    void PlayAttack(Attackfield item)
    {
        attackfield = item;
        SetTeam(item.IsPlayer);
        //攻击单位
        var attcard = attTeam.uiCard[item.Local - 1];
        attCardPos = attcard.transform.position;
        isAtkBuff = true;
        //得到特效信息
        skillEffectItem = Global.GetInstance().skillEffectData.GetSkillData(item.SkillID);
        //计算防御方卡牌  排序
        sortDef = new Defenfield[item.Defenfields.Length];
        sortDef = Sort(item.Defenfields);
        aoeDefCount = sortDef.Length;
        UIeffectMoveOver = true;
        // Melee: protector moves start at once. The attacker then moves onto the first listed
        // defender and stops 60 units short on its own side. Block icons appear after the
        // gather-energy stage.
        if (skillEffectItem.IsMove)
        {
            BeginProtect();
            //卡牌近身移动特效  
            attcard.SetPanelLayer(800);
            attcard.uiAnimation.MeleeAttackMove(attcard, delegate ()
            {
                attcard.Panel.alpha = 1;
                attcard.transform.position = item.Defenfields[0].uiCard.transform.position;
                if (attcard.IsPlayer)
                {
                    attcard.transform.localPosition -= new Vector3(0, 60, 0);
                }
                else
                {
                    attcard.transform.localPosition += new Vector3(0, 60, 0);
                }
                BigSpaceAttack(item, attcard, delegate
                {
                    BeginBlock();
                });
            });
        }
        else
        {
            // Ranged: protector moves and block icons start only after the gather-energy stage.
            BigSpaceAttack(item, attcard, delegate
            {
                BeginProtect();
                BeginBlock();
            });
        }
    }

    /// <summary>
    /// For each defender that has a protector, moves the protector in front of it. proReady stays
    /// false until a protect move finishes, and then any hit waiting in onProReady is released.
    /// </summary>
    void BeginProtect()
    {
        UIBattleCard defCard = null;
        onProReady = null;
        for (int i = 0; i < aoeDefCount; i++)
        {
            Defenfield nowDef = sortDef[i];
            // Lets NowDefStatus play a defender's dodge animation only on the first hit it takes
            // in this attack.
            nowDef.isFirst = true;
            //防御方单位
            SetTeam(nowDef.IsPlayer);
            defCard = attTeam.uiCard[nowDef.Local - 1];
            if (nowDef.HasProtect)
            {
                // ProtectLocal is a 1-based slot on the defender's own side, because SetTeam has
                // just selected that side.
                defCard.protectCard = attTeam.uiCard[nowDef.ProtectLocal - 1];
                if(defCard.protectCard!=null)
                {
                    defCard.protectCard.SetPanelLayer(400);
                    proReady = false;
                    defCard.protectCard.uiAnimation.ProtectMove(defCard.protectCard, defCard.transform.position, delegate ()
                    {
                        proReady = true;
                        if (onProReady != null)
                        {
                            onProReady();
                        }
                    });
                    defCard.uiAnimation.BeProtectMove(defCard);
                }
            }
            else
            {
                // Clearing it stops a protector from an earlier attack redirecting hits in
                // FlyEffect.
                defCard.protectCard = null;
            }
        }
    }
    /// <summary>
    /// Adds a block icon to each defender whose recorded status is Block.
    /// </summary>
    void BeginBlock()
    {
        UIBattleCard defCard = null;
        for (int i = 0; i < aoeDefCount; i++)
        {
            Defenfield nowDef = sortDef[i];
            //防御方单位
            SetTeam(nowDef.IsPlayer);
            defCard = attTeam.uiCard[nowDef.Local - 1];
            if (nowDef.defStatus == DefStatus.Block)
            {
                defCard.AddBlock(BufferType.Block);
            }
        }
    }

    /// <summary>
    /// A card gets the full-screen effect if it is a Main card with Quality above 2, or if its icon
    /// is in the config list BigSpaceOther.
    /// </summary>
    public static bool HasBigSpace(RoleCard card)
    {
        return (card.Type == RoleCardType.Main && card.Quality > 2) || HasBigOther(card.GetIcon());
    }
    private static bool HasBigOther(string cardIcon)
    {
        for (int i = 0; i < Global.GetInstance().gameConfigData.BigSpaceOther.Length; i++)
        {
            if (cardIcon == Global.GetInstance().gameConfigData.BigSpaceOther[i])
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// For gathering skills, pauses idle animations on both teams, plays the gather effect and
    /// shows the black background. A big-space card with a skill name also plays the full-screen
    /// effect, and that effect's callback continues the attack. Otherwise the gather effect's
    /// callback continues it. In every branch onBigSpaceFinish runs before MeleeDistanceAttack.
    /// </summary>
    void BigSpaceAttack(Attackfield item, UIBattleCard attcard, OnBack onBigSpaceFinish)
    {
        if (skillEffectItem.IsGatherEnergy)
        {
            CardStopIdle(PlayerTeam.uiCard, true);
            CardStopIdle(EnemyTeam.uiCard, true);
            if (HasBigSpace(attcard.NowCard))
            {
                if (skillEffectItem.SkillName != null && skillEffectItem.SkillName != string.Empty)
                {
                    bigSpaceBG.SetPlay(skillEffectItem.SkillName, attcard.NowCard.GetIcon(), delegate ()
                    {
                        CardStopIdle(PlayerTeam.uiCard, false);
                        CardStopIdle(EnemyTeam.uiCard, false);
                        if (onBigSpaceFinish != null)
                        {
                            onBigSpaceFinish();
                        }
                        MeleeDistanceAttack(item, attcard);
                    });
                    uiEffect.PlayGatherEnergy(attcard, null);
                    bigSpaceBlackBG.SetPlay();
                }
                else
                {
                    uiEffect.PlayGatherEnergy(attcard, delegate ()
                    {
                        CardStopIdle(PlayerTeam.uiCard, false);
                        CardStopIdle(EnemyTeam.uiCard, false);
                        if (onBigSpaceFinish != null)
                        {
                            onBigSpaceFinish();
                        }
                        MeleeDistanceAttack(item, attcard);
                    });
                    bigSpaceBlackBG.SetPlay();
                }
            }
            else
            {
                uiEffect.PlayGatherEnergy(attcard, delegate ()
                {
                    CardStopIdle(PlayerTeam.uiCard, false);
                    CardStopIdle(EnemyTeam.uiCard, false);
                    if (onBigSpaceFinish != null)
                    {
                        onBigSpaceFinish();
                    }
                    MeleeDistanceAttack(item, attcard);
                });
                bigSpaceBlackBG.SetPlay();
            }
        }
        else
        {
            if (onBigSpaceFinish != null)
            {
                onBigSpaceFinish();
            }
            MeleeDistanceAttack(item, attcard);
        }
    }
    /// <summary>
    /// Stops or resumes the idle animation on active cards only.
    /// </summary>
    void CardStopIdle(UIBattleCard[] battleCard, bool isStop)
    {
        int battleCardCount = battleCard.Length;
        if (isStop)
        {
            for (int j = 0; j < battleCardCount; j++)
            {
                if (battleCard[j].activeSelf)
                {
                    battleCard[j].uiAnimation.StopIdle();
                }
            }
        }
        else
        {
            for (int j = 0; j < battleCardCount; j++)
            {
                if(battleCard[j].activeSelf)
                {
                    battleCard[j].uiAnimation.AniOver();
                }
            }
        }
        
    }

    /// <summary>
    /// 近战, 远程攻击
    /// </summary>
    /// <param name="item"></param>
    /// <param name="attcard"></param>
    void MeleeDistanceAttack(Attackfield item, UIBattleCard attcard)
    {
        // Marks the start of the strike. BeNumber measures from here.
        begin = DateTime.Now;
        if (skillEffectItem.IsMove)
        {
            attcard.uiAnimation.MeleeAttack(attcard, delegate ()
            {
                // The move back starts and Attack is called from the same callback, so the hit
                // effects play while the attacker returns to attCardPos.
                attcard.uiAnimation.MoveBack(attcard.gameObject, 0.3f, attCardPos, null, true);
                Attack(item,attcard);
            });
        }
        else
        {
            attcard.uiAnimation.DistantAttack(attcard, delegate ()
            {
                Attack(item, attcard);
            });
        }
    }

    /// <summary>
    /// Plays the strike effect, then sends hits to the defenders in one of four modes chosen by
    /// IsLocateFly and IsLocate. Each mode sets attackComboCount to the number of BeNumber calls it
    /// will cause.
    /// </summary>
    void Attack(Attackfield item,UIBattleCard attcard)
    {
        //播放攻击特效 
        uiEffect.PlayAttack(skillEffectItem, attcard, attcard.transform.position, item.Defenfields[0].uiCard, delegate ()
        {
            // A card left dying by the previous attack is closed once this attack's effect lands.
            if (uiDyingCard != null)
            {
                uiDyingCard.Close(delegate ()
                {
                    uiDyingCard.uiAnimation.DieBack(uiDyingCard);
                    uiDyingCard.spriteCard.color = Color.white;
                    uiDyingCard = null;
                });
            }
            if (!skillEffectItem.IsLocateFly && !skillEffectItem.IsLocate)
            {
                // Writes 1 into the shared skill data when ComboCount is 0, so later reads of
                // ComboCount see 1.
                if (skillEffectItem.ComboCount == 0) { skillEffectItem.ComboCount = 1; }
                // One BeNumber call per hit on each defender. For example, 3 defenders with
                // ComboCount 2 give 6.
                attackComboCount = item.Defenfields.Length * skillEffectItem.ComboCount;
                atk = item;
                PlayBeAttack(attcard, sortDef[0].uiCard, sortDef[0]);
                // Hits after the first are spread out by a timer that repeats Length − 1 times.
                // With 3 defenders, sortDef[0] is hit at once and each tick hits sortDef[1] and
                // then sortDef[2]. With AoeType 1, each projectile starts at the previous
                // defender, making a chain, instead of at the attacker.
                if (item.Defenfields.Length > 1 && skillEffectItem.AoeDelayTime > 0)
                {
                    int defCount = 0;
                    OTimer.AddTimer(this, skillEffectItem.AoeDelayTime, item.Defenfields.Length - 1, delegate (object obj)
                    {
                        defCount++;
                        if (skillEffectItem.AoeType == 1)
                        {
                            PlayBeAttack(sortDef[defCount - 1].uiCard, sortDef[defCount].uiCard, sortDef[defCount]);
                        }
                        else
                        {
                            PlayBeAttack(attcard, sortDef[defCount].uiCard, sortDef[defCount]);
                        }
                    }, true);
                }
                else if (skillEffectItem.AoeDelayTime == 0)
                {
                    for (int i = 1; i < sortDef.Length; i++)
                    {
                        PlayBeAttack(attcard, sortDef[i].uiCard, sortDef[i]);
                    }
                }
            }
            else if(skillEffectItem.IsLocateFly && !skillEffectItem.IsLocate)
            {
                // Sweep mode: the effect flies across the defenders column by column, one hit
                // each. UIeffectMoveOver stays false until the sweep's end callback runs.
                UIeffectMoveOver = false;
                attackComboCount = sortDef.Length;
                atk = item;
                List<Defenfield>[] def = CardSort(attcard);
                int flyCount = 0;
                // The first callback fires when the sweep ends. The second fires at each column,
                // and flyCount steps through the three groups from CardSort.
                uiEffect.LocateFly(attcard, delegate()
                {
                    UIeffectMoveOver = true;
                    AttackOver(attcard, null);
                }, delegate()
                {
                    List<Defenfield> SdefCard = def[flyCount];
                    for (int i = 0; i < SdefCard.Count; i++)
                    {
                        PlayBeAttack(attcard, SdefCard[i].uiCard, SdefCard[i]);
                    }
                    flyCount++;
                });
            }
            else if(!skillEffectItem.IsLocateFly && skillEffectItem.IsLocate)
            {
                // Single-fly mode: one projectile goes to each defender, and the last one is
                // flagged as the end of the attack. Three hits per defender are expected, which
                // matches ComboHurt = Hurt / 3 in FlyDelay.
                bool isMeleeAtkOver = false;
                attackComboCount = sortDef.Length*3;
                atk = item;
                for (int i = 0; i < sortDef.Length; i++)
                {
                    isMeleeAtkOver = i == sortDef.Length - 1 ? true : false;
                    Defenfield nowDef = sortDef[i];
                    // BeNumber applies the full Hurt only once isAttackOver is true again.
                    nowDef.isAttackOver = false;
                    uiEffect.SingleFly(attcard, nowDef.uiCard, nowDef, i, isMeleeAtkOver, delegate ()
                    {
                        UIeffectMoveOver = true;
                        AttackOver(attcard, null);
                    }, delegate ()
                    {
                        PlayBeAttack(attcard, nowDef.uiCard, nowDef);
                    });
                }
            }
            else if (skillEffectItem.IsLocateFly && skillEffectItem.IsLocate)
            {
                // Melee-effect mode: every defender is hit when the effect lands. On the last hit,
                // BeNumber plays MeleeBack and then sets UIeffectMoveOver.
                UIeffectMoveOver = false;
                attackComboCount = sortDef.Length;
                atk = item;
                uiEffect.MeleeAtkEffect(attcard, delegate()
                {
                    for (int i = 0; i < sortDef.Length; i++)
                    {
                        PlayBeAttack(attcard, sortDef[i].uiCard, sortDef[i]);
                    }
                });
            }         
        });
    }
    /// <summary>
    /// Groups the sorted defenders into three columns by slot, with 1/4, 2/5 and 3/6 sharing a
    /// column. The order is reversed for an enemy attacker. For example, defenders at slots 1, 5
    /// and 6 give [[1],[5],[6]] for a player attacker and [[6],[5],[1]] for an enemy attacker.
    /// </summary>
    List<Defenfield>[] CardSort(UIBattleCard attcard)
    {
        List<Defenfield>[] def = new List<Defenfield>[] { new List<Defenfield>(), new List<Defenfield>(), new List<Defenfield>() };
        for (int i = 0; i < sortDef.Length; i++)
        {
            if (sortDef[i].Local == 1 || sortDef[i].Local == 4)
            {
                if (attcard.IsPlayer)
                {
                    def[0].Add(sortDef[i]);
                }
                else
                {
                    def[2].Add(sortDef[i]);
                }
            }
            else if (sortDef[i].Local == 2 || sortDef[i].Local == 5)
            {
                def[1].Add(sortDef[i]);
            }
            else if (sortDef[i].Local == 3 || sortDef[i].Local == 6)
            {
                if (attcard.IsPlayer)
                {
                    def[2].Add(sortDef[i]);
                }
                else
                {
                    def[0].Add(sortDef[i]);
                }
            }
        }
        return def;
    }

    /// <summary>
    /// If this defender's protector has not yet reached it, the hit is stored in onProReady and
    /// runs when the move finishes. onProReady holds one callback, so a later deferred hit replaces
    /// an earlier one that is still waiting.
    /// </summary>
    void PlayBeAttack(UIBattleCard atkCard, UIBattleCard defCard, Defenfield item)
    {
        if (item.HasProtect && !proReady)
        {
            onProReady = delegate ()
            {
                FlyDelay(atkCard,defCard,item); 
            };
        }
        else
        {
            FlyDelay(atkCard, defCard, item); 
        }
    }
    /// <summary>
    /// Sets the number of hits per defender and the damage shown per hit. Integer division drops
    /// the remainder: Hurt 100 with ComboCount 3 shows 33 per hit. The full Hurt is still applied
    /// once on the last hit. A ComboCount of 0 in the skill data is raised to 1 here, as in Attack.
    /// </summary>
    void FlyDelay(UIBattleCard atkCard, UIBattleCard defCard, Defenfield item)
    {
        if (skillEffectItem.ComboCount == 0) { skillEffectItem.ComboCount = 1; }
        item.NowCombo = skillEffectItem.ComboCount;
        item.ComboHurt = item.Hurt / item.NowCombo;
        // Single-fly mode always splits into thirds, whatever ComboCount is. For example, Hurt 90
        // shows 30 per hit.
        if(!skillEffectItem.IsLocateFly && skillEffectItem.IsLocate)
        {
            item.ComboHurt = item.Hurt / 3;
        }
        FlyEffect(atkCard, defCard, item);
        // ComboType decides what repeats. With 0, the whole fly repeats here. With 1, only the
        // impact repeats in FlyEffect. With 2, only the number repeats in BeNumberEffect. Each
        // repeats ComboCount − 1 more times, ComboDelayTime apart.
        if (item.NowCombo > 1 && skillEffectItem.ComboType == 0)
        {
            OTimer.AddTimer(this, skillEffectItem.ComboDelayTime, item.NowCombo - 1, delegate(object obj1) {
                FlyEffect(atkCard, defCard, item);
            });
        }
        
    }
    /// <summary>
    /// A projectile aimed at a protected defender flies to the protector instead. The hit data
    /// still belongs to the original defender.
    /// </summary>
    void FlyEffect(UIBattleCard atkCard, UIBattleCard defCard, Defenfield item)
    {
        UIBattleCard defCardNow = null;
        if (defCard.protectCard != null)
        {
            defCardNow = defCard.protectCard;
        }
        else
        {
            defCardNow = defCard;
        }
        //计算防御方卡牌
        uiEffect.FlyEffect(atkCard.transform.position, defCardNow.transform.position, aoeDefCount, delegate ()
        {
            //攻击到
            int ComboCount = skillEffectItem.ComboCount;
            uiEffect.PlayBeAttack(defCardNow.transform.position, atkCard, delegate ()
            {
                // The camera shakes for shaking skills, or when the current attack is a crit.
                if (skillEffectItem.IsShake || attackfield.atkStatus == AtkStatus.Crit)
                {
                    //摄像机抖动特效
                    UICameraShake.SetShake(10, null);
                }
                NowDefStatus(atkCard, defCard, defCardNow, item);
            });
            if (ComboCount > 1 && skillEffectItem.ComboType == 1)
            {
                OTimer.AddTimer(this, skillEffectItem.ComboDelayTime, ComboCount - 1, delegate (object obj1)
                {
                    //防御单位被攻击动作
                    uiEffect.PlayBeAttack(defCardNow.transform.position, atkCard, delegate ()
                    {

                        NowDefStatus(atkCard, defCard, defCardNow, item);
                    });
                });
            }
            
        }, null);
    }
    /// <summary>
    /// A normal hit that is not dodged tints the card red. The first landing hit of the attack also
    /// applies the attacker's own buffer. A dodge animation plays only on each defender's first
    /// hit, and later dodged hits go straight to the numbers.
    /// </summary>
    void NowDefStatus(UIBattleCard atkCard, UIBattleCard defCard, UIBattleCard defCardNow, Defenfield item)
    {
        Defenfield itemNow = item;
        //防御单位被攻击动作
        if (itemNow.defType == DefType.Normal && itemNow.defStatus != DefStatus.Duck) {
            defCardNow.spriteCard.color = Color.red;
        }
        if (isAtkBuff)
        {
            isAtkBuff = false;
            AddAtkBuff(atkCard);
        }
        switch (itemNow.defStatus)
        {
            case DefStatus.Duck:
                if (itemNow.isFirst)
                {
                    itemNow.isFirst = false;
                    defCardNow.uiAnimation.DodgeBeAttack(defCardNow, delegate ()
                    {
                        BeNumberEffect(atkCard, defCard, itemNow, defCardNow);
                    });
                }
                else
                {
                    BeNumberEffect(atkCard, defCard, itemNow, defCardNow);
                }
                break;
            case DefStatus.Block:
                defCardNow.uiAnimation.BeAttack(defCardNow, delegate ()
                {
                    BeNumberEffect(atkCard, defCard, itemNow, defCardNow);
                });
                break;
            case DefStatus.Normal:
                defCardNow.uiAnimation.BeAttack(defCardNow, delegate ()
                {
                    BeNumberEffect(atkCard, defCard, itemNow, defCardNow);
                });
                break;
        }
        // Clears isFirst after Block and Normal hits too, so later hits know they are not the
        // first.
        if (itemNow.isFirst)
        {
            itemNow.isFirst = false;
        }          
    }
    /// <summary>
    /// Shows one hit's number, and for ComboType 2 repeats only the number ComboCount − 1 more
    /// times.
    /// </summary>
    void BeNumberEffect(UIBattleCard atkCard, UIBattleCard defCard, Defenfield itemNow, UIBattleCard defCardNow)
    {
        int ComboCount = skillEffectItem.ComboCount;
        BeNumber(atkCard, defCard, itemNow, defCardNow);
        if (ComboCount > 1 && skillEffectItem.ComboType == 2)
        {
            OTimer.AddTimer(this, skillEffectItem.ComboDelayTime, ComboCount - 1, delegate (object obj1)
            {
                BeNumber(atkCard, defCard, itemNow, defCardNow);
            });
        }
    }
    void AddAtkBuff(UIBattleCard atkCard)
    {
        if (atk.AddBuffer != BufferType.Null)
        {
            atkCard.AddAtkBuff(atk.AddBuffer, atkCard.gameObject);
        }
    }
    /// <summary>
    /// Each call is one hit. The death handler is set again on every hit. A card that dies while it
    /// is nextDyingCard is left in the dying state until the next attack's effect lands, and any
    /// other card is closed and reset.
    /// </summary>
    void BeNumber(UIBattleCard atkCard, UIBattleCard defCard, Defenfield itemNow, UIBattleCard defCardNow)
    {
        defCardNow.uiBlood.onDie = delegate ()
        {
            if (nextDyingCard != null && nextDyingCard == defCardNow)
            {
                isuiDyingCard = true;
                uiDyingCard = defCardNow;
                defCardNow.SetDying();
            }
            else
            {
                defCardNow.Close(delegate ()
                {
                    defCardNow.uiAnimation.DieBack(defCardNow);
                    defCardNow.spriteCard.color = Color.white;
                });
            }

        };
        // NowCombo equals ComboCount only before its first decrement. For example, with ComboCount
        // 3 the calls see 3, 2 and 1, so the flags are true, false and false.
        if (itemNow.NowCombo == skillEffectItem.ComboCount)
        {
            isCrit = true;
            isMiss = true;
        }
        else
        {
            isCrit = false;
            isMiss = false;
        }
        itemNow.NowCombo--;
        //攻击单位、防御单位数值变动
        if (itemNow.NowCombo == 0 && itemNow.isAttackOver)
        {
            if (itemNow.defType == DefType.Health)
            {
                defCardNow.uiBlood.Health(itemNow.Hurt);
            }
            else
            {
                defCardNow.uiBlood.Damage(itemNow.Hurt);
            }
            if (itemNow.AddBuffer != BufferType.Null && itemNow.AddBuffer != BufferType.Medical && itemNow.AddBuffer != BufferType.Vampire)
            {
                defCardNow.AddBuffer(itemNow.AddBuffer, defCardNow.gameObject);
            }
            if (itemNow.DelBuffer != BufferType.Null && itemNow.DelBuffer != BufferType.Medical && itemNow.DelBuffer != BufferType.Vampire)
            {
                defCardNow.DltBuffer(itemNow.DelBuffer);
            }
            if (itemNow.AddBuffer == BufferType.Medical )
            {
                defCardNow.IncreaseBuff(itemNow.AddBuffer, defCardNow.gameObject);
            }
            if (itemNow.DelBuffer == BufferType.Medical)
            {
                defCardNow.DltIncreaseBuff(itemNow.DelBuffer);
            }
            //移回去
            OTimer.AddTimer(this, 400, delegate (object obj) {
                if (itemNow.defType == DefType.Normal)
                {
                    if (defCardNow.spriteCard.color == Color.red && !isuiDyingCard)
                    {
                        defCardNow.spriteCard.color = Color.white;
                    }
                    else
                    {
                        isuiDyingCard = false;
                    }
                }
                defCardNow.DltBlock();
                if (itemNow.defStatus == DefStatus.Duck)
                {
                    MoveOver = false;
                    defCardNow.uiAnimation.DodgeBack(defCard, delegate ()
                    {
                        MoveOver = true;
                        AttackOver(atkCard, defCardNow);
                    });
                }
                else if (defCard.protectCard != null)
                {
                    MoveOver =false;
                    defCard.uiAnimation.BeProtectBack(defCard);
                    defCardNow.uiAnimation.ProtectBack(defCardNow, delegate ()
                    {
                        MoveOver = true;
                        AttackOver(atkCard, defCardNow);
                    });
                }
            });
        }
        // Every hit shows ComboHurt, not the full Hurt.
        SetHudText(itemNow.IsCrit, itemNow.defType, itemNow.defStatus, defCardNow.transform.position, itemNow.ComboHurt);
        //攻击次数减一
        attackComboCount--;
        // Zero means every hit on every defender has landed.
        if (attackComboCount == 0)
        {
            if (skillEffectItem.IsLocateFly && skillEffectItem.IsLocate)
            {
                uiEffect.MeleeBack(atkCard, delegate ()
                {
                    UIeffectMoveOver = true;
                    OTimer.AddTimer(this, 500, delegate (object obj) {
                        AttackOver(atkCard, defCardNow);
                    });
                    
                });
            }
            // Pads the attack so it lasts at least MaxFlyTime, then heals the attacker by
            // atk.Health and sets NumOver.
            end = DateTime.Now;
            TimeSpan ts = end - begin;
                x= (int)ts.TotalMilliseconds;
            OTimer.AddTimer(this, 500 + GetDelay(), delegate (object obj) {
                x = 0;
                if (atk.Health > 0) {
                    UIBeNumber.ShowHP(atk.Health.ToString(), atkCard.transform.position);
                    atkCard.uiBlood.Health(atk.Health);
                }
                NumOver = true;
                AttackOver(atkCard, defCardNow);
            });
        }
    }
    /// <summary>
    /// Scales the elapsed milliseconds by timeScale and returns what is left of MaxFlyTime, or 0.
    /// For example, with MaxFlyTime 1000 and 600 elapsed it returns 400 at timeScale 1, and 0 at
    /// timeScale 2, since 600 × 2 = 1200.
    /// </summary>
    private int GetDelay()
    {
        x = (int)(x * Time.timeScale);
        if(x < Global.GetInstance().gameConfigData.MaxFlyTime)
        {
            x = Global.GetInstance().gameConfigData.MaxFlyTime - x;
        }
        else
        {
            x = 0;
        }
        return x;
    }
    /// <summary>
    /// Several callbacks call this, and it moves on only once all three flags are true. Clearing
    /// NumOver makes later calls do nothing until the next attack's final hit sets it again.
    /// </summary>
    void AttackOver(UIBattleCard atkCard, UIBattleCard defCardNow)
    {
        if (NumOver && MoveOver && UIeffectMoveOver)
        {
            NumOver = false;
            bigSpaceBlackBG.Close(delegate ()
            {
                atkCard.SetPanelLayer(0);
                if (defCardNow != null)
                {
                    defCardNow.SetPanelLayer(0);
                }
                PlayBattle();
            });

        }
    }
    /// <summary>
    /// Plays a periodic buffer effect. The text style follows the buffer type and the HP change
    /// follows defType. The next item starts after a 1500 delay.
    /// </summary>
    void AppBuffer(Bufferfield buffer)
    {
        SetTeam(buffer.IsPlayer);
        UIBattleCard defCard = attTeam.uiCard[buffer.Local - 1];
        if (buffer.Buffer == BufferType.Medical)
        {
            UIBeNumber.ShowHP(buffer.Hurt.ToString(), defCard.transform.position);
        }
        else
        {
            UIBeNumber.ShowBufferDamage(buffer.Hurt.ToString(), defCard.transform.position);
        }
        OTimer.AddTimer(this, 1500, delegate (object obj) {
            PlayBattle();
        });
        if (buffer.defType == DefType.Health)
        {
            defCard.uiBlood.Health(buffer.Hurt);
        }
        else
        {
            defCard.uiBlood.Damage(buffer.Hurt);
        }
        
    }
    /// <summary>
    /// Removes a buffer and moves on at once, with no delay.
    /// </summary>
    void DltBuffer(Clearfield clear)
    {
        SetTeam(clear.IsPlayer);
        UIBattleCard defCard = attTeam.uiCard[clear.Local - 1];
        if (clear.DelBuffer == BufferType.Medical)
        {
            defCard.DltIncreaseBuff(clear.DelBuffer);
        }      
        else
        {
            defCard.DltBuffer(clear.DelBuffer);
        }
        PlayBattle();
    }
    /// <summary>
    /// Picks the floating text style from the defender's status. isCrit and isMiss mark the first
    /// hit of a combo.
    /// </summary>
    void SetHudText(bool isDefCrit, DefType defType, DefStatus defStatus, Vector3 text, int Hurt)
    {
        switch (defStatus)
        {
            case DefStatus.Normal:
                if (defType == DefType.Health)
                {
                    if (isDefCrit)
                    {
                        UIBeNumber.ShowCritDamage(Hurt.ToString(), text, true, isCrit);
                    }
                    else
                    {
                        UIBeNumber.ShowHP(Hurt.ToString(), text);
                        
                    }
                }
                else
                {
                    if (isDefCrit)
                    {
                        UIBeNumber.ShowCritDamage(Hurt.ToString(), text, false, isCrit);
                    }
                    else
                    {
                        UIBeNumber.ShowDamage(Hurt.ToString(), text);
                    }
                }
                break;
            case DefStatus.Block:
                UIBeNumber.ShowBlockDamage(Hurt.ToString(), text);
                break;
            case DefStatus.Duck:
                UIBeNumber.ShowMiss(text, isMiss);
                break;
        }
    }

    /// <summary>
    /// After a 1000 delay, loads a bench card into the given slot. It shows the name only if this
    /// battle type shows names and the toggle is on.
    /// </summary>
    void PlayBench(Benchfield bench)
    {
        SetTeam(bench.IsPlayer);
        OTimer.AddTimer(this, 1000, delegate (object obj) {
            attTeam.LoadBench(bench.BenchIndex, bench.Local, hasShowName()&&isNameShow, delegate
            {
                PlayBattle();
            }, uiEffect);
        });

    }
    /// <summary>
    /// Shows the formation match-up. A formation whose RestraintID is the other side's ID is
    /// coloured green and the other red, and both are grey when neither restrains the other.
    /// </summary>
    void PlayFight(Fightfield fight)
    {
        MatrixMethod gdMatrixPlay = Global.GetInstance().matrixData.GetMatrix(fight.PlayFightID);
        MatrixMethod gdMatrixEnemi = Global.GetInstance().matrixData.GetMatrix(fight.EnemiFightID);
        if (gdMatrixPlay != null && gdMatrixEnemi != null)
        {
            MatrixShow.SetActive(true);
            if (gdMatrixPlay.RestraintID == gdMatrixEnemi.ID)
            {
                MatrixInfo.text = "[00FF00]" + gdMatrixPlay.Name + "[-] [FFFF00]VS[-] [FF0000]" + gdMatrixEnemi.Name + "[-]";
            }
            else if (gdMatrixEnemi.RestraintID == gdMatrixPlay.ID)
            {
                MatrixInfo.text = "[FF0000]" + gdMatrixPlay.Name + "[-] [FFFF00]VS[-] [00FF00]" + gdMatrixEnemi.Name + "[-]";
            }
            else
            {
                MatrixInfo.text = "[EEEEEE]" + gdMatrixPlay.Name + "[-] [FFFF00]VS[-] [EEEEEE]" + gdMatrixEnemi.Name + "[-]";
            }
        }
        // The next item starts when the VS effect finishes.
        fightEffect.SetPlay(CardStyle.GetFightVS(fight.VS), CardStyle.GetFightICO(fight.PlayFightID), CardStyle.GetFightICO(fight.EnemiFightID), delegate ()
        {
            PlayBattle();
        });
        // After a 450 delay, sets both sides' formation state. VS 2 sets the player side false, VS
        // 1 sets the enemy side false, and any other value sets both true.
        OTimer.AddTimer(this, 450, delegate (object obj) {
            //我方阵
            bool isAttackFight = fight.VS == 2 ? false : true;
            bool isDefenceFight = fight.VS == 1 ? false : true;
            for (int i = 0; i < PlayerTeam.uiCard.Length; i++)
            {
                PlayerTeam.uiCard[i].FightChange(isAttackFight);
            }

            //敌方阵
            for (int i = 0; i < EnemyTeam.uiCard.Length; i++)
            {
                EnemyTeam.uiCard[i].FightChange(isDefenceFight);
            }
        });
    }

    /// <summary>
    /// The click handler removes itself, so only one click counts.
    /// </summary>
    public void JumpShow()
    {
        Debug.LogWarning("JumpShow");
        btnJump.gameObject.SetActive(true);
        UIEventListener.Get(btnJump.gameObject).onClick = delegate (GameObject go)
        {
            UIEventListener.Get(btnJump.gameObject).onClick = null;
            JumpOver();
        };
    }
    /// <summary>
    /// Moves NowCount past the end so any pending PlayBattle call does nothing.
    /// </summary>
    public void JumpOver()
    {
        NowCount = battlefield.Battlefields.Count + 1;
        BattleOver();
    }

    public void ResetShow()
    {
        btnReset.SetActive(true);
        UIEventListener.Get(btnReset).onClick = delegate (GameObject go)
        {
            uiMessage.Load("[4d2d09]是否确定重播该战报？[-]", delegate ()
            {
                ResetPlay();

            }, true);

        };
    }
    /// <summary>
    /// IsReset makes the reloaded scene show the skip button on the second step and skip the timed
    /// auto-jump.
    /// </summary>
    public void ResetPlay()
    {
        UIAlter.Open();
        btnJump.gameObject.SetActive(false);
        BattleManager.GetInstance().IsReset = true;
        IsCardTeamFinish = false;
        IsBeginBattle = false;
        OpenScenes(ScenesID.BattleMain);
    }
    
    /// <summary>
    /// Runs once. After a one-shot 1500 delay, a NormalFightRecord with a winner name shows the
    /// record message with replay and back actions. Otherwise it shows the win panel, which Scout
    /// battles always get, or the fail panel.
    /// </summary>
    void BattleOver()
    {
        if (!isJump)
        {
            Debug.Log("isJump");
            isJump = true;
            OTimer.AddTimer(this, 1500,1, delegate (object obj) {
                if(BattleManager.GetInstance().nowType== BattleType.NormalFightRecord && BattleManager.GetInstance().WinName != null)
                {
                    bool isDraw = false;
                    // A draw needs 30 turns and a living card on each side. IsLose becomes true
                    // when any player card still has HP.
                    if (BattleManager.GetInstance().nowBattlefield.TurnCount == 30)
                    {
                        bool IsLose = false;
                        bool isEnemyAlive = false;
                        foreach (UIBattleCard card in PlayerTeam.nowCards)
                        {
                            if (card.uiBlood.HP > 0)
                            {
                                IsLose = true;
                                break;
                            }
                        }
                        foreach (UIBattleCard card in EnemyTeam.nowCards)
                        {
                            if (card.uiBlood.HP > 0)
                            {
                                isEnemyAlive = true;
                                break;
                            }
                        }
                        if (IsLose && isEnemyAlive)
                        {
                            isDraw = true;
                        }
                    }
                    uiBattMessage.Load(BattleManager.GetInstance().WinName, isDraw, () => { ResetPlay(); }, () => { BackGameMain(); }, isShow: true);
                }
                else if (IsWin || BattleManager.GetInstance().nowType == BattleType.Scout)
                {
                    PlayWin();
                }
                else
                {
                    PlayFail();
                }
            }, true);
        }
    }
    public void PlayWin()
    {

        // A win clears the copy level that was attacked, and a fail records it as lastCopyLevel.
        Global.GetInstance().usercopy.Clear(Global.GetInstance().AttackCopyLevel);
        Debug.Log("PlayWin");
        PlayAccour(winAccout);
    }
    public void PlayFail()
    {
        Global.GetInstance().usercopy.lastCopyLevel = Global.GetInstance().AttackCopyLevel;
        Trace.Log("PlayFail");
        IsWin = false;
        PlayAccour(failAccout);
    }
    public void PlayAccour(UIBattleAccout uiBattleAccout)
    {
        PlaySound(IsWin ? "Sound-FightWin" : "Sound-FightLose");
        // After a 2000 delay, the result sound stops looping.
        GTimer.AddTimer(mono, 2000, obj => { sound.audio.loop = false; });

        UniverAccout(uiBattleAccout);
    }
    /// <summary>
    /// Loads the result panel with three callbacks: one on load that wires the help button, one on
    /// background click, and one for replay.
    /// </summary>
    public void UniverAccout(UIBattleAccout uiBattleAccout)
    {
        uiBattleAccout.Load(battlefield, delegate ()
        {
            if (uiBattleAccout.uiFailHelp != null)
            {
                uiBattleAccout.uiFailHelp.onClick = delegate ()
                {
                    BGClick(uiBattleAccout, false);
                };
            }
        }, delegate ()
        {
            BGClick(uiBattleAccout, false);
        }, delegate ()
        {
            ResetPlay();
        });
    }
    /// <summary>
    /// On a win with a selected helper, a friend gains intimacy and help count, and a non-friend
    /// gets the helper panel. The recursive call passes isOver as true, so the second pass goes
    /// straight to BackGameMain.
    /// </summary>
    void BGClick(UIBattleAccout uiBattleAccout, bool isOver)
    {
        UIMask.Open();
        HelperUser helper = Global.GetInstance().userHelpers.selectHelperUser;
        if (helper != null && IsWin && !isOver)
        {
            Trace.Log(helper);
            if (helper.isFriend)
            {
                helper.friendInfo.intimacy++;
                helper.friendInfo.helpCount++;
                Global.GetInstance().userfriend.AddSelected(helper.PlayerID);
                Global.GetInstance().userHelpers.selectHelperUser = null;
                BGClick(uiBattleAccout, true);
            }
            else
            {
                uiBattleAccout.Load(helper, delegate ()
                {
                    Global.GetInstance().userHelpers.CheckAndDelHelperUser();
                    UIMask.Close();
                }, delegate ()
                {
                    BGClick(uiBattleAccout, true);
                });
            }
        }
        else
        {
            BackGameMain();
        }
    }

    /// <summary>
    /// Makes BackGameMain run once.
    /// </summary>
    bool islock = false;
    /// <summary>
    /// Closes all cards and restores time scale and manager state. It hides both result panels,
    /// then opens the test scene or the main scene.
    /// </summary>
    void BackGameMain()
    {
        if (!islock)
        {            
            islock = true;
            PlayerTeam.nowCards.ForEach(delegate (UIBattleCard card)
            {
                card.Close();
            });
            EnemyTeam.nowCards.ForEach(delegate (UIBattleCard card)
            {
                card.Close();
            });
            Global.GetInstance().userHelpers.selectHelperUser = null;
            Time.timeScale = 1;
            BattleManager.GetInstance().ClearBigSpace();
            BattleManager.GetInstance().IsReset = false;
                winAccout.gameObject.SetActive(false);
                winAccout.battleAccount.SetShow(false);
                winAccout.friendAccount.gameObject.SetActive(false);
                failAccout.gameObject.SetActive(false);
                failAccout.battleAccount.SetShow(false);
                failAccout.friendAccount.gameObject.SetActive(false);
            winAccout.topBG.Close();
            winAccout.titleBG.Close();
            failAccout.topBG.Close();
            failAccout.titleBG.Close();
                if (Global.isBattleTest)
                {
                    OpenScenes(ScenesID.BattleTest);
                }
                else
                {
                    LoadOpenSecenes(ScenesID.GameMain);
                    Debug.LogWarning("战斗场景返回:  " + ScenesAssetManage.StrError + "   GameTimeScale:  " + Global.GetInstance().gameConfigData.GameTimeScale);
                    Time.timeScale = 1;
                }
        }
    }

    int[] beAttackArray;
    Defenfield[] defenfieldArray;
    /// <summary>
    /// Puts defenders in hit order by slot and attaches each one's card. AoeType 1 and 2 use the
    /// column order 1, 4, 2, 5, 3, 6, and other types use 1 to 6. For example, slots [2, 4] become
    /// 4, 2 for AoeType 1 and 2, 4 otherwise.
    /// </summary>
    Defenfield[] Sort(Defenfield[] Defenfields)
    {
        if (skillEffectItem.AoeType == 1 || skillEffectItem.AoeType == 2)
        {
            beAttackArray = new int[] { 1, 4, 2, 5, 3, 6 };
        }
        else
        {
            beAttackArray = new int[] { 1, 2, 3, 4, 5, 6 };
        }
        int count = 0;
        int beAttackCount = beAttackArray.Length;

        int DefenfieldsCount = Defenfields.Length;
        defenfieldArray = new Defenfield[DefenfieldsCount];
        for (int i = 0; i < beAttackCount; i++)
        {
            for (int j = 0; j < DefenfieldsCount; j++)
            {
                if (beAttackArray[i] == Defenfields[j].Local)
                {
                    SetTeam(Defenfields[j].IsPlayer);
                    Defenfields[j].uiCard = attTeam.uiCard[Defenfields[j].Local - 1];
                    defenfieldArray[count] = Defenfields[j];
                    count++;
                }                
            }
        }        
        return defenfieldArray;
    }
}
