/*
 * Sets the text of a single label.
 */
using UnityEngine;

public class CopyScheduleCog : MonoBehaviour
{
    public UILabel text;

    public void SetText(string text)
    {
        this.text.text = text;
        return;
    }
}
