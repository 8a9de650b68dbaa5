/*
 * Edits the guild notice. Each time the tab is shown, the input is filled with the stored notice,
 * and confirming sends any changed text with edit type 2.
 */
using UnityEngine;

public class EditNoticeUI : UIBaseTab
{
    public UIInput noticeInput;
    public GameObject enterClick;

    protected override void Awake()
    {
        base.Awake();
        noticeInput.label.text = string.Empty;
        UIEventListener.Get(enterClick).onClick = OnChange;
    }
    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        Refresh();
    }

    private void Refresh()
    {
        noticeInput.value = Global.GetInstance().userGuild.Notice.ToString();
    }



    private void OnChange(GameObject obj)
    {
        // Unchanged text sends nothing.
        if (noticeInput.value == Global.GetInstance().userGuild.Notice)
            return;

        UIAlter.Open();
        NetManager.GuildEditInfo(MonoMainScene.mono, noticeInput.value, 2, (receive) =>
        {
            if (receive.isComplate && int.Parse(receive.body.strData) == 1)
            {
                UIAlter.ShowInfo("保存成功");
                // The local notice is updated only after the server reports 1, so later
                // comparisons use the saved text.
                Global.GetInstance().userGuild.Notice = noticeInput.value;   
            }
            else
                UIAlter.ShowInfo("修改失败");
        });
    }
}
