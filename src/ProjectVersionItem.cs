using System.Collections.Generic;

/// <summary>
/// The server's asset version list, split into single assets (one texture, sound or font per
/// file) and packages (bundles of many assets, such as the game tables).
/// </summary>
public class ProjectVersionItem
{
    public List<AssetVersionItem> singleVersionItem = new List<AssetVersionItem>();

    public List<AssetVersionItem> packageVersionItem = new List<AssetVersionItem>();
}
