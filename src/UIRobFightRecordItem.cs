/*
 * Shows one rob battle record: win or loss banner, time, both sides' icons and names, with the
 * losing side greyed out. Clicking its replay button opens the battle-record view for that
 * record's id.
 */
using UnityEngine;

public class UIRobFightRecordItem : MonoBehaviour
{
    public UISprite stateImg;
    public UILabel timeText;
    public UICardICO starIcon;
    public UICardICO bossIcon;
    public UILabel starName;
    public UILabel bossName;

    public GameObject lookReloadClick;

    private RobFightRecord _item;

    private void Awake()
    {
        UIEventListener.Get(lookReloadClick).onClick = OnShowReload;
    }

    void OnShowReload(GameObject obj)
    {
        // Records with an id of 0 or less do not open a replay.
        if (_item.ID > 0)
        {
            // The id is stored globally before BeAttack opens the view.
            Global.GetInstance().RobFightRecordID = _item.ID;
            InfoUIHelper.BeAttack();
        }
    }

    public void SetInfo(RobFightRecord item)
    {
        _item = item;
        Refresh();
    }

    private void Refresh()
    {
        stateImg.spriteName = (_item.WinType ? "诛魔大会_胜利" : "诛魔大会_失败");
        // Time shows as month.day hour:minute, for example "03.14 09:05".
        timeText.text = _item.AtkTime.ToString("MM.dd HH:mm");
        starIcon.Load(_item.LCard, _item.LId, _item.LIcon, _item.LServerID);
        bossIcon.Load(_item.RCard, _item.RId, _item.RIcon);
        // WinSide true means the left card won, so the right one is greyed, and the reverse when
        // false.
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
    }
}
