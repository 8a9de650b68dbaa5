/// <summary>
/// A confirmation dialog built on UIBuyMessage with an extra toggle and caption. Both Load
/// overloads set the caption and wire the toggle click to store its value in the static isBule and
/// pass it to onFinish. They then call the base Load with an empty first argument. Because isBule
/// is static, the last toggle value persists between dialogs, and UIBagCard's fast-sell filter and
/// text read it.
/// </summary>
public class UIBagCardMessage : UIBuyMessage
{
    public UIToggle btnBule;
    public UILabel buleStr;

    /// <summary>
    /// Shared by every instance and starts as false.
    /// </summary>
    public static bool isBule = false;

    public void Load(string message, OnBack onBack, OnFinish onFinish, bool isShow)
    {
        buleStr.text = "[4d2d09]出售 [ff3600]蓝色品质[-] 神将[-]";
        UIEventListener.Get(btnBule.gameObject).onClick = go =>
        {
            isBule = btnBule.value;
            onFinish(btnBule.value);
        };
        Load(string.Empty, message, onBack, isShow);
    }

    public void Load(string message, OnBack onBack, OnFinish onFinish, bool isShow, BtnExchangeType type)
    {
        // Any type other than the two chip types leaves buleStr with whatever text it already had.
        if (type == BtnExchangeType.CardChips)
        {
            buleStr.text = "[4d2d09]兑换 [ff3600]紫色品质[-] 神将碎片[-]";
        }
        else if (type == BtnExchangeType.EquipChips)
        {
            buleStr.text = "[4d2d09]兑换 [ff3600]紫色品质[-] 装备碎片[-]";
        }
        UIEventListener.Get(btnBule.gameObject).onClick = go =>
        {
            isBule = btnBule.value;
            onFinish(btnBule.value);
        };
        Load(string.Empty, message, onBack, isShow);
    }
}
