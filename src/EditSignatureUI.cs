/*
 * Edits the guild signature in the same way. The tab loads the stored signature into the input,
 * and confirming sends any changed text with edit type 1.
 */
using UnityEngine;

public class EditSignatureUI : UIBaseTab
{
    public UIInput signatureInput;
    public GameObject enterClick;

    protected override void Awake()
    {
        base.Awake();
        signatureInput.label.text = string.Empty;
        UIEventListener.Get(enterClick).onClick = OnChange;
    }
    protected override void OnTabEnabled()
    {
        base.OnTabEnabled();
        Refresh();
    }

    private void Refresh()
    {
        signatureInput.value = Global.GetInstance().userGuild.Signature;
    }

    private void OnChange(GameObject obj)
    {
        // Submitting the unchanged signature returns before any request is made.
        if (signatureInput.value == Global.GetInstance().userGuild.Signature)
            return;

        UIAlter.Open();
        NetManager.GuildEditInfo(MonoMainScene.mono,  signatureInput.value, 1,(receive) =>
        {
            if (receive.isComplate && int.Parse(receive.body.strData) == 1)
            {
                UIAlter.ShowInfo("保存成功");
                // Only a completed reply whose strData parses to 1 updates the stored signature;
                // any other reply leaves it as it was.
                Global.GetInstance().userGuild.Signature = signatureInput.value;              
            }
            else
                UIAlter.ShowInfo("修改失败");
        });
    }
}
