using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Saves objects as XML files (GameDataManager's UserConfig.dat) and reads them back.
/// </summary>
public class XmlSaver
{
    /// <summary>
    /// The object as UTF-8 XML text.
    /// </summary>
    public string SerializeObject(object obj, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        using (MemoryStream stream = new MemoryStream())
        {
            using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
                serializer.Serialize(writer, obj);
            }
            return Encoding.UTF8.GetString(stream.ToArray());
        }
    }

    /// <summary>
    /// The object read from XML text (null for empty text); text that is not a document of that
    /// type throws InvalidOperationException.
    /// </summary>
    public object DeserializeObject(string xml, Type type)
    {
        if (string.IsNullOrEmpty(xml))
        {
            return null;
        }
        XmlSerializer serializer = new XmlSerializer(type);
        using (StringReader reader = new StringReader(xml))
        {
            return serializer.Deserialize(reader);
        }
    }

    /// <summary>
    /// Writes the text to the file, making its folder if needed.
    /// </summary>
    public void CreateXML(string fileName, string data)
    {
        string dir = Path.GetDirectoryName(fileName);
        if (!string.IsNullOrEmpty(dir))
        {
            Directory.CreateDirectory(dir);
        }
        File.WriteAllText(fileName, data, new UTF8Encoding(false));
    }

    public string LoadXML(string fileName)
    {
        return File.ReadAllText(fileName, Encoding.UTF8);
    }

    public bool hasFile(string fileName)
    {
        return File.Exists(fileName);
    }
}
