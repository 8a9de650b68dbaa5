/*
 * One property row showing the current value, the gain at the next star, and the property name. It
 * keeps the per-star gain so SetInfo(count) can show it multiplied.
 */
using UnityEngine;

public class EquipPropertyItemCog : MonoBehaviour {
    public UILabel nowNum;
    public UILabel newNum;
    public UILabel propertyName;

    private int increaseProperty;

    void Start() {

    }

    public void DelThis() {
        Destroy(this.gameObject);
    }

    public void SetInfo(EffectProperty nowProperty, EffectProperty newProperty, bool ismaxlevel) {
        nowNum.text = nowProperty.ToValueString();
        // Example: 120 now and 135 next shows "+ 15". A later SetInfo(3) shows 45. At max level
        // only empty colour tags are written.
        newNum.text = "[EEEEEE]" + (ismaxlevel ? "[-]" : "[-]+    [00FF00]" + (newProperty.Value - nowProperty.Value) + "[-]");
        increaseProperty = newProperty.Value - nowProperty.Value;
        propertyName.text = nowProperty.ToTypeString();
    }

    public void SetInfo(int count) {
        newNum.text = "+    [00FF00]" + increaseProperty * count + "[-]";
    }

    public void Clear() {
        nowNum.text = propertyName.text = newNum.text = string.Empty;
    }
}
