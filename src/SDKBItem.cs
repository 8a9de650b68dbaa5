/*
 * Serializable per-platform settings record whose empty constructor leaves every field at its
 * default.
 */
using UnityEngine;
using System;

[Serializable]
public class SDKBItem
{
    public WebPlatform Platform;
    public SysPlatform Sysform;

    public string BunlidID;
    public string ShareName;

    public bool HasSplash;
    public string SplashName;

    public bool HasICO;

    public SDKBItem()
    {

    }

}
