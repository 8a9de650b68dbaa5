/*
 * Gift-code dialog: LoadCodeReward clears the input before showing, and code reads back what the
 * player typed.
 */
using UnityEngine;

public class CodeRewardTips : UIMessage
{
    public UIInput codeText;

    public void LoadCodeReward(OnBack onBack)
    {
        codeText.value = string.Empty;
        Load(string.Empty, onBack);
    }

    public string code
    {
        get { return codeText.value; }
    }
}
