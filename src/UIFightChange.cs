/*
 * Shows or hides its own GameObject through SetPlay and Close.
 */
using UnityEngine;

public class UIFightChange : MonoBehaviour
{

    public void SetPlay()
    {
        gameObject.SetActive(true);
    }

    public void Close()
    {
        gameObject.SetActive(false);
    }
}
