/*
 * Drag-drop item that, on release, restores its input and reports through onDragDropContainer
 * whether the drop surface has a UIDragDropContainer among its parents.
 */
using UnityEngine;

public class UIDragDropItemEx : UIDragDropItem
{
	public UIDragDropItemEx.OnDragDropContainer onDragDropContainer;

	protected override void OnDragDropRelease(GameObject surface)
	{
		this.mTouchID = int.MinValue;
		// Only the first present of button, collider and 2D collider is re-enabled.
		if (this.mButton != null)
		{
			this.mButton.isEnabled = true;
		}
		else if (this.mCollider != null)
		{
			this.mCollider.enabled = true;
		}
		else if (this.mCollider2D != null)
		{
			this.mCollider2D.enabled = true;
		}
		UIDragDropContainer uidragDropContainer = (!surface) ? null : NGUITools.FindInParents<UIDragDropContainer>(surface);
		if (this.onDragDropContainer != null)
		{
			this.onDragDropContainer(base.gameObject, surface, uidragDropContainer != null);
		}
	}

	public delegate void OnDragDropContainer(GameObject self, GameObject targht, bool bCollide);
}
