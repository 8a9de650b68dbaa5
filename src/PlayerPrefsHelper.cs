using UnityEngine;

/// <summary>
/// What the client keeps between runs in PlayerPrefs: the saved account, the last game-server
/// address, the two servers entered last, the installed asset version and the first-login mark.
/// </summary>
public static class PlayerPrefsHelper
{
    private const string KEY_USERNAME = "UserName";
    private const string KEY_PASSWORD = "Password";
    private const string KEY_LASTURL = "LastURL";
    private const string KEY_FIRSTLOGIN = "FirstLogin";
    private const string KEY_ASSETVERSION = "AssetVersion";
    private const string KEY_TOTLESIZE = "TotleSize";
    private const string KEY_LASTSERVER = "LastServer";

    /// <summary>
    /// The saved account, or null when none is saved.
    /// </summary>
    public static UserPrefs GetUserPrefs()
    {
        string userName = PlayerPrefs.GetString(KEY_USERNAME, string.Empty);
        if (string.IsNullOrEmpty(userName))
        {
            return null;
        }
        return new UserPrefs(userName, PlayerPrefs.GetString(KEY_PASSWORD, string.Empty));
    }

    public static void SetUserPrefs(string userName, string password)
    {
        PlayerPrefs.SetString(KEY_USERNAME, userName);
        PlayerPrefs.SetString(KEY_PASSWORD, password);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Address of the game server last entered; empty when none.
    /// </summary>
    public static string LastURL
    {
        get { return PlayerPrefs.GetString(KEY_LASTURL, string.Empty); }
        set
        {
            PlayerPrefs.SetString(KEY_LASTURL, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Empty until the first start has been handled, then "false".
    /// </summary>
    public static string FirstLogin
    {
        get { return PlayerPrefs.GetString(KEY_FIRSTLOGIN, string.Empty); }
        set
        {
            PlayerPrefs.SetString(KEY_FIRSTLOGIN, value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The installed asset version and its total size; null before the first update is recorded.
    /// </summary>
    public static VersionPref GameVersion
    {
        get
        {
            if (!PlayerPrefs.HasKey(KEY_ASSETVERSION))
            {
                return null;
            }
            return new VersionPref(PlayerPrefs.GetString(KEY_ASSETVERSION), PlayerPrefs.GetInt(KEY_TOTLESIZE, 0));
        }
        set
        {
            if (value == null)
            {
                PlayerPrefs.DeleteKey(KEY_ASSETVERSION);
                PlayerPrefs.DeleteKey(KEY_TOTLESIZE);
            }
            else
            {
                PlayerPrefs.SetString(KEY_ASSETVERSION, value.AssetVersion);
                PlayerPrefs.SetInt(KEY_TOTLESIZE, value.TotleSize);
            }
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// The ids of the last two servers entered, newest first; 0 where there is none.
    /// </summary>
    public static int[] GetLastServer()
    {
        return new int[] { PlayerPrefs.GetInt(KEY_LASTSERVER + 0, 0), PlayerPrefs.GetInt(KEY_LASTSERVER + 1, 0) };
    }

    /// <summary>
    /// Records serverID as the newest server entered; the previous newest (from lastServer) moves
    /// to second place unless it is the same server.
    /// </summary>
    public static void AddLastServer(int serverID, int[] lastServer)
    {
        int previous = lastServer != null && lastServer.Length > 0 ? lastServer[0] : 0;
        int second = lastServer != null && lastServer.Length > 1 ? lastServer[1] : 0;
        if (previous == serverID)
        {
            previous = second;
        }
        PlayerPrefs.SetInt(KEY_LASTSERVER + 0, serverID);
        PlayerPrefs.SetInt(KEY_LASTSERVER + 1, previous);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Forgets everything saved.
    /// </summary>
    public static void ClearAll()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }
}
