/*
 * Holds static load-event objects and the document-file and version-URL names, all read from
 * Global.
 */
using UnityEngine;


/// <summary>
/// 资源加载
/// </summary>
public class AssetsManage
{
    protected static string DOC_NAME { get { return Global.docFile; } }
    protected static string WWW_NAME { get { return Global.urlVersion; } }

    protected static LoadEvents m_Events = new LoadEvents();
    public static LoadEvents events
    {
        get
        {
            return m_Events;
        }
    }
    protected static LoadEvents singleAssetEvents = new LoadEvents();
}
