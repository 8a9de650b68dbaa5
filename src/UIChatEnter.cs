/*
 * The send button for the chat input, which also tracks the player's speaker count. Load wires the
 * click to the given callback for every channel and shows the speaker sprite only for World.
 * BuySpeaker and UseSpeaker keep SpeakerNum, the user's speaker field and the count label in step.
 */
using UnityEngine;

public class UIChatEnter : UIBase 
{
    public UISprite spEnter, spSpeaker;
    public UILabel labSpeakerNum;
    public int SpeakerNum;//喇叭数量
    public UIChatMessage uiMessage;
    public void Load(ChatType type,OnBack onBack)
    {
        if (type == ChatType.World)
        {//世界聊天室 
            spEnter.gameObject.SetActive(false);
            spSpeaker.gameObject.SetActive(true);

            UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
            {
                onBack();
            };
        }
        else
        {//行会和好友聊天室
            spSpeaker.gameObject.SetActive(false);
            UIEventListener.Get(gameObject).onClick = delegate(GameObject go)
            {//切换到发送聊天信息
                onBack();
            };
        }
    }
    public void BuySpeaker()
    {
        //发送购买请求
        UIAlter.Open();
        // The quantity comes from the message dialog's stepper. On success the count is re-read
        // from user.speaker rather than added locally, and both dialogs close; on failure the
        // load-fail alert replaces the waiting alert.
        NetManager.BuySpeaker(MonoMainScene.mono,uiMessage.uiMinuPlus.Number, (isfinish) =>
        {
            if (isfinish)
            {  //更新数据
                SpeakerNum = Global.GetInstance().user.speaker;
                labSpeakerNum.text = SpeakerNum.ToString();
                uiMessage.Close();
                UIAlter.Close();
            }
            else
            {//失败消息
                UIAlter.Open(UIAlter.AlterType.LoadFail);
            }
        });
    }

    public void UseSpeaker()
    {
        // Decrements the local count and writes it back to the user, so the two values stay equal.
        SpeakerNum--;
        Global.GetInstance().user.speaker = SpeakerNum;
        labSpeakerNum.text = SpeakerNum.ToString();
    }
		
    
}
