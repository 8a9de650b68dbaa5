/*
 * Click handler that sets the friend panel's tab state to the configured value and then refreshes
 * it.
 */
using UnityEngine;

public class FriendStateChgClick : MonoBehaviour {
	
	public FriendDlgShowState btntype;
	public FriendMainUI maincog;
	
	void OnClick()
	{
		maincog.dlgstate = btntype;
		maincog.Refresh();
	}
}
