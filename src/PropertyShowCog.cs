/*
 * Shows an effect property's type and value text in two labels; a null property blanks both, so
 * the slot can be cleared.
 */
using UnityEngine;

/// <summary>
/// 属性显示
/// </summary>
public class PropertyShowCog : MonoBehaviour
{
    public UILabel nameText;
    public UILabel valueText;

    public void SetInfo(EffectProperty property)
    {
        if (property == null)
        {
            nameText.text = string.Empty;
            valueText.text = string.Empty;
            return;
        }
        nameText.text = property.ToTypeString();
        valueText.text = property.ToValueString();
    }
}
