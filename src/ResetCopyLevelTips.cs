/// <summary>
/// Reset confirmation for a level. It writes the gold cost into its label and then opens the base
/// message with empty text and the given confirm callback.
/// </summary>
public class ResetCopyLevelTips : UIMessage
{
    public UILabel goleText;

    public void LoadReset(int gold, OnBack onBack)
    {
        this.goleText.text = "[4D2D09]重置需要消耗[-][FF0000]       " + gold + "[-]";
        base.Load(string.Empty, onBack, true);
        return;
    }
}
