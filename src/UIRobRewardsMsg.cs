/*
 * Shows a message with the given name and money amount wrapped in NGUI color tags. Open makes the
 * panel visible, creates its tween on first use and binds btnEnter's click to Close before Show.
 */
using UnityEngine;

public class UIRobRewardsMsg : UIMessage
{
    public UILabel robberName;
    public UILabel label_money;
    public UIRobRewardsMsg()
        : base()
    {
    }

    public void Open(string name, int money)
    {
        SetShow(true);
        Init();
        if (TweenBehavior == null)
        {
            TweenBehavior = new UIOneTween(this);
        }
        robberName.text = "[4d2d09]你成功打劫了[-] [ff3600]" + name + "[-]";
        label_money.text = "[ff3600]" + money + "[-]";
        UIEventListener.Get(btnEnter).onClick = delegate(GameObject obj)
        {
            Close();
        }; 
        Show();
    }
}
