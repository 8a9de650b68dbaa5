/*
 * Shows a guild boss card and, when a boss is ready to open, its experience cost and an open
 * button. SetInfo stores both items, and Refresh picks the view: a non-null openboss takes
 * priority, otherwise the boss in _boss is shown. Tapping the portrait passes the choice back to
 * mainUI.
 */
using UnityEngine;

public class OpenBossInfoCog : MonoBehaviour
{
    public OpenEnemyBossUI mainUI;

    public UILabel titleText;
    public UICard bossShow;

    public GameObject nowOpenShow;
    public GameObject readyOpenShow;


    public UILabel bossSkill;
    public UILabel activeSkill;
    public UILabel needExp;
    public GameObject openBossClick;

    GuildBossItem _boss;
    GuildOpenBossItem _openBoss;

    void Awake()
    {
        UIEventListener.Get(openBossClick).onClick = OnOpenBoss;
        UIEventListener.Get(bossShow.gameObject).onClick = OnChgBoss;
    }
    void OnOpenBoss(GameObject obj)
    { 
        UIAlter.Open();
        // Needs _openBoss to be set. A completed reply carries the guild's new boss state, which
        // is read straight into userGuild.
        NetManager.GuildOpenBoss(MonoMainScene.mono,_openBoss.ID, (receive) =>
        {
            if (receive.isComplate)
            {
                UIAlter.Close();
                Global.GetInstance().userGuild.DeserializeBossInfo(receive.body);
            }
            else
                UIAlter.ShowInfo("开启BOSS失败");
        });
    }
    void OnChgBoss(GameObject obj)
    {
        mainUI.OnSelectBoss(obj);
    }

    public void SetInfo(GuildBossItem boss, GuildOpenBossItem openboss)
    {
        _boss = boss;
        _openBoss = openboss;
        Refresh();
    }

    private void Refresh()
    {
        if (_openBoss != null)
        {
            nowOpenShow.SetActive(false);
            readyOpenShow.SetActive(true);  
            // AvatarID is stored as text and must parse as an int; int.Parse throws otherwise.
            var card = new RoleCard(int.Parse(_openBoss.npcData.AvatarID));
            bossShow.Load(MonoMainScene.mono, card, CardSize.Middle2, () => { }, true);
            needExp.text = _openBoss.NeedExp.ToString();
        }
        else
        {
            nowOpenShow.SetActive(true);
            readyOpenShow.SetActive(false);
            var card = new RoleCard(int.Parse(_boss.npcData.AvatarID));
            bossShow.Load(MonoMainScene.mono, card, CardSize.Middle2, () => { }, true);

        }
    }
}
