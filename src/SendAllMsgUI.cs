/*
 * Sends the typed text through GuildSendMails. The input is emptied each time the tab is shown.
 */
using UnityEngine;

public class SendAllMsgUI : UIBaseTab
{
    public UIInput mailInput;
    public GameObject enterClick;

    protected override void Awake()
    {
        base.Awake();
        mailInput.label.text = string.Empty;
        UIEventListener.Get(enterClick).onClick = OnSend;
    }
    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        Refresh();
    }

    void Refresh()
    {
        mailInput.value = string.Empty;

    }

    void OnSend(GameObject obj)
    {
        // Empty input sends nothing.
        if (mailInput.value.Length == 0)
            return;
        UIAlter.Open();
        NetManager.GuildSendMails(MonoMainScene.mono, mailInput.value, (receive) =>
        {
            // Success requires a completed reply whose strData parses to 1. Either way the outcome
            // is only reported, and the text stays in the input.
            if (receive.isComplate && int.Parse(receive.body.strData) == 1)
            {
                UIAlter.ShowInfo("发送成功");
    
            }
            else
                UIAlter.ShowInfo("发送失败");
        });

    }
}
