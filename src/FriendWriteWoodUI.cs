/*
 * Popup that edits a text value. Confirming closes it and calls back only when the input is
 * non-empty; cancelling just closes it.
 */
using UnityEngine;

public class FriendWriteWoodUI : UIMessage {

	public UIInput inputWood;

	public void Open(string wood,OnBack onBack)
	{
		SetShow(true);
		Init(true);
		if(TweenBehavior == null)
			TweenBehavior = new UIOneTween(this);
		inputWood.value = wood;

		// The click handlers are reassigned on each Open, so only the latest callback is used.
		UIEventListener.Get(btnEnter).onClick = (obj) => {
			if(inputWood.value != null && inputWood.value != string.Empty)
			{
				Close();
				if(onBack != null)
					onBack();
			}
		};
		
		UIEventListener.Get(btnCencel).onClick = (obj) => {
			Close();
		};

		Show(true,null);
	}
}
