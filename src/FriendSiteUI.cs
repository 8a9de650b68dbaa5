/*
 * A list panel whose opening goes straight to the base class; SetShow only registers visibility
 * through MonoMainScene.AddSetActive.
 */
using UnityEngine;


public class FriendSiteUI : UIList
{

	protected override void OnTryOpen(object[] objs,opencallback callback)
	{


		base.OnTryOpen(objs,callback);
	}

	public override void SetShow(bool bshow)
	{
		MonoMainScene.AddSetActive(gameObject,bshow);
	}
}
