/*
 * An entry in the private chat partner dropdown: Load stores the chat user and shows the name, and
 * an NGUI click invokes the stored callback if one is set.
 */
using UnityEngine;

public class UIChatName : UIBase 
{
    public UILabel labNowName;
    public Chat user;
    OnBack onBack;
    public void Load(Chat user,OnBack onBack)
    {
        this.user = user;
        labNowName.text = user.Name.ToString();
        this.onBack = onBack;
    }

    private void OnClick()
    {
        if (onBack != null)
        {
            onBack();
        }
    }
}
