/*
 * One row of a property comparison: the name and current value on one side, and the name and new
 * value on the other. The new value is coloured by TextColorHelper against the current one.
 */
using UnityEngine;

public class PropertyItemShow : MonoBehaviour
{
    public UILabel nowPropertyName;

    public UILabel nowPropertyNum;

    public UILabel newPropertyName;

    public UILabel newPropertyNum;

    private void Start()
    {
    }

    public void Init(EffectProperty property)
    {
        // The same type string is used for both sides.
        nowPropertyName.text = newPropertyName.text = property.ToTypeString();
    }

    public void DelThis()
    {
        Destroy(gameObject);
    }

    public void SetInfo(string propertyname, int nownum, int newnum)
    {
        nowPropertyName.text = newPropertyName.text = propertyname;
        nowPropertyNum.text = nownum.ToString();
        // A negative new value means there is nothing to compare, so the whole new side is
        // blanked, name included.
        if (newnum < 0)
        {
            newPropertyName.text = string.Empty;
            newPropertyNum.text = string.Empty;
        }
        else
        {
            newPropertyNum.text = (newnum < 0) ?
                "--" : TextColorHelper.MakeTextColor(newnum.ToString(), newnum, nownum);
        }
    }

    /// <summary>
    /// 显示账号属性的使用
    /// </summary>
    /// <param name="propertyname"></param>
    /// <param name="nownum"></param>
    /// <param name="newnum"></param>
    public void SetAccoutInfo(string propertyname, int nownum, int newnum)
    {
        // Unlike SetInfo, this leaves the new-side name as it was and shows "--" for a negative
        // new value, for example -1.
        nowPropertyName.text = propertyname;
        nowPropertyNum.text = nownum.ToString();
        newPropertyNum.text = (newnum < 0) ?
            "--" : TextColorHelper.MakeTextColor(newnum.ToString(), newnum, nownum);
    }

    public void ClearShow()
    {
        // Only the numbers are cleared. Property names stay.
        nowPropertyNum.text = newPropertyNum.text = string.Empty;
    }
}
