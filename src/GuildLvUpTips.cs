/*
 * Confirmation dialog for raising the fan group's star level. One label gets the target level and
 * popularity cost, another the new member cap, and then the base message loads without a title.
 */
using UnityEngine;

public class GuildLvUpTips : UIMessage
{
	public UILabel info;
	public UILabel openInfo;
	public void LoadGuildLvUp(int starlv,int needexp,int membernum,OnBack onBack)
	{
		info.text = "[4D2D09]提升到[-][FF0000]星级 " + starlv + " [-][4D2D09]需要消耗[-][FF0000]人气 " + needexp + "[-]";
		openInfo.text = "[4D2D09]明星粉丝团人数上限提升至[-][FF0000]" + membernum + "[-]";
		this.Load(string.Empty, onBack, true);
	}
}
