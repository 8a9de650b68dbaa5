/*
 * Draws one guild map NPC. SetInfo stores the NPC data, loads its name and avatar by type, places
 * the object at the data's pos, and shows the new-state badge when NewStateMgr reports one for
 * this cog. While enabled it listens to Event_NewStateUpdate to re-check that badge. Clicks open
 * the main-scene panel that matches the NPC type.
 */
using UnityEngine;


public class GuildNpcCog : MonoBehaviour {
    public UISpriteCard avatar;

    public UILabel npcName;

    public GameObject newStateShow;

    public GameObject maskShow;

    private GuildNpcItem _data;


    public GuildNpcItem npcData {
        get { return _data; }
    }


    private void OnEnable() {
        // Subscribing on enable and removing on disable means a disabled or destroyed cog stops
        // receiving badge updates.
        Global.GetInstance().Event_NewStateUpdate.add(OnRefreshState);
    }

    private void OnDisable() {
        Global.GetInstance().Event_NewStateUpdate.remove(OnRefreshState);
    }

    private void OnRefreshState(object obj) {
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(this));
    }


    public void SetInfo(GuildNpcItem data) {
        _data = data;
        Refresh();
    }

    private void Refresh() {
        // The Mine type takes its name and card from the user's own guild, not from _data.
        if (_data.Type == GuildNpcType.Mine) {
            npcName.text = guild.Name;
            avatar.Load(MonoMainScene.mono, guild.Card, CardSize.Small, () => {
                //图片加载完成后的回调
            }, true);
        } else {
            npcName.text = _data.Name;
            if (_data.Type == GuildNpcType.GuildSuperBoss) {
                avatar.Load(MonoMainScene.mono, _data.avatar, CardSize.Middle, () => {
                    //图片加载完成后的回调
                }, true);

                // The super boss uses a middle-size avatar, so its mask is moved down to y -289
                // and doubled in scale.
                Vector3 temp = maskShow.transform.localPosition;
                temp.y = -289f;
                maskShow.transform.localPosition = temp;
                maskShow.transform.localScale = new Vector3(2f, 2f, 2f);
            } else {
                avatar.Load(MonoMainScene.mono, _data.avatar, CardSize.Small, () => {
                    //图片加载完成后的回调
                }, true);
            }
        }
        SetPos(_data.pos);
        newStateShow.SetActive(NewStateMgr.GetInstance().HasNewState(this));
    }

    /// <summary>
    /// Only x and y are replaced; the current local z is kept.
    /// </summary>
    private void SetPos(Vector2 newpos) {
        Vector3 temp = gameObject.transform.localPosition;
        temp.x = newpos.x;
        temp.y = newpos.y;
        gameObject.transform.localPosition = temp;
    }

    private void OnClick() {
        // Types without a case, including Mine, do nothing on click.
        switch (_data.Type) {
            case GuildNpcType.GuildBoss:
                mainScene.SetStarInfoUIShow(true);
                break;
            case GuildNpcType.GuildShop:
                mainScene.SetGuildShopUIShow(true);
                break;
            case GuildNpcType.GuildSuperBoss:
                mainScene.SetStarVsBossUIShow(true);
                break;

        }
    }

    public GameMainScene mainScene {
        get {
            return MonoMainScene.GetNowScene<GameMainScene>();
        }

    }

    public Guild guild {
        get {
            return Global.GetInstance().userGuild;
        }
    }
}
