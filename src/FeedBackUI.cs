/*
 * Sends the text typed into the feedback input to the server and hides the panel once the reply
 * reports completion; each time the panel is enabled, the input is cleared and its label is reset.
 */
using UnityEngine;

/// <summary>
/// 反馈面板
/// </summary>
public class FeedBackUI : UIBase
{
    public UIInput feedBackInput;
    public GameObject feedBackBtn;

    protected override void Awake()
    {
        base.Awake();
        UIEventListener.Get(feedBackBtn).onClick = OnFeedBack;
    }

    void OnFeedBack(GameObject obj)
    {
        string feedbackmsg = feedBackInput.value;
        // Empty input only shows a prompt, and no request is sent.
        if (string.IsNullOrEmpty(feedbackmsg))
        {
            UIAlter.ShowInfo("请先输入回馈内容");
            return;
        }
        UIAlter.Open();
        NetManager.FeedBack(MonoMainScene.mono, feedbackmsg, (receive) =>
            {
                // Only a completed reply shows the thanks and closes the panel; any other reply
                // leaves it open.
                if (receive.isComplate)
                {
                    UIAlter.ShowInfo("发送成功,谢谢您对我们的支持");
                    SetShow(false);
                }
            });
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        feedBackInput.label.text = "请输入回馈内容";
        feedBackInput.value = string.Empty;
    }
}
