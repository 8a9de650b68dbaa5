/*
 * Message box with an extra upgrade-skill button. Confirm and the skill button follow the same
 * sequence: raise the input mask, close the message, wait on a 200 timer, run the caller's
 * callback if one was given, then drop the mask. Load must be called first, because it stores the
 * skill callback and wires the button.
 */
using UnityEngine;

public class UICopyLiYuMessage : UIMessage
{
    public GameObject btnUpgradeSkill;
    public string message;
    private OnBack onTryOpenSkill;

    public void Load(OnBack onTryOpenSkill, OnBack onConfirm, bool isShow = true)
    {
        this.onTryOpenSkill = onTryOpenSkill;
        // The button handler is reassigned on every Load, so repeated loads do not stack handlers.
        UIEventListener.Get(this.btnUpgradeSkill).onClick = new UIEventListener.VoidDelegate(this.OnTryOpenSkill);
        base.Load(this.message, delegate
        {
            // The mask stays up from the click until the callback has run, covering the close and
            // the timer delay.
            UIMask.Open();
            this.Close(delegate
            {
                GTimer.AddTimer(MonoMainScene.mono, 200, delegate (object obj1)
                {
                    if (onConfirm != null)
                    {
                        onConfirm();
                    }
                    UIMask.Close();
                    return;
                });
                return;
            });
            return;
        }, isShow);
        return;
    }

    private void OnTryOpenSkill(GameObject obj)
    {
        // Same sequence as confirm, but it runs the skill callback stored by Load.
        UIMask.Open();
        base.Close(delegate
        {
            GTimer.AddTimer(MonoMainScene.mono, 200, delegate (object obj1)
            {
                if (this.onTryOpenSkill != null)
                {
                    this.onTryOpenSkill();
                }
                UIMask.Close();
                return;
            });
            return;
        });
        return;
    }
}
