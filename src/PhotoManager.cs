/*
 * Lets the player pick an image from the gallery or camera, and downloads and caches other users'
 * head photos. LoadPhoto and LoadPhotoByCamera store one static finish callback, which
 * OnLoadPhotoPath or LoadTexture invokes once and then clears. GetUserHead serves textures from
 * the Headers cache, or queues a request in readyLoadList. Queued requests are moved in batches to
 * loadingList and downloaded one at a time: each finished OnGetUserHead coroutine calls LoadHead
 * again. headLoading stays true until both lists are empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class PhotoManager
{
    public struct PhotoItem
    {
        public int ServerID;
        public LoadPhotoFinish onLoadFinish;

        public PhotoItem(int ServerID, LoadPhotoFinish onLoadFinish)
        {
            this.ServerID = ServerID;
            this.onLoadFinish = onLoadFinish;
        }
    }

    public delegate void LoadPhotoFinish(Texture2D tex);

    public static LoadPhotoFinish onLoadFinish;
    /// <summary>
    /// Cache keyed by user id; an entry may hold null after ClearMeHead.
    /// </summary>
    private static Dictionary<int, Texture2D> Headers = new Dictionary<int, Texture2D>();
    /// <summary>
    /// Keyed by user id, so a second request for the same user replaces the earlier callback.
    /// </summary>
    private static Dictionary<int, PhotoItem> readyLoadList = new Dictionary<int, PhotoItem>();
    private static Dictionary<int, PhotoItem> loadingList = new Dictionary<int, PhotoItem>();
    /// <summary>
    /// Appended to each download URL and incremented, so every request URL differs.
    /// </summary>
    private static int count = 0;
    private static bool headLoading = false;

    /// <summary>
    /// Reads or writes the Headers entry of the current player; the getter returns null when no
    /// entry exists.
    /// </summary>
    public static Texture2D MeHeader
    {
        get
        {
            return Headers.ContainsKey(Global.GetInstance().user.PlayerID) ? Headers[Global.GetInstance().user.PlayerID] : null;
        }
        set { Headers[Global.GetInstance().user.PlayerID] = value; }
    }

    public static void LoadPhoto(LoadPhotoFinish onFinish)
    {
        // Only one pick can be pending, because a new call overwrites both the scene callback and
        // the finish callback.
        MonoMainScene.GetNowScene<MonoMainScene>().onLoadPhoto = OnLoadPhotoPath;
        PhotoManager.onLoadFinish = onFinish;
        PhoneInfo.TakePhoto();
    }

    public static void LoadPhotoByCamera(LoadPhotoFinish onFinish)
    {
        MonoMainScene.GetNowScene<MonoMainScene>().onLoadPhoto = OnLoadPhotoPath;
        PhotoManager.onLoadFinish = onFinish;
        PhoneInfo.TakeCamera();
    }

    /// <summary>
    /// On Android the argument is base64 image data; elsewhere it is a file name under
    /// persistentDataPath.
    /// </summary>
    private static void OnLoadPhotoPath(string imgstr)
    {
        if (Global.platform == SysPlatform.Android)
        {
            if (onLoadFinish == null) return;
            // LoadImage resizes the texture to the decoded image, so 256x256 is only an initial
            // size.
            Texture2D tex = new Texture2D(256, 256);
            tex.LoadImage(System.Convert.FromBase64String(imgstr));
            if(onLoadFinish != null)
            {
                onLoadFinish(tex);
                // Cleared after one use, so a later result is ignored until a new pick is started.
                onLoadFinish = null;
            }
        }
        else
        {
            MonoMainScene.mono.StartCoroutine(LoadTexture(imgstr));
        }
    }

    private static System.Collections.IEnumerator LoadTexture(string name)
    {
        string path = "file://" + Application.persistentDataPath + "/" + name;
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone && www.error == null)
        {
            if (onLoadFinish != null)
            {
                onLoadFinish(www.texture);
                onLoadFinish = null;
            }
        }
        else
        {
            Debug.LogError("LoadTextureErr: " + www.error + "; path:" + path);
        }
    }

    public static void ClearMeHead()
    {
        // Leaves a null entry, which GetUserHead treats as missing, so the photo is downloaded
        // again.
        PhotoManager.MeHeader = null;
        MonoMainScene.GetNowScene<MonoMainScene>().DelHeaderAtlas(Global.GetInstance().user.playerid);
    }

    public static void GetUserHead(int userid, int serverId, LoadPhotoFinish onFinish)
    {
        if (Headers.ContainsKey(userid) && Headers[userid] != null)
        {
            onFinish(Headers[userid]);
            return;
        }
        readyLoadList[userid] = new PhotoItem(serverId, onFinish);
        if (!headLoading) StartLoadHead();
    }

    static void StartLoadHead()
    {
        headLoading = true;
        // Starts the queue through MonoMainScene.FrameUpdate rather than immediately; requests
        // added meanwhile join the same batch.
        MonoMainScene.FrameUpdate(10, () =>
        {
            LoadHead();
        });
    }

    private static void LoadHead()
    {
        if (loadingList.Count == 0)
        {
            if (readyLoadList.Count == 0)
            {
                headLoading = false;
                return;
            }
            // The batch is only refilled once the current batch is fully drained.
            foreach (int token in readyLoadList.Keys)
                loadingList[token] = readyLoadList[token];
            readyLoadList.Clear();
        }
        int userid = 0;
        PhotoItem photoItem = new PhotoItem(0, null);
        // Takes a single entry and breaks at once, so removing it inside the loop ends enumeration
        // before it continues.
        foreach (int token in loadingList.Keys)
        {
            userid = token;
            photoItem = loadingList[token];
            loadingList.Remove(token);
            break;
        }
        MonoMainScene.mono.StartCoroutine(OnGetUserHead(userid, photoItem, () =>
        {
            LoadHead();
        }));
    }

    /// <summary>
    /// A download still running will call LoadHead when done, which finds both lists empty and
    /// clears headLoading again.
    /// </summary>
    public static void ClearLoadHead()
    {
        readyLoadList.Clear();
        loadingList.Clear();
        headLoading = false;
    }

	protected static string server_game_photo { get { return Global.GetInstance().game_file_address + "/image_source/server"; } }

    private static System.Collections.IEnumerator OnGetUserHead(int userid, PhotoItem photoItem, OnBack onLoadFinish)
    {
        // ServerID 0 means the current server: with serverid 3, user 42 and count 5 the URL ends
        // in "_3/42.jpg?id=5".
        int nowserverid = (photoItem.ServerID == 0) ? Global.GetInstance().serverid : photoItem.ServerID;
        string path = server_game_photo + "_" + nowserverid + "/" + userid + ".jpg?id=" + count;
        count++;
        WWW www = new WWW(path);
        yield return www;
        if (www.isDone && www.error == null)
        {
            Texture2D tex;
            // Photos that are not PhotoSize square are rescaled before being cached.
            if (www.texture.width != GameConfigData.PhotoSize || www.texture.height != GameConfigData.PhotoSize)
            {
                tex = Texture2DHelper.ScaleTextureBilinearByLength(www.texture, GameConfigData.PhotoSize, true);
                tex.Apply();
            }
            else
            {
                tex = www.texture;
            }

            if (Global.GetInstance().user.playerid == userid)
                MeHeader = tex;
            else
                Headers[userid] = tex;

            if (photoItem.onLoadFinish != null)
                photoItem.onLoadFinish(tex);

        }
        // Runs even when the download fails, so the queue keeps moving; a failed user gets no
        // callback and no cache entry.
        onLoadFinish();
    }
}
