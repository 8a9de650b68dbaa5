/*
 * Shows a popup announcing a newly opened function, with its name and an icon whose sprite name is
 * "OpenFun_" plus the open type. Load plays the show tween. A click on the mask invokes the
 * caller's callback only after a one-second timer has set up that handler. Close hides the popup.
 * The static sOpening flag is set when a popup is shown and cleared by Close.
 */
using UnityEngine;

public class UIOpenFun : MonoBehaviour
{
    public UILabel labFun;

    public UIBackground textureFun;

    public GameObject OpenFun;

    private UIListTween uiListTween;

    public GameObject mask;

    public static bool sOpening = false;

    public void Load(OpenFunItem openItem, OnBack onBack)
    {
        labFun.text = openItem.Name;
        textureFun.LoadDynamicSprite("OpenFun_" + openItem.OpenType, MonoMainScene.mono, null);
        ShowFun();
        GTimer.AddTimer(MonoMainScene.mono, 1000, (obj) =>
        {
            OpenFun.transform.localScale = new Vector3(1, 1, 1);
            UIEventListener.Get(mask).onClick = (go) =>
            {
                if (null != onBack)
                {
                    onBack();
                }
            };

        });

    }

    void ShowFun()
    {
        sOpening = true;
        gameObject.SetActive(true);
        OpenFun.SetActive(true);
        mask.SetActive(true);

        if (null == uiListTween)
        {
            uiListTween = UIListTween.Load(OpenFun);
        }

        uiListTween.Show(true, true, () =>
        {
            OpenFun.transform.localScale = new Vector3(1, 1, 1);
        });
    }

    public void Close()
    {
        sOpening = false;
        OpenFun.SetActive(false);
        mask.SetActive(false);
    }

    /// <summary>
    /// This reads the panel's own active state, not the static sOpening flag.
    /// </summary>
    public bool Opening{
        get{
            return OpenFun.activeSelf;
        }
    }
}
