/*
 * Static access to one mask panel: Awake registers uiNowPanel or its own UIPanel and keeps the
 * object across scene loads, and Open and Close set its alpha and IsShow, doing nothing until a
 * panel is registered.
 */
using UnityEngine;

public class UIMask : MonoBehaviour
{
    public static bool IsShow = false;
    public static UIPanel uiPanel;
    public UIPanel uiNowPanel;

    public UIMask()
    {
    }

    public static void Close()
    {
        if(null != uiPanel)
        {
            IsShow = false;
            uiPanel.alpha = 0.0f;
        }
    }

    public static void Open()
    {
        if(null != uiPanel)
        {
            IsShow = true;
            uiPanel.alpha = 1.0f;
        }
    }

    private  void Awake()
    {
        if (uiNowPanel != null)
            uiPanel = uiNowPanel;
        else
            uiPanel = gameObject.GetComponent<UIPanel>();

        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        IsShow = false;
        uiPanel = null;
    }
}
