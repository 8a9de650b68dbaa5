/*
 * Confirmation dialog for disbanding the fan group: shows the gold cost in red, then loads the
 * base message with no title.
 */
using UnityEngine;

public class DismissGuildTips : UIMessage
{
	public UILabel goldNum;
	public void LoadDismissGuild(int gold,OnBack onBack)
	{
		goldNum.text = "[4D2D09]继续解散粉丝,需消耗       [-][FF0000]" + gold + "[-]";
		this.Load(string.Empty, onBack, true);
	}
}
