/*
 * Pairs a package name with an integer version, a single flag and an upgrade-version string.
 * CheckVersion reports whether a given version is newer.
 */
using UnityEngine;

public class AssetVersionItem
{
    public AssetVersionItem(string PackageName, int Version)
    {
        this.PackageName = PackageName;
        this.Version = Version;
        // The two-argument form defaults IsSingle to false and UpVersion to an empty string.
        this.IsSingle = false;
        this.UpVersion = string.Empty;
    }

    public AssetVersionItem(string PackageName, int Version,bool IsSingle,string UpVersion)
    {
        this.PackageName = PackageName;
        this.Version = Version;
        this.IsSingle = IsSingle;
        this.UpVersion = UpVersion;
    }

    public string PackageName { get; set; }

    public int Version { get; set; }

    public bool IsSingle { get; set; }

    public string UpVersion { get; set; }

    /// <summary>
    /// Returns true only for a strictly larger version: stored 3 against 4 gives true, and 3
    /// against 3 gives false.
    /// </summary>
    public bool CheckVersion(int newVersion)
    {
        return Version < newVersion;
    }
}
