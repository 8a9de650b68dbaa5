/*
 * Plays skill effects on a UI layer: release, projectile, hit, melee and gather-energy effects,
 * plus animations that use copies of the attacking card for multi-strike and located attacks.
 * Awake collects the child EffectControl templates. GetEffectControl finds a template by name, and
 * GetEffect hands out a pooled or newly instantiated copy under effectGO, which spawnParticle or
 * spawnLoopParticle then scales, places and plays. The other methods read m_skill, and
 * PlayBeAttack also reads hitOffset; only PlayAttack sets these, so it has to run first for each
 * skill. Callers chain the steps through OnBack callbacks, and a missing effect calls the callback
 * at once so the chain still continues.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ui特效播放类
/// </summary>
public class UIEffect : UIBase
{

    public const int ShakeCount = 10;

    /// <summary>
    /// Parent object for every effect copy that GetEffect and SetActiveEffect instantiate.
    /// </summary>
    public UnityEngine.GameObject effectGO;

    /// <summary>
    /// 特效数据
    /// </summary>
    private EffectControl[] ParticleExamples;
    /// <summary>
    /// 播放特效执行
    /// </summary>
    private int exampleIndex;

    /// <summary>
    /// World anchors indexed by FlyLocate. GetLocate reads entries 1 and 2, so the array needs at
    /// least three.
    /// </summary>
    public Transform[] locatePositionArray;

    /// <summary>
    /// 当前技能
    /// </summary>
    private SkillEffectItem m_skill;
    /// <summary>
    /// 释放效果偏移
    /// </summary>
    private Vector3 releaseOffset;
    /// <summary>
    /// 命中效果偏移
    /// </summary>
    private Vector3 hitOffset;
    /// <summary>
    /// 计数群攻
    /// </summary>
    private int flyCount;
    /// <summary>
    /// 群攻计数
    /// </summary>
    private int aoeDefCount;
    /// <summary>
    /// 近战攻击特效
    /// </summary>
    private Vector3 meleePos;
    //缓存
    List<EffectControl> cacheEffectList = new List<EffectControl>();

    /// <summary>
    /// The card copies that SingleFly uses. After the first call of a run, this is the same list
    /// object stored in attCardDic, but reversed, so index 0 is the attacking card itself.
    /// </summary>
    private List<UIBattleCard> attCardListFly = new List<UIBattleCard>();
    /// <summary>
    /// The first SingleFly call of a run clears this and builds the list. The call with isLast sets
    /// it back to true.
    /// </summary>
    private bool isSingle=true;//第一个单次攻击
    /// <summary>
    /// For each attacking card, holds two clones followed by the original card. GetFlyAttCard
    /// builds these and keeps them for reuse.
    /// </summary>
    private Dictionary<int, List<UIBattleCard>> attCardDic = new Dictionary<int, List<UIBattleCard>>();

    protected override void Awake()
    {
        base.Awake();
        // Every child becomes a template, in child order. Only copies made by GetEffect or
        // SetActiveEffect are played.
        List<EffectControl> effect = new List<EffectControl>();
        for (int i = 0, imax = transform.childCount; i < imax; i++)
        {
            GameObject child = transform.GetChild(i).gameObject;
            effect.Add(child.GetComponent<EffectControl>());
        }

        ParticleExamples = effect.ToArray();
    }

    /// <summary>
    /// 播放攻击效果
    /// </summary>
    /// <param name="skill">技能特效</param>
    /// <param name="attackCard">施放技能的卡牌</param>
    /// <param name="defCard">受击的卡牌</param>
    public void PlayAttack(SkillEffectItem skill, UIBattleCard attackCard, Vector3 attTarget, UIBattleCard defCard, OnBack onFinish)
    {
        m_skill = skill;
        // TransformPoint turns the skill offsets from this object's local space into world points,
        // and only their x and y are added to targets later. hitOffset is kept for PlayBeAttack.
        releaseOffset = transform.TransformPoint((float)m_skill.ReleaseOffsetX, (float)m_skill.ReleaseOffsetY, 0);
        hitOffset = transform.TransformPoint((float)m_skill.HitOffsetX, (float)m_skill.HitOffsetY, 0);
        // For a moving skill cast by an enemy card, the y offset is subtracted instead of added.
        // For example, a release y of 0.1 lowers the target by 0.1 instead of raising it.
        if (m_skill.IsMove && !attackCard.IsPlayer)
        {
            attTarget.x += releaseOffset.x;
            attTarget.y -= releaseOffset.y;
        }
        else
        {
            attTarget.x += releaseOffset.x;
            attTarget.y += releaseOffset.y;
        }
        // With no release effect, the callback runs at once so the caller's sequence still moves
        // on.
        EffectControl effect = GetEffectControl(m_skill.ReleaseEffect);
        if (effect != null)
        {

            spawnParticle(effect, m_skill.ReleaseVoice, () =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            }, attTarget, m_skill.ReleaseEffectSize, attackCard);
        }
        else
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    /// <summary>
    /// 飞行特效
    /// </summary>
    public void FlyEffect(Vector3 attTarget, Vector3 target, int aoeDefCount, OnBack onFinish, OnBack onDltFinish)
    {
        //飞行特效
        if (!m_skill.IsLocateFly)
        {

            // Located-fly skills skip the projectile here, because LocateFly animates card copies
            // instead. Both skip paths still call onFinish.
            EffectControl flyEffect = GetEffectControl(m_skill.FlyEffect);
            if (flyEffect != null)
            {
                BeginFly(flyEffect, attTarget, target, aoeDefCount, onFinish, onDltFinish);
            }
            else
            {
                if (onFinish != null)
                {
                    onFinish();
                }
            }
        }
        else
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }

    /// <summary>
    /// Animates one copy of the attacking card in a multi-strike. The copy charges and moves onto
    /// the defender. It swings out to one side point and back, then out to the other side point and
    /// back. It calls onFinish on each of its three landings. After the third landing it marks
    /// nowDef.isAttackOver, waits 300 ms and returns to the attacker's position.
    /// </summary>
    public void SingleFly(UIBattleCard attcard, UIBattleCard defcard, Defenfield nowDef, int index, bool isLast, OnBack moveBack, OnBack onFinish)
    {

        if (isSingle)//初始化复制卡牌
        {
            isSingle = false;
            attCardListFly = GetFlyAttCard(attcard);
            // Reverse works in place on the list stored in attCardDic, turning [clone, clone,
            // original] into [original, clone, clone]. After this, index 0 drives the attacking
            // card itself.
            attCardListFly.Reverse();
        }
        bool isFirst = false;
        if (index == 0)
        {
            isFirst = true;
        }
        Vector3 aCard = attcard.transform.position;
        Vector3 dCard = defcard.transform.position;
        // The two side points are the defender's position plus and minus this vector. Their order
        // is swapped by side, so player cards and enemy cards swing out in opposite directions
        // first.
        Vector3 offset = transform.TransformPoint(60, 120, 0f);
        Vector3 dcard1 = dCard + offset;
        Vector3 dcard2 = dCard - offset;
        List<Vector3> dcard = new List<Vector3>();
        float time = 0.2f;
        float shorttime = 0.15f;

        if (attcard.IsPlayer)
        {
            dcard.Add(dcard1);
            dcard.Add(dcard2);
        }
        else
        {
            dcard.Add(dcard2);
            dcard.Add(dcard1);
        }

        attCardListFly[index].Panel.alpha = 1f;
        attCardListFly[index].BloodShow();
        attCardListFly[index].uiAnimation.MeleeAttackMove(attCardListFly[index], () =>
        {
            // Tween group 6 keeps this fade separate from the group 5 tween that LocateFly uses on
            // the same card objects.
            TweenAlpha tweenAlpha = GetTweenAlpha(attCardListFly[index], 6);
            AttCardMove(attCardListFly[index], dCard, tweenAlpha, 0.2f, 1f, time, () =>
            {
                if (onFinish != null)
                {
                    onFinish();
                }
                AttCardMove(attCardListFly[index], dcard[0], tweenAlpha, 1f, 0.4f, shorttime, () =>
                {
                    AttCardMove(attCardListFly[index], dCard, tweenAlpha, 0.4f, 1f, shorttime, () =>
                    {
                        if (onFinish != null)
                        {
                            onFinish();
                        }
                        AttCardMove(attCardListFly[index], dcard[1], tweenAlpha, 1f, 0.4f, shorttime, () =>
                        {
                            AttCardMove(attCardListFly[index], dCard, tweenAlpha, 0.4f, 1f, shorttime, () =>
                            {
                                nowDef.isAttackOver = true;
                                if (onFinish != null)
                                {
                                    onFinish();
                                }
                                OTimer.AddTimer(MonoMainScene.mono, 300, (obj) =>
                                {
                                    AttCardMove(attCardListFly[index], aCard, tweenAlpha, 1, 1f, time, () =>
                                    {
                                        // After the reversal, index 0 is the real card, so it
                                        // stays visible and returns to idle. The clones are hidden
                                        // again for reuse.
                                        if (isFirst)
                                        {
                                            attCardListFly[index].Panel.alpha = 1f;
                                            attCardListFly[index].uiAnimation.Idle();
                                        }
                                        else
                                        {
                                            attCardListFly[index].Panel.alpha = 0f;
                                        }
                                        if (isLast && moveBack != null)
                                        {
                                            // Undo the reversal before GetFlyAttCard runs again,
                                            // because its lookup compares index 2 with the
                                            // attacking card.
                                            attCardListFly.Reverse();
                                            attCardListFly[index].SetPanelLayer(0);
                                            isSingle = true;
                                            moveBack();
                                        }
                                    });
                                });
                            });
                        });

                    });
                });
            });
        });
    }
    /// <summary>
    /// Starts a move and an alpha fade that have the same duration. onFinish follows the move, not
    /// the fade.
    /// </summary>
    private void AttCardMove(UIBattleCard attCard, Vector3 dcard, TweenAlpha tweenAlpha, float form, float to, float time, OnBack onFinish)
    {
        attCard.uiAnimation.CardMove(attCard, dcard, time, () =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }, true);
        SetAlpha(tweenAlpha, form, to, time);
        tweenAlpha.Play(true);
    }
    /// <summary>
    /// The key mixes StaticID and Location and adds a side offset, so each side keeps its own
    /// clones. Two different cards whose StaticID/Location sums match step on to the next free key.
    /// </summary>
    private List<UIBattleCard> GetFlyAttCard(UIBattleCard attcard)
    {
        List<UIBattleCard> cardList;
        // For example, StaticID 1005 at Location 3 on the player side gives 1008 + 10000000 =
        // 10001008.
        int id = attcard.NowCard.StaticID + attcard.NowCard.Location;
        if (attcard.IsPlayer)
        {
            id = id + 10000000;
        }
        else
        {
            id = id + 20000000;
        }
        while (attCardDic.ContainsKey(id) && attCardDic[id][2] != attcard)
        {
            id++;
        }
        if (attCardDic.ContainsKey(id))
        {
            cardList = attCardDic[id];
        }
        else
        {
            cardList = new List<UIBattleCard>();
        }

        // The original card is hidden and raised to layer 800 on every call, so its copies draw
        // above other cards. The closing steps of SingleFly and LocateFly set the layer back to 0.
        attcard.Panel.alpha = 0f;
        attcard.SetPanelLayer(800);

        // Clones are made once per key, after the original has been hidden, under the same parent,
        // and named 0 and 1. The original is appended last, so index 2 holds it.
        if (cardList.Count == 0)
        {
            GameObject panel = attcard.gameObject.transform.parent.gameObject;
            for (int i = 0; i < 2; i++)
            {
                GameObject obj = PrefabHelper.InstantiatePrefab(attcard.gameObject, panel);
                UIBattleCard card = obj.GetComponent<UIBattleCard>();

                card.name = i.ToString();
                cardList.Add(card);
            }
            cardList.Add(attcard);
            attCardDic.Add(id, cardList);
        }

        return cardList;
    }
    /// <summary>
    /// Returns the card's TweenAlpha for the given group, adding one if none matches. It is always
    /// returned disabled, so nothing fades until the caller sets values and plays it.
    /// </summary>
    private TweenAlpha GetTweenAlpha(UIBattleCard attcard, int tweenGroup)
    {
        TweenAlpha[] tweenAlpha = attcard.uiAnimation.gameObject.GetComponents<TweenAlpha>();
        TweenAlpha tween = null;
        if (tweenAlpha.Length == 0)
        {
            tween = attcard.uiAnimation.gameObject.AddComponent<TweenAlpha>();
            tween.tweenGroup = tweenGroup;
            tween.enabled = false;
            return tween;
        }
        else
        {
            foreach (TweenAlpha tw in tweenAlpha)
            {
                if (tw.tweenGroup == tweenGroup)
                {
                    tween = tw;
                    tween.enabled = false;
                    return tween;
                }
            }
            tween = attcard.uiAnimation.gameObject.AddComponent<TweenAlpha>();
            tween.tweenGroup = tweenGroup;
            tween.enabled = false;
            return tween;
        }

    }

    /// <summary>
    /// LocalPos1 serves player attackers and LocalPos2 serves enemy attackers. LocateFly reads
    /// indexes 0 to 2, and MeleeAtkEffect reads index 1.
    /// </summary>
    public Transform[] LocalPos1 = new Transform[] { };//卡牌飞行点
    public Transform[] LocalPos2 = new Transform[] { };//卡牌飞行点
    /// <summary>
    /// 飞行位置
    /// </summary>
    public void LocateFly(UIBattleCard attcard, OnBack moveBack, OnBack onFinish)
    {
        // Runs three staggered strikes, each to its own LocalPos point: the first clone starts at
        // once, the second clone after 600 ms, and the original card after 1200 ms. onFinish fires
        // once per strike. moveBack fires after the original card has come home.
        EffectControl flyEffect = GetEffectControl(m_skill.FlyEffect);
        if (flyEffect != null)
        {
            flyEffect.SetRotate(attcard);
            Vector3 aCard = attcard.transform.position;
            Vector3 acard = new Vector3();
            List<UIBattleCard> attCardList = GetFlyAttCard(attcard);
            Transform[] localPos = new Transform[] { };
            if (attcard.IsPlayer)
            {
                localPos = LocalPos1;
                // FlyLocate is written into the shared skill data and picks the anchor where the
                // fly effect appears: 2 for player attackers, 1 for enemy attackers.
                m_skill.FlyLocate = 2;
                // A waypoint 60 up from the attacker and 40 to the right for player cards, or 40
                // to the left for enemy cards, used on the way back.
                acard = aCard + new Vector3(40, 60);
            }
            else
            {
                localPos = LocalPos2;
                m_skill.FlyLocate = 1;
                acard = aCard + new Vector3(-40, 60);
            }
            float time = 0.15f;
            attCardList[0].Panel.alpha = 1f;
            attCardList[0].BloodShow();
            attCardList[0].uiAnimation.MeleeAttackMove(attCardList[0], () =>
            {
                TweenAlpha tweenAlpha = GetTweenAlpha(attCardList[0], 5);
                SetAlpha(tweenAlpha, 0.2f, 1f, time);
                tweenAlpha.Play(true);
                attCardList[0].uiAnimation.CardMove(attCardList[0], localPos[0].position, time, () =>
                {
                    // The fly effect is spawned only once, when the first copy reaches its point.
                    spawnParticle(flyEffect, m_skill.FlyVoice, null, GetLocate(m_skill.FlyLocate), m_skill.FlyEffectSize, null);
                    SetAlpha(tweenAlpha, 1f, 0f, 0.3f);
                    // With NGUI's oneShot flag set, the handler is removed after it runs, so later
                    // plays of this tween do not repeat it.
                    EventDelegate.Add(tweenAlpha.onFinished, () =>
                    {
                        attCardList[0].Panel.alpha = 0f;
                        attCardList[0].uiAnimation.DieBack(attCardList[0]);

                        if (onFinish != null)
                        {
                            onFinish();
                        }
                    }, true);
                    tweenAlpha.Play(true);
                }, true);
            });

            OTimer.AddTimer(this, 600, (obj1) =>
            {
                attCardList[1].Panel.alpha = 1f;
                attCardList[1].BloodShow();
                TweenAlpha tweenAlpha1 = GetTweenAlpha(attCardList[1], 5);
                SetAlpha(tweenAlpha1, 0.4f, 1f, time);

                EventDelegate.Add(tweenAlpha1.onFinished, () =>
                {
                    if (onFinish != null)
                    {
                        onFinish();
                    }
                }, true);
                tweenAlpha1.Play(true);
                attCardList[1].uiAnimation.CardMove(attCardList[1], localPos[1].position, time, () =>
                {
                    SetAlpha(tweenAlpha1, 1f, 0f, 0.3f);
                    OTimer.AddTimer(MonoMainScene.mono, 300, (obj) =>
                    {
                        attCardList[1].Panel.alpha = 0f;
                        attCardList[1].uiAnimation.DieBack(attCardList[1]);
                    });
                    tweenAlpha1.Play(true);
                }, true);
            });
            // The original card's tween is fetched now but used only when the 1200 ms timer fires.
            TweenAlpha tweenAlpha2 = GetTweenAlpha(attcard, 5);
            OTimer.AddTimer(this, 1200, (obj2) =>
            {
                attCardList[2].Panel.alpha = 1f;
                SetAlpha(tweenAlpha2, 0.4f, 1f, time);
                EventDelegate.Add(tweenAlpha2.onFinished, () =>
                {
                    if (onFinish != null)
                    {
                        onFinish();
                    }

                }, true);
                tweenAlpha2.Play(true);
                attCardList[2].uiAnimation.CardMove(attCardList[2], localPos[2].position, time, () =>
                {
                    SetAlpha(tweenAlpha2, 1f, 0f, 0.3f);
                    OTimer.AddTimer(MonoMainScene.mono, 300, (obj) =>
                    {
                        SetAlpha(tweenAlpha2, 0f, 0.2f, time * 1.5f - 0.3f);
                        tweenAlpha2.Play(true);
                        attCardList[2].uiAnimation.MoveBack(attCardList[2].gameObject, time * 1.5f - 0.3f, acard, () =>
                        {
                            SetAlpha(tweenAlpha2, 0.2f, 1f, 0.3f);
                            tweenAlpha2.Play(true);
                            attCardList[2].uiAnimation.MoveBack(attCardList[2].gameObject, 0.3f, aCard, () =>
                            {
                                // Once the original card is home, both clones are hidden and the
                                // original's layer goes back to 0 before moveBack runs.
                                attCardList[0].Panel.alpha = 0f;
                                attCardList[1].Panel.alpha = 0f;
                                attCardList[2].SetPanelLayer(0);
                                if (moveBack != null)
                                {
                                    moveBack();
                                }
                            });
                        });
                    });
                    tweenAlpha2.Play(true);
                }, true);

            });

        }
        else
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
    /// <summary>
    /// 近战攻击特效处理
    /// </summary>
    public void MeleeAtkEffect(UIBattleCard attCard, OnBack onFinish)
    {
        // Stores the start position in meleePos for MeleeBack and raises the card to layer 800. It
        // then plays the charge, moves to LocalPos point 1 of the card's side and plays the
        // attack. After that, the fly effect appears at the FlyLocate anchor and onFinish runs.
        EffectControl flyEffect = GetEffectControl(m_skill.FlyEffect);
        if (flyEffect != null)
        {
            flyEffect.SetRotate(attCard);
            meleePos = attCard.transform.position;
            Transform localPos;
            if (attCard.IsPlayer)
            {
                localPos = LocalPos1[1];
                m_skill.FlyLocate = 2;
            }
            else
            {
                localPos = LocalPos2[1];
                m_skill.FlyLocate = 1;
            }
            float time = 0.15f;
            attCard.SetPanelLayer(800);
            attCard.uiAnimation.MeleeAttackMove(attCard, () =>
             {
                 attCard.uiAnimation.CardMove(attCard, localPos.position, time, () =>
                 {
                     attCard.uiAnimation.MeleeAttack(attCard, () =>
                     {
                         spawnParticle(flyEffect, m_skill.FlyVoice, null, GetLocate(m_skill.FlyLocate), m_skill.FlyEffectSize, null);
                         if (onFinish != null)
                         {
                             onFinish();
                         }
                     });
                 }, true);
             });

        }
        else
        {
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
    /// <summary>
    /// 近战攻击返回
    /// </summary>
    public void MeleeBack(UIBattleCard attCard, OnBack onFinish)
    {
        // Uses meleePos saved by the last MeleeAtkEffect call; the card moves back there in 0.2 s.
        attCard.uiAnimation.MoveBack(attCard.gameObject, 0.2f, meleePos, () =>
        {
            if (onFinish != null)
            {
                onFinish();
            }
        });
    }
    /// <summary>
    /// 设置tween透明度
    /// </summary>
    private void SetAlpha(TweenAlpha alpha, float form, float to, float time)
    {
        // Called before every Play, so one tween is reused with new values for each leg of a
        // sequence.
        alpha.from = form;
        alpha.to = to;
        alpha.duration = time;
        alpha.ResetToForward(true);
    }
    /// <summary>
    /// 飞行特效逻辑
    /// </summary>
    private void BeginFly(EffectControl flyEffect, Vector3 attTarget, Vector3 target, int aoeDefCount, OnBack onFinish, OnBack onDltFinish)
    {

        // flyCount counts projectiles launched for an AoE. A flight that finishes while it equals
        // aoeDefCount resets it to 0, so the next AoE starts from zero.
        spawnLoopParticle(flyEffect, m_skill.FlyVoice, () =>
        {
            if (aoeDefCount == flyCount)
            {
                flyCount = 0;
            }
            if (onFinish != null)
            {
                onFinish();
            }
        }, m_skill.FlyTime, attTarget, target, m_skill.IsRotate, m_skill.FlyEffectSize, aoeDefCount, onDltFinish);
    }

    public Vector3 GetLocate(int flyLocate)
    {
        // The FlyLocate values set in this class are 1 and 2.
        return locatePositionArray[flyLocate].position;
    }

    /// <summary>
    /// 播放被攻击特效
    /// </summary>
    /// <param name="target">目标</param>
    public void PlayBeAttack(Vector3 target, UIBattleCard attCard, OnBack onFinish)
    {
        // Mirrors the hit offset vertically for enemy attackers, like PlayAttack does for the
        // release offset, but the condition here is IsHitRotate. onFinish runs right after the
        // effect starts and does not wait for it to end.
        EffectControl hitEffect = GetEffectControl(m_skill.HitEffect);
        if (!attCard.IsPlayer && m_skill.IsHitRotate)
        {
            target.x += hitOffset.x;
            target.y -= hitOffset.y;
        }
        else
        {
            target.x += hitOffset.x;
            target.y += hitOffset.y;
        }
        if (hitEffect != null)
        {
            spawnParticle(hitEffect, m_skill.HitVoice, null, target, m_skill.HitEffectSize, attCard);
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    public void PlayGatherEnergy(UIBattleCard attCard, OnBack onFinish)
    {
        // The single bigSpaceEffect instance is moved onto the attacker and replayed each time.
        bigSpaceEffect.transform.position = attCard.transform.position;
        bigSpaceEffect.SetPlay(onFinish);
    }

    public UIGatherEffect bigSpaceEffect;

    /// <summary>
    /// 战阵使用 战斗开始时候的释放特效
    /// </summary>
    public void BenchEffect(Vector3 target, OnBack onFinish)
    {
        // Scaled by 1.2 each time. A reused cached copy has its scale reset first, so it does not
        // grow across reuses.
        EffectControl effControl = GetEffect(benchEffect);
        effControl.transform.localScale = effControl.transform.localScale * BenchEffectSize;
        effControl.transform.position = target;
        effControl.SetPlay(benchEffectSound, onFinish);
    }

    public EffectControl benchEffect;
    public string benchEffectSound;
    public const float BenchEffectSize = 1.2f;//战阵特效 大小修改，为了填充屏幕

    /// <summary>
    /// 播放特效
    /// </summary>
    private EffectControl spawnParticle(EffectControl ParticleItem, string effectVoice, OnBack onFinish, Vector3 Target, float effectSize, UIBattleCard attCard)
    {
        // GetEffect has already reset the scale to the template's, so effectSize is relative to
        // the template. For example, a template at scale 1 with size 1.5 plays at 1.5.
        EffectControl effectControl = GetEffect(ParticleItem);
        effectControl.transform.localScale = effectControl.transform.localScale * effectSize;
        effectControl.transform.position = Target;//把新创建的物体实例的位置
        // Turning toward the attacker happens only when an attacker is given and the skill has a
        // non-empty hit effect name, moves, and rotates its hit effect. Fly effects pass a null
        // attCard and skip this.
        if (attCard != null && m_skill.HitEffect != null && m_skill.HitEffect != string.Empty && m_skill.IsMove && m_skill.IsHitRotate)
        {
            effectControl.SetRotate(attCard);
        }
        effectControl.SetPlay(effectVoice, onFinish);
        return effectControl;
    }

    private EffectControl GetEffectControl(string name)
    {
        // Searches the templates one by one by GameObject name. An empty or unmatched name returns
        // null, which callers treat as no effect.
        if (name != string.Empty)
        {
            foreach (EffectControl effect in ParticleExamples)
            {
                if (effect.name == name)
                {
                    return effect;
                }
            }
        }
        return null;
    }

    private EffectControl spawnLoopParticle(EffectControl ParticleItem, string effectVoice, OnBack onFinish, int effectDuration, Vector3 attTarget, Vector3 defTarget, bool isLook, float effectSize, int aoeCount, OnBack onDltFinish)
    {
        EffectControl effectControl = GetEffect(ParticleItem);
        effectControl.transform.localScale = effectControl.transform.localScale * effectSize;
        effectControl.transform.position = attTarget;//把新创建的物体实例的位置
        // In AoE type 1, the first projectile (flyCount 0) flies for the full FlyTime and later
        // ones for half of it. The second duration is half of FlyTime times aoeCount plus one,
        // capped at four halves. For example, FlyTime 400 with aoeCount 2 gives 400 and 600 for
        // the first flight and 200 for later flights. aoeCount 5 gives 800, and FlyTime 401 halves
        // to 200.
        if (m_skill.AoeType==1)
        {
            int samllChangeTime = effectDuration / 2;
            int changeTime = effectDuration / 2;
            if (flyCount == 0)
            {
                changeTime = effectDuration;
            }

                effectControl.SetDurTimeLoop(m_skill, effectVoice, changeTime, aoeCount > 3 ? samllChangeTime * 4 : samllChangeTime * (aoeCount + 1), attTarget, defTarget, isLook, onFinish, onDltFinish);
            flyCount++;
        }
        else
        {
            // Outside AoE type 1, a flight whose start equals its end is skipped and onFinish runs
            // at once.
            if (attTarget == defTarget)
            {
                onFinish();
            }
            else
            {
                effectControl.SetDurTimeLoop(m_skill, effectVoice, effectDuration, attTarget, defTarget, isLook, onFinish);
            }
        }
        return effectControl;
    }


    /// <summary>
    /// Instantiates and scales a fresh copy without adding it to cacheEffectList, so GetEffect
    /// never reuses it.
    /// </summary>
    private EffectControl SetActiveEffect(EffectControl ParticleItem, float effectSize)
    {
        GameObject gameObject = PrefabHelper.InstantiatePrefab(ParticleItem.gameObject, effectGO);
        EffectControl effectControl = gameObject.GetComponent<EffectControl>();
        effectControl.transform.localScale = effectControl.transform.localScale * effectSize;
        return effectControl;
    }

    /// <summary>
    /// 前一个特效
    /// </summary>
    private void prevParticle()
    {
        // Steps exampleIndex back, wrapping from 0 to the last template.
        exampleIndex--;
        if (exampleIndex < 0)
        {
            exampleIndex = ParticleExamples.Length - 1;
        }
    }


    /// <summary>
    /// 后一个特效
    /// </summary>
    private void nextParticle()
    {
        // Steps forward, wrapping from the last template to 0.
        exampleIndex++;
        if (exampleIndex >= ParticleExamples.Length)
        {
            exampleIndex = 0;
        }
    }

    //缓存控件对象

    private EffectControl GetEffect(EffectControl particleItem)
    {
        // Reuses the first cached effect that is no longer alive. When both template and entry are
        // sprite-based, any idle entry is refitted and restarted with the template's name, sprite,
        // size, pivot, color and animation settings. Particle effects, or a mix of kinds, are
        // reused only when the names match.
        for (int i = 0, imax = cacheEffectList.Count; i < imax; i++)
        {
            EffectControl effect = cacheEffectList[i];
            if (!effect.IsAlive)
            {
                if (!particleItem.IsParticleSystem && !effect.IsParticleSystem)
                {
                    effect.IsAlive = true;
                    UISprite srcSprite = particleItem.spriteAnimation.Sprite;
                    UISprite desSprite = effect.spriteAnimation.Sprite;
                    effect.name = particleItem.name;
                    desSprite.name = srcSprite.name;
                    effect.transform.localScale = particleItem.transform.localScale;
                    effect.transform.localRotation = particleItem.transform.localRotation;
                    desSprite.atlas = srcSprite.atlas;
                    desSprite.spriteName = srcSprite.spriteName;
                    desSprite.width = srcSprite.width;
                    desSprite.height = srcSprite.height;
                    desSprite.pivot = srcSprite.pivot;
                    desSprite.transform.localPosition = srcSprite.transform.localPosition;
                    effect.spriteAnimation.framesPerSecond = particleItem.spriteAnimation.framesPerSecond;
                    effect.spriteAnimation.namePrefix = particleItem.spriteAnimation.namePrefix;
                    effect.spriteAnimation.loop = particleItem.spriteAnimation.loop;
                    desSprite.color = srcSprite.color;
                    effect.spriteAnimation.ResetToBeginning();
                    return effect;
                }
                else
                {
                    if (effect.name == particleItem.name)//比较名称 控制IsAlive 和effect.name是否一致
                    {
                        effect.IsAlive = true;
                        effect.transform.localScale = particleItem.transform.localScale;
                        return effect;
                    }
                }
            }
        }

        // A new copy takes the template's name so the name match above can find it later, and it
        // stays in the cache from then on.
        GameObject gameObject = PrefabHelper.InstantiatePrefab(particleItem.gameObject, effectGO);
        gameObject.name = particleItem.name;

        EffectControl effectControl = gameObject.GetComponent<EffectControl>();
        cacheEffectList.Add(effectControl);
        return effectControl;
    }

}
