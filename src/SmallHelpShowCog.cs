/*
 * Shows a random help line from the global small-help data on wake and again once count passes 150
 * frames, clearing the label when no help data exists.
 */
using UnityEngine;

public class SmallHelpShowCog : MonoBehaviour
{
    const int MAX_COUNT = 150;

    public UILabel helpText;

    public int count;

    void Awake()
    {
        ShowText();
    }


    void Update()
    {
        count++;

        if (count > MAX_COUNT)
        {
            ShowText();
        }
    }


    void ShowText()
    {
        if (Global.GetInstance().gameSmallHelpData == null)
        {
            helpText.text = string.Empty;
            count = 0;
            return;
        }


        helpText.text = Global.GetInstance().gameSmallHelpData.GetRandomHelp();
        count = 0;
    }

}
