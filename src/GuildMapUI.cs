/*
 * Builds the guild map screen. Opening first loads the background sprite, may then reload guild
 * data and show boss info for the attacked enemy, and only after that finishes the base open. On
 * enable it rebuilds the NPC and boss markers by cloning the npcCog and enemyCog templates under
 * guildAnchor, resets the clip regions and plays the guild sound. The clones are tracked in
 * _npcList and _enemyList so that each rebuild destroys the previous set first. An external
 * "RefreshEnemy" UI event rebuilds only the bosses.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuildMapUI : UIBase {
    private List<GuildNpcCog> _npcList = new List<GuildNpcCog>();

    private List<GuildEnemyCog> _enemyList = new List<GuildEnemyCog>();
    public GuildNpcCog npcCog;

    public GuildEnemyCog enemyCog;

    public UIScrollView scrollView;

    public UIAnchor guildAnchor;

    public UIPanel panel_bg;

    public UIBackground BG;

    public GuildMainBtnCog mainBtnCog;

    public UIPanel itemsPanel;

    public GuildBossInfoUI bossInfoUI;

    /// <summary>
    /// Set when the boss info panel was opened during CheckBossInfoShow; the next OnEnable shows
    /// that panel once and clears the flag.
    /// </summary>
    private bool _needShowInfo = false;

    protected override void OnEnable() {
        base.OnEnable();
        Refresh();
        if (_needShowInfo) {
            bossInfoUI.SetShow(true);
            _needShowInfo = false;
        }
        ResetPos();
        MonoMainScene.GetNowScene<MonoMainScene>().PlaySound("Sound-Guild");
    }



    private void Refresh() {
        RefreshNpc();
        RefreshEnemy();
    }

    public void RefreshNpc() {
        DestroyNpc();

        // The template is switched on while cloning and off again at the end, so clones come from
        // an active object while the template itself never appears on the map.
        npcCog.gameObject.SetActive(true);
        // The loop walks a new list copied from guildNpcData.data rather than the global list
        // itself.
        List<GuildNpcItem> shows = new List<GuildNpcItem>(Global.GetInstance().guildNpcData.data);

        foreach (GuildNpcItem npc in shows) {
            GameObject npcObj = PrefabHelper.InstantiatePrefab(npcCog.gameObject, guildAnchor.gameObject);

            GuildNpcCog npccog = npcObj.GetComponent<GuildNpcCog>();

            npccog.SetInfo(npc);
            _npcList.Add(npccog);
        }

        npcCog.gameObject.SetActive(false);
    }

    private void RefreshEnemy() {
        DestroyEnemy();

        enemyCog.gameObject.SetActive(true);
        GuildBossList bossList = Global.GetInstance().userGuild.BossInfo;
        // A null or empty BossInfo leaves the map with no boss markers.
        if (bossList != null) {
            if (!bossList.IsEmpty) {
                // Only the first boss's StaticID drives the alert. When it differs from
                // lastShowGuildBossID the alert is shown and the id is stored, so a boss with id
                // 1002 alerts once, and later refreshes that still list 1002 first stay silent.
                int res = bossList[0].StaticID;
                if (Global.GetInstance().lastShowGuildBossID != res) {
                    UIAlter.ShowInfo("明星副本BOSS已开启，快去挑战吧");
                    Global.GetInstance().lastShowGuildBossID = res;
                }

                for (int i = 0; i < bossList.Count; i++) {
                    GuildBossItem enemy = bossList[i];

                    GameObject npcObj = PrefabHelper.InstantiatePrefab(enemyCog.gameObject, guildAnchor.gameObject);

                    GuildEnemyCog enemyCg = npcObj.GetComponent<GuildEnemyCog>();

                    enemyCg.SetInfo(enemy);
                    _enemyList.Add(enemyCg);
                }
            }
        }
        enemyCog.gameObject.SetActive(false);
    }


    /// <summary>
    /// Calls onFinish(true) at once when AttackGuildEnemy is null; otherwise it reloads the user
    /// guild and reports false if that fails. On success it rebuilds bosses and main buttons. If
    /// IsBossSuc is false and that boss is still in BossInfo, it opens bossInfoUI first and, in
    /// that open's callback, clears AttackGuildEnemy and sets _needShowInfo before finishing. Every
    /// success path clears AttackGuildEnemy before onFinish(true).
    /// </summary>
    private void CheckBossInfoShow(OnFinish onFinish) {
        _needShowInfo = false;
        if (Global.GetInstance().AttackGuildEnemy != null) {
            GuildDataManager.LoadGuild(MonoMainScene.mono, Global.GetInstance().userGuild, (loadok) => {
                if (loadok) {
                    RefreshEnemy();
                    mainBtnCog.Refresh();
                    if (!BattleManager.GetInstance().IsBossSuc && Global.GetInstance().userGuild.BossInfo != null && Global.GetInstance().userGuild.BossInfo.HasBoss(Global.GetInstance().AttackGuildEnemy.StaticID)) {
                        bossInfoUI.TryOpen(Global.GetInstance().AttackGuildEnemy, delegate (UIBase ui) {
                            Global.GetInstance().AttackGuildEnemy = null;
                            _needShowInfo = true;
                            onFinish(true);
                        });
                    } else {
                        Global.GetInstance().AttackGuildEnemy = null;
                        onFinish(true);
                    }
                } else {
                    onFinish(false);
                }
            });
        } else {
            onFinish(true);
        }
    }

    private void DestroyNpc() {
        foreach (GuildNpcCog cog in _npcList) {
            Destroy(cog.gameObject);
        }
        _npcList.Clear();
    }

    private void DestroyEnemy() {
        foreach (GuildEnemyCog cog in _enemyList) {
            Destroy(cog.gameObject);
        }
        _enemyList.Clear();
    }

    /// <summary>
    /// Only NPC clones are destroyed here; boss clones stay in _enemyList until the next
    /// RefreshEnemy destroys them.
    /// </summary>
    protected override void OnDisable() {
        base.OnDisable();
        DestroyNpc();
    }

    /// <summary>
    /// The base open runs only after the background sprite has loaded and the boss check succeeds;
    /// a failed guild reload goes to OnOpenFail instead.
    /// </summary>
    protected override void OnTryOpen(object[] objs, opencallback callback) {
        BG.LoadDynamicSprite(MonoMainScene.mono, () => {
            CheckBossInfoShow((loadok) => {
                if (loadok) {
                    base.OnTryOpen(objs, callback);
                } else {
                    OnOpenFail(objs, callback);
                }
            });
        });
    }

    public override void SetShow(bool bshow) {
        base.SetShow(bshow);
    }

    public override void RecvUIEvent(string evename, object data) {
        switch (evename) {
            case "RefreshEnemy": {
                RefreshEnemy();
                break;
            }
        }
    }

    //因为背景需要拉伸，所以以背景的宽高进行适配此界面的偏移和centerOnChild的检测区域。
    //因为背景的宽高有可能超出屏幕范围，导致UIPanel检测报错，所以需要指定下base
    private void ResetPos() {
        itemsPanel.baseClipRegion = new Vector4(0f, 0f, BG.nowSprite.width, BG.nowSprite.height);
        // Example: with NowScale 2 the background panel clips a 320 by 1136 area shifted 2 units
        // in x, while the items panel clip matches the loaded background sprite's size.
        panel_bg.baseClipRegion = new Vector4(2f, 0f, 640f / Config.NowScale, 1136f);
        scrollView.SetResetPosition();
    }
}
