/*
 * Dialog that lists the winners of up to three games in a match, with replay buttons.
 */
using UnityEngine;

public class UIStarWarMessage : UIMessage
{
    public UILabel labName1;
    public UILabel labName2;
    public UILabel labName3;
    public UILabel labVS2;
    public UILabel labVS3;
    public GameObject btnVideo1;
    public GameObject btnVideo2;

    string _title = "查看录像";

    public void Load(string nameV1, string nameV2, string nameV3, OnBack onBack1, OnBack onBack2, OnBack onBack3, bool isShow)
    {
        labName1.text = nameV1;
        labName2.text = nameV2;
        labName3.text = nameV3;
        // Parts hidden for an earlier, shorter match are re-enabled first. Then an empty second or
        // third name hides that game's VS label and disables btnVideo2 or the inherited btnEnter.
        labVS2.gameObject.SetActive(true);
        labVS3.gameObject.SetActive(true);
        btnVideo2.collider.enabled = true;
        btnEnter.collider.enabled = true;
        if (nameV2 == string.Empty)
        {
            labVS2.gameObject.SetActive(false);
            btnVideo2.collider.enabled = false;

        }
        if (nameV3 == string.Empty)
        {
            labVS3.gameObject.SetActive(false);
            btnEnter.collider.enabled = false;
        }

        UIEventListener.Get(btnVideo1).onClick = (go) =>
        {
            onBack1();
        };
        UIEventListener.Get(btnVideo2).onClick = (go) =>
        {
            onBack2();
        };

        // The third game's replay is handled by the inherited Load, which gets _title, an empty
        // string, onBack3 and isShow.
        Load(_title, string.Empty, onBack3, isShow);
    }
}
