/*
 * Wraps a single text label: sets its text and reports the label's pixel height and width so
 * callers can stack labels.
 */
using UnityEngine;

public class ActivityLabelUI : MonoBehaviour
{
    public UILabel info;

    public void SetInfo(string note , GameObject privobj)
    {
        info.text = note;
    }

    public int height()
    {
      return info.height;       
    }

    public int width()
    {
        return info.width;
    }
}
