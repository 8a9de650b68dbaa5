/*
 * Wraps the shop list. Opening first opens and shows guildShopMainUI, and completes this window's
 * own open only when a callback was given; isOpen reports activeSelf.
 */
using UnityEngine;

public class GuildShopUI : UIBase {

	public GuildShopMainUI guildShopMainUI;

	protected override void OnTryOpen (object[] objs, opencallback callback)
	{
		this.guildShopMainUI.TryOpen(new object[1],delegate(UIBase ui) {
			ui.SetShow(true);
			
			if (callback != null) {
				base.OnTryOpen (null, callback);
			}
		});
	}

	public bool isOpen{
		get{
			if(this.activeSelf) {
				return true;
			}
			return false;
		}
	}
}
