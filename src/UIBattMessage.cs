/*
 * Fills the battle-over message with the winner's name in NGUI colour tags, adds a line saying
 * total damage exceeded the opponent's when isHurt, and can bind a reset button.
 */
using UnityEngine;

public class UIBattMessage : UIMessage
{
	public GameObject btnReset;

	public void Load (string name, bool isHurt, OnBack onReset, OnBack onBack, bool isShow)
	{
		if (onReset != null) 
		{
			// The handler is replaced only when onReset is given; otherwise the button keeps any
			// handler it already had.
			UIEventListener.Get (btnReset).onClick = (go) => 
			{
				onReset();
			};
		}

		if (isHurt) 
		{
			Load (string.Empty, "[4d2d09][ff3600]" + name + "[-] 赢得了比赛！[-]\n[ff7800](总伤害值大于对方)[-]", onBack, isShow );
		} 
		else 
		{
			Load (string.Empty, "[4d2d09][ff3600]" + name 
			                  + "[-] 赢得了比赛！[-]", onBack, isShow );
		}
		
		// Set after the base Load, so the centred pivot wins over whatever that call sets.
		labMessage.pivot = UIWidget.Pivot.Center;
	}
}
