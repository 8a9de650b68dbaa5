/*
 * One selectable card row showing job, icon, name, power and level. A click asks mainUI to add or
 * remove the card, and the check box flips only when mainUI accepts.
 */
using UnityEngine;

public class GuildTeamSelectItemCog : UIListItemMove {
    public GuildTeamSortUI mainUI;

    public UIJobICO jobIcon;

    public UICardICO cardIcon;

    public UILabel cardName;

    public UILabel powerShow;

	public UILabel lvShow;

	public UISelectItem checkBox;

    private GuildBattleCard _card;

    private void OnClick() {
        if (checkBox.selected) {
            if (mainUI.DecFightCard(_card)) {
                checkBox.SetSelected(!checkBox.selected);
            }
        }
        else {
            if (mainUI.AddFightCard(_card)) {
                checkBox.SetSelected(!checkBox.selected);
            }
        }
    }

	public void SetInfo(GuildBattleCard card) {
        _card = card;
        Refresh();
    }

    private void Refresh() {
        jobIcon.Load(_card.Card);
        cardIcon.Load(_card);
        cardName.text = _card.Name;
        powerShow.text = "[FFCC00]战力  [-] [EEEEEE]" + _card.Power + "[-]";
		lvShow.text = "[FFCC00]等级  [-][EEEEEE]" + _card.Level + "[-]";

        // The check box is set later through MonoMainScene.FrameUpdate with 5, from
        // mainUI.IsFight, so the shown state comes from the main UI's team.
        MonoMainScene.FrameUpdate(5, delegate () {
            checkBox.SetSelected(mainUI.IsFight(_card));
        });
    }

}
