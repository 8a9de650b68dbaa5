/*
 * Displays one arena opponent entry: the battle card, colored player name, power and rank. Refresh
 * marks the entry as the user's own when the player ID matches. An own entry disables the card
 * click, shows the own background once the card finishes loading, and shows the user's team power
 * instead of the card's. Ranks above 3 show as text; ranks 1 to 3 show a rank sprite, and rank 1
 * also hides the line background. UnActiveThis hides the entry, while DelThis destroys it.
 */
using UnityEngine;

/// <summary>
/// 诛魔大会item
/// </summary>

public class UIArenaItem : UIBase {
    
  
    public bool isLeft;

    public UIBattleCard uiCard;
    public UILabel labName;
    public UILabel labPower;
    public UILabel labTop;
    public UISprite imgTop;
    public UISprite lineBG;
    public GameObject btnLook;
    public GameObject owerBg;

    ArenaCard _card;

    public bool isOwer = false;

    public ArenaCard card {
        get {
            return _card;
        }
    }
    //用于更改角色显示
    public void UnActiveThis() {
        uiCard.Close();
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// 删除这一项
    /// </summary>
    public void DelThis() {
        uiCard.Close();
        Destroy(gameObject);
    }
    /// <summary>
    /// 设置这一项
    /// </summary>
    /// <param name="card"></param>
    /// <param name="onCardClick"></param>
    /// <param name="onClick"></param>
    public void SetInfo(ArenaCard card, OnBack onCardClick, OnBack onClick) {
        _card = card;

        // Reset before Refresh, which sets it again only when the player IDs match.
        isOwer = false;

        // The look button's collider is re-enabled on every SetInfo.
        btnLook.gameObject.collider.enabled = true;
        Refresh();
        UIEventListener.Get(uiCard.gameObject).onClick = delegate(GameObject go) {
            if(onCardClick != null)
            {
                onCardClick();
            }
        };
        UIEventListener.Get(btnLook.gameObject).onClick = delegate(GameObject go) {
            if (onClick != null) {
                onClick();
            }
        };
    }

    public void SetCollider(bool isOpen)
    {
        uiCard.gameObject.collider.enabled = isOpen;
    }
    /// <summary>
    /// 刷新显示数据
    /// </summary>
    void Refresh() {
        // With a null card nothing is drawn, though SetInfo still binds both click handlers.
        if(_card == null)
        {
            return;
        }

        uiCard.NotCloseAtlas = true;
        owerBg.SetActive(false);
        // An own entry gets no card click, since the card collider is disabled here.
        if (card.PlayerID == Global.GetInstance().user.playerid)
        {
            isOwer = true;
            uiCard.gameObject.collider.enabled = false;
        }
        else {
            uiCard.gameObject.collider.enabled = true;
        }

        // The own background is shown in the load callback, after the card has loaded.
        uiCard.LoadMove(MonoMainScene.mono, _card, CardSize.Middle, delegate {
            if (isOwer)
            {
                owerBg.SetActive(true);
            }
        }, true);
        labName.text = ToColorName(_card.GetBGType,_card.PlayerName);
        if (isOwer)
        {
            labPower.text = Global.GetInstance().user.teampower.ToString();
        }
        else
        {
            labPower.text = _card.Power.ToString();
        }
        lineBG.gameObject.SetActive(true);
        // Example: rank 5 shows the text label; rank 2 shows the rank sprite with the line; rank 1
        // shows the sprite without the line.
        if (_card.Ranking > 3)
        {
            labTop.gameObject.SetActive(true);
            imgTop.gameObject.SetActive(false);
            labTop.text = "排名："+_card.Ranking.ToString();
        }
        else
        {
            labTop.gameObject.SetActive(false);
            imgTop.gameObject.SetActive(true);
            imgTop.spriteName = CardStyle.GetRankImg(_card.Ranking);
            if (_card.Ranking == 1)
            {
                lineBG.gameObject.SetActive(false);
            }
        }
    }
    ///颜色名字
    public string ToColorName(CardBorderType type, string name)
    {
        // Wraps the name in an NGUI color tag: the border type's color string in brackets, then
        // the name, then the closing [-].
        string str = "[" + CardStyle.GetCardColorString(type) + "]" + name + "[-]";
        return str;
    }
}
