/*
 * Keeps a per-device settings record (GameData) in an XML file, plus a cached list of purchase
 * orders stored inside one of its string fields. The singleton constructor stamps a fresh record
 * with the device identifier and then loads the file, ignoring a stored record whose key differs.
 * Order changes fetch the cached list, change it, rewrite the field as "id,receipt;" entries and
 * then call Save. Save only queues OnSave on MonoMainScene.mainCallBack, and OnSave does the
 * serialize-and-write.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用户基本信息
/// </summary>
[Serializable]
public class GameData
{
    public string key; //保存 Key
    public int setting;//是否记录下载信息
    public string chatJsonData;//聊天数据
    public string privtaChatJsonData;//私聊数据

    public int PlayID;
    public string AppOrder;

    public GameData()
    {
        // Default for a newly built record; when Load accepts a stored record, the whole object is
        // replaced.
        setting = int.MaxValue;
    }
}

public class GameDataManager
{
    public GameData gameData;
    private string dataFileName = "UserConfig.dat";
    XmlSaver xs = new XmlSaver();

    #region 构造函数

    /// <summary>
    /// Shared by all order methods; stays null until the stored field has been parsed or an order
    /// added.
    /// </summary>
    static List<AppOrder> AppOrders;

    private GameDataManager()
    {
        gameData = new GameData();
        gameData.key = SystemInfo.deviceUniqueIdentifier;
        // Runs inside the constructor, so the first GetInstance call already returns stored data
        // when the keys match.
        Load();
    }

    private static GameDataManager instance = null;
    public static GameDataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new GameDataManager();
        }
        return instance;
    }

    public static void AddAppOrder(AppOrder order)
    {
        // GetAppOrder returns null when nothing is stored, hence the fresh list.
        AppOrders = GetAppOrder();
        if (AppOrders == null)
        {
            AppOrders = new List<AppOrder>();
        }

        AppOrders.Add(order);

        SaveAppOrder();
    }

    public static void RemoveAppOrder(AppOrder order)
    {
        AppOrders = GetAppOrder();
        AppOrders.Remove(order);

        // Rewrites the stored field from the whole list, not just the removed entry.
        SaveAppOrder();
    }

    public static List<AppOrder> GetAppOrder()
    {
        // Once cached, the stored field is not parsed again.
        if (AppOrders != null)
            return AppOrders;

        string Orders = GetInstance().gameData.AppOrder;
        if (!string.IsNullOrEmpty(Orders))
        {
            AppOrders = new List<AppOrder>();
            AppOrder data;
            // Entries are split on ';' and fields on ','; only entries with exactly three fields
            // are kept, and only the first two are used. For "A,B,C;" the items are "A,B,C" and
            // "", so one order with OrderID "A" is added and the empty tail is skipped.
            string[] items = Orders.Split(';');
            for (int i = 0; i < items.Length; i++)
            {
                string[] order = items[i].Split(',');
                if (order.Length == 3)
                {
                    data = new AppOrder();
                    data.OrderID = order[0];
                    data.Receipt = Uri.EscapeUriString(order[1]);
                    AppOrders.Add(data);
                }
            }
            return AppOrders;
        }
        // An empty field yields null without caching, so the next call reads the field again.
        return null;

    }

    static void SaveAppOrder()
    {
        string NewOrders = string.Empty;
        foreach (AppOrder item in AppOrders)
        {
            // EscapeDataString encodes ',' and ';', so a receipt containing them cannot break the
            // split in GetAppOrder.
            NewOrders += item.OrderID + "," + Uri.EscapeDataString(item.Receipt) + ";";
        }


        Debug.LogWarning("AppOrders saved: " + AppOrders.Count);

        GetInstance().gameData.AppOrder = NewOrders;
        GetInstance().Save();
    }


    #endregion

    #region 存储

    public void Save()
    {
        // The write is deferred to the main-scene callback queue rather than done here.
        MonoMainScene.mainCallBack.Add(new MainCallEvent(null, OnSave));
    }

    public void OnSave(object obj)
    {
        string filePath = GetDataPath() + "/" + dataFileName;
        string serializeObject = xs.SerializeObject(gameData, typeof(GameData));
        xs.CreateXML(filePath, serializeObject);
    }
    #endregion

    #region 载入

    public void Load()
    {
        string filePath = GetDataPath() + "/" + dataFileName;
        if (xs.hasFile(filePath))
        {
            string loadXML = xs.LoadXML(filePath);
            GameData newGameData = xs.DeserializeObject(loadXML, typeof(GameData)) as GameData;
            // A file written on another device carries a different key and is ignored, leaving the
            // fresh record.
            if (newGameData.key == gameData.key)
            {
                gameData = newGameData;
            }
        }
        else if (this.gameData != null)
        {
            // No file yet, so the defaults are queued for writing.
            this.Save();
        }
    }

    #endregion

    //获取数据路径,使用这个路径是为了读取的时候不需要与平台绑定
    private static string GetDataPath()
    {

        if (Application.platform == RuntimePlatform.Android)
        {
            return Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return Application.persistentDataPath;
        }
        else if (Application.platform == RuntimePlatform.WP8Player)
        {
            return Application.persistentDataPath;
        }
        else
        {
            // Platforms other than these three use a UserData folder under the application data
            // path.
            return Application.dataPath + "/" + "UserData";
        }
    }
}
