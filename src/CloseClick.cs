/*
 * Hides the assigned UIBase when this object receives an NGUI OnClick message.
 */
using UnityEngine;

public class CloseClick : MonoBehaviour
{
    public UIBase closetarght;

    void OnClick()
    {
        closetarght.SetShow(false);
    }
}
