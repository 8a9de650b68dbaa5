/*
 * Shows the friend-list mask or the add-friend mask according to the given dialog state; any other
 * state hides both of them.
 */
using UnityEngine;

public class FriendBaseCog : MonoBehaviour
{
    public GameObject friendlistmask;
    public GameObject addfriendmask;
    public GameObject friendsitemask;

    public void Refresh(FriendDlgShowState state)
    {
        RefreshBtn(state);
    }

    private void RefreshBtn(FriendDlgShowState state)
    {
        friendlistmask.SetActive(state == FriendDlgShowState.FriendList);
        addfriendmask.SetActive(state == FriendDlgShowState.AddFriend);
    }
}
