using System;

/// <summary>
/// The asset version the client has installed and the total asset size it had at that version;
/// the next update's download size is measured from this baseline.
/// </summary>
[Serializable]
public class VersionPref
{
    public string AssetVersion;

    public int TotleSize;

    public VersionPref(string AssetVersion, int TotleSize)
    {
        this.AssetVersion = AssetVersion;
        this.TotleSize = TotleSize;
    }
}
