/*
 * On click, opens the current main scene's help view for the help type set on this component.
 */
using UnityEngine;

public class HelpClick : MonoBehaviour
{
    public E_GameHelpType helpType;

    public GameMainScene mainscene
    {
        get
        {
            return MonoMainScene.GetNowScene<GameMainScene>();
        }
    }

    void OnClick()
    {
        mainscene.SetHelpInfoShow(true, helpType);
    }
}
