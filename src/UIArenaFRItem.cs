/*
 * Shows one fight-record row: a win or loss sprite, the attack time as month.day hour:minute, and
 * both sides' icons, names and rankings, with the losing side's icon grayed. The replay button
 * stores the record ID globally and calls InfoUIHelper.BeAttack, but only for IDs above zero.
 */
using UnityEngine;

public class UIArenaFRItem : MonoBehaviour {
    public UISprite stateImg;
    public UILabel timeText;

    public UICardICO starIcon;
    public UICardICO bossIcon;

    public UILabel starName;
    public UILabel bossName;

    public GameObject lookReloadClick;

    public UILabel labLRank;
    public UILabel labRRank;

    ArenaFightRecord _item;

    void Awake() {
        // The handler is bound once and reads _item when clicked, so it follows the most recent
        // SetInfo.
        UIEventListener.Get(lookReloadClick).onClick = OnShowReload;
    }

    void OnShowReload(GameObject obj) {
        if (_item.ID > 0)
        {
            Global.GetInstance().ArenaFightRecordID = _item.ID;
            InfoUIHelper.BeAttack();
        }
    }


    public void SetInfo(ArenaFightRecord item) {
        _item = item;
        Refresh();
    }

    void Refresh() {
        stateImg.spriteName = _item.WinType ? "诛魔大会_胜利" : "诛魔大会_失败";
        timeText.text = _item.AtkTime.ToString("MM.dd HH:mm");
        starIcon.Load(_item.LCard, _item.LId, _item.LIcon);
        bossIcon.Load(_item.RCard, _item.RId, _item.RIcon);
        // When WinSide is true the left card stays in color and the right is grayed; otherwise the
        // reverse.
        if (_item.WinSide)
        {
            starIcon.SetGray(false);
            bossIcon.SetGray(true);
        }
        else
        {
            starIcon.SetGray(true);
            bossIcon.SetGray(false);
        }
        starName.text = _item.LCard.ToColorNameEx();
        bossName.text = _item.RCard.ToColorNameEx();
        labLRank.text = _item.LRanking.ToString();
        labRRank.text = _item.RRanking.ToString();
    }
}
