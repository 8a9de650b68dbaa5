/*
 * Shows a helper player's level, intimacy and card after a battle, and offers to add the player as
 * a friend. onBack runs once the labels are filled. onFinish runs when the player adds the friend,
 * cancels, or when loading throws.
 */
using System;
using UnityEngine;

public class UIFriendAccout : UIBase
{
    public UILabel labFriendLevel;
    public UILabel labBosom;
    public UILabel labAllBosom;
    public UICard cardFriend;

    public GameObject uiAddFriend;
    public GameObject uiPass;

    public GameObject btnAddFriend;
    public GameObject btnCancel;

    public void Load(HelperUser user,OnBack onBack,OnBack onFinish)
    {
        try
        {

            if (user.isFriend)
            {
                // For an existing friend, only the add handler is cleared; the cancel button keeps
                // whatever handler it already had.
                UIEventListener.Get(btnAddFriend).onClick = null;
            }
            else
            {
                UIEventListener.Get(btnAddFriend).onClick = delegate(GameObject go)
                {
                    InfoUIHelper.AddFriend(user.playerID, () =>
                    {
                        // onFinish runs after a timer of 200 once the add-friend request reports
                        // back.
                        GTimer.AddTimer(MonoMainScene.mono, 200,
                            obj =>
                            {
                                if (onFinish != null)
                                {
                                    onFinish();
                                }
                            });
                    });
                };

                UIEventListener.Get(btnCancel).onClick = delegate(GameObject go)
                {
                    if (onFinish != null)
                    {
                        onFinish();
                    }
                };
            }


            labFriendLevel.text = user.level.ToString();
            labBosom.text = GameConfigData.Bosom.ToString();
	        if (user.isFriend)
	        {
		        var friend = Global.GetInstance().userfriend.GetFriend(user.playerID);
                // Total shown is the friend's intimacy plus the per-battle amount, e.g. 30 + 5 =
                // 35. If the friend is not found locally, 0 is shown.
                labAllBosom.text = (friend == null ? 0 : friend.intimacy + GameConfigData.Bosom).ToString();
	        }
	        else
	        {
                labAllBosom.text = GameConfigData.Bosom.ToString();
	        }
            cardFriend.Load(MonoMainScene.mono,user.card,CardSize.Big,null,true);
            cardFriend.labName.text = user.ToColorName();
            onBack();
        }
        catch (Exception er)
        {
            // Any exception while filling the panel is logged, and onFinish still runs, so the
            // caller is not left waiting.
            Debug.LogError(er.Message + "; Data:" + er.Data + ";Source: " + er.Source +  ";Source:" +
                           er.StackTrace + ";InnerException:" + er.InnerException);
            if (onFinish != null)
            {
                onFinish();
            }
        }
    }
}
