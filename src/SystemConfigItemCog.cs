/*
 * Ties a toggle to one UserConfig_Key: enabling reads the stored setting, and NGUI's OnClick flips
 * the toggle and saves the new value.
 */
using UnityEngine;

public class SystemConfigItemCog : MonoBehaviour
{
    public UserConfig_Key configKey;
    public UIToggle checkbox;

    private void OnEnable()
    {
        checkbox.value = UserConfigMgr.GetInstance().IsOpen(configKey);
    }

    private void OnClick()
    {
        checkbox.value = !checkbox.value;
        UserConfigMgr.GetInstance().ChgConfig(configKey, checkbox.value);
    }
}
