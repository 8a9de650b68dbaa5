using System;
using System.IO;
using System.Xml;

/// <summary>
/// Reads the asset version list that the asset server publishes at Global.urlVersion +
/// Global.fileVersion. Each element carries the AssetVersionItem properties as attributes:
/// &lt;AssetVersion&gt;&lt;Item PackageName="/GameData.json" Version="2" IsSingle="false" UpVersion="1.1"/&gt;&lt;/AssetVersion&gt;
/// </summary>
public class XMLAssetVersionConfig
{
    /// <summary>
    /// Returns null when the bytes are missing or are not a readable version list.
    /// </summary>
    public static ProjectVersionItem LoadAssetVersionConfig(byte[] bytes)
    {
        if (bytes == null || bytes.Length == 0)
        {
            return null;
        }
        try
        {
            XmlDocument doc = new XmlDocument();
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                doc.Load(stream);
            }
            ProjectVersionItem version = new ProjectVersionItem();
            foreach (XmlNode node in doc.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || !element.HasAttribute("PackageName"))
                {
                    continue;
                }
                string name = element.GetAttribute("PackageName");
                int ver = element.HasAttribute("Version") ? int.Parse(element.GetAttribute("Version")) : 0;
                bool isSingle = element.HasAttribute("IsSingle") && bool.Parse(element.GetAttribute("IsSingle"));
                string upVersion = element.GetAttribute("UpVersion");
                AssetVersionItem item = new AssetVersionItem(name, ver, isSingle, upVersion);
                if (isSingle)
                {
                    version.singleVersionItem.Add(item);
                }
                else
                {
                    version.packageVersionItem.Add(item);
                }
            }
            return version;
        }
        catch (Exception ex)
        {
            Trace.LogError("版本文件读取失败:" + ex.Message);
            return null;
        }
    }
}
