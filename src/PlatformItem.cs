/*
 * A serializable settings record that pairs web and system platform values with feature flags. It
 * has no logic.
 */
using System;

[Serializable]
public class PlatformItem
{
    public WebPlatform Platform;
    public SysPlatform Sysform;
    public bool HasUpdata;
    public bool HasUser;
    public bool HasPayment;
    public bool HasAutoVP;

    public PlatformItem()
    {
    }
}
