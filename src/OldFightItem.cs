/*
 * One row in the past-fights list. SetInfo stores an SVBOldFightItem and fills the result sprite,
 * date, star and boss icons and names. The row's replay button opens the recorded fight when the
 * entry has one.
 */
using UnityEngine;

public class OldFightItem : MonoBehaviour
{
    public UISprite stateImg;
    public UILabel timeText;
    public UICardICO starIcon;
    public UICardICO bossIcon;
    public UILabel starName;
    public UILabel bossName;
    public GameObject lookReloadClick;
    public GameObject newStateShow;
    private SVBOldFightItem _item;

    private void Awake()
    {
        UIEventListener.Get(lookReloadClick).onClick = OnShowReload;
    }

    private void OnShowReload(GameObject obj)
    {
        // Entries without a positive ReloadID have no replay, so the click is ignored.
        if (_item.ReloadID <= 0)
            return;
        Global.GetInstance().BossFightRecordID = _item.ReloadID;
        InfoUIHelper.BeAttack();
    }

    public void SetInfo(SVBOldFightItem item, bool showNewState)
    {
        newStateShow.SetActive(showNewState);
        _item = item;
        Refresh();
    }

    private void Refresh()
    {
        // State 1 shows the win sprite; any other value shows the loss sprite.
        stateImg.spriteName = _item.State == 1 ? "诛魔大会_胜利" : "诛魔大会_失败";
        timeText.text = _item.FightTime.ToString("yyyy.MM.dd");
        starIcon.Load(_item.FightStar);
        bossIcon.Load(_item.BossIcon, CardBorderType.Gold, RewardType.Card, true);
        starName.text = _item.FightStar.Name;
        bossName.text = _item.BossName;
    }
}
