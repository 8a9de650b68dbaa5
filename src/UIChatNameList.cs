/*
 * Private chat partner selector. nowUser holds the current partner and keeps labNowName in step
 * with it. SetUser chooses the given user or the newest entry of ChatDataMessage.charUsers, wires
 * the arrow button and collapses the list. OpenUsers fills the fixed chatNames slots with recent
 * partners, and picking one sets nowUser and collapses the list again.
 */
using UnityEngine;

public class UIChatNameList : UIBase 
{
    public UILabel labNowName;

    public UISprite sprArrow;
    public GameObject btnArrow;
    public UIChatName[] chatNames;
    public bool isOpen;
    Chat _nowUser;
    public string nullTips = "请先在好友或其聊天频道选择私聊对象";
    public Chat nowUser
    {
        get
        {
            return _nowUser;
        }
        set
        {
            _nowUser = value;
            // A null partner blanks the label; UIChatList's send refuses to proceed while nowUser
            // is null.
            if (_nowUser != null)
            {
                labNowName.text = _nowUser.Name;
            }
            else
            {
                labNowName.text = string.Empty;
            }
        }
    }

    public void SetUser(Chat user)
    {
        if (user != null)
        {
            nowUser = user;
        }
        else
        {
            if (ChatDataMessage.charUsers.Count > 0)
            {
                // The last element of charUsers is taken as the most recent partner.
                nowUser = ChatDataMessage.charUsers[ChatDataMessage.charUsers.Count - 1];
            }
            else
            {
                nowUser = null;
            }
        }
        UIEventListener.Get(btnArrow).onClick = delegate(GameObject go)
        {
            // With no partner the arrow only shows nullTips; otherwise it toggles the dropdown
            // according to isOpen.
            if (nowUser == null)
            {
                UIAlter.ShowInfo(nullTips);
            }
            else
            {
                if (isOpen)
                {
                    CloseUsers();
                }
                else
                {
                    OpenUsers();
                }
            }
        };
        CloseUsers();
    }

    public void OpenUsers()
    {
        // With no users nothing opens and isOpen stays false.
        if (ChatDataMessage.charUsers.Count > 0)
        {
            // Slots fill from the last slot backwards, with users from newest backwards. For
            // example, 3 users and 5 slots fill slots 4, 3 and 2 with the third, second and first
            // user, while slots 0 and 1 stay inactive from CloseUsers.
            int indexUser = ChatDataMessage.charUsers.Count - 1;
            for (int i = chatNames.Length - 1; i >= 0; i--)
            {
                if (indexUser < 0)
                {
                    break;
                }
                UIChatName uiName = chatNames[i];
                {
                    uiName.Load(ChatDataMessage.charUsers[indexUser], () =>
                    {
                        // uiName is declared inside the loop, so each callback captures its own
                        // slot and user.
                        nowUser = uiName.user;
                        CloseUsers();
                    });

                }
                uiName.gameObject.SetActive(true);
                indexUser--;
            }
            // The arrow sprite points one way when open (180 degrees) and back at 0 when
            // CloseUsers runs.
            sprArrow.transform.localEulerAngles = new Vector3(0, 0, 180);
            isOpen = true;
        }
    }
    public void CloseUsers()
    {
        for (int i = 0; i < chatNames.Length; i++)
        {
            chatNames[i].gameObject.SetActive(false);
        }
        sprArrow.transform.localEulerAngles = new Vector3(0, 0, 0);
        isOpen = false;
    }
}
