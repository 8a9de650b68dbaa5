/*
 * Fills one row of the guild movement log with its time, the card's level, the text and an icon
 * built from the entry.
 */
using UnityEngine;

public class MemberMovementItemCog : UIListItemMove {

    public UILabel time;
    public UILabel lv;
    public UILabel info;
    public UICardICO ico;
    MemberMovementItem _movement;
    public void SetInfo(MemberMovementItem item)
    {
        _movement = item;
        Refresh();
    }
    void Refresh()
    {
        time.text = _movement.usedTime.ToString("yyyy-MM-dd  HH:mm");
        lv.text = _movement.card.Level.ToString();
        info.text = _movement.movementInfo;

        ico.Load(_movement);
    }
}
