/*
 * Represents one boss on the guild map. It moves itself to the boss's Pos, keeping its own z, and
 * shows the boss's card, name, job and HP bar. Clicking opens the boss detail panel. While
 * enabled, it listens for new-state events to toggle the GuildBoss new-state marker.
 */
using UnityEngine;

public class GuildEnemyCog : UIBase
{
    public UISpriteCard enemyShow;

    public UILabel enemyName;

    public UISprite hpBar;

    public UIJobICO job;

    public GuildBossInfoUI bossUI;

    public GameObject newStateShow;


    /// <summary>
    /// Set by SetInfo, and dereferenced by Refresh and OnClick, so SetInfo must run before either
    /// of them.
    /// </summary>
    GuildBossItem _enemy;


    protected override void OnEnable()
    {
        base.OnEnable();

        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    void OnRefreshState(object obj)
    {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildBoss));
    }

    public void SetInfo(GuildBossItem item)
    {
        _enemy = item;
        Refresh();
    }

    void OnClick()
    {
        bossUI.TryOpen(_enemy, (ui) =>
        {
            bossUI.SetShow(true);
        });
    }


    void Refresh()
    {
        RoleCard card = new RoleCard(int.Parse(_enemy.npcData.AvatarID));
        enemyShow.Load(MonoMainScene.mono, card, CardSize.Small, () =>
        {
        }, true);
        enemyName.text = _enemy.npcData.Name;

        Vector3 pos = gameObject.transform.localPosition;
        pos.x = _enemy.Pos.x;
        pos.y = _enemy.Pos.y;

        gameObject.transform.localPosition = pos;

        job.Load(card);

        hpBar.fillAmount = _enemy.HpRate;

        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(E_NewState_Type.GuildBoss));

    }
}
