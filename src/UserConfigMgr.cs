using UnityEngine;

/// <summary>
/// The player's on/off settings (UserConfig_Key bits: music, sound effects, system messages).
/// A set bit means the setting is on. The value is kept in PlayerPrefs, so music and sounds follow
/// it before login; after login the account's value from the server ("setting") replaces it.
/// </summary>
public class UserConfigMgr
{
    private const string PREFS_KEY = "UserConfig";

    private static UserConfigMgr _instance;

    private UserConfig_Key _config;

    public static UserConfigMgr GetInstance()
    {
        if (_instance == null)
        {
            _instance = new UserConfigMgr();
        }
        return _instance;
    }

    private UserConfigMgr()
    {
        // Everything is on until the player turns something off.
        _config = (UserConfig_Key)PlayerPrefs.GetInt(PREFS_KEY, (int)(UserConfig_Key.Sound | UserConfig_Key.Audio | UserConfig_Key.SysMsg));
    }

    /// <summary>
    /// True when every bit of key is on.
    /// </summary>
    public bool IsOpen(UserConfig_Key key)
    {
        return (_config & key) == key;
    }

    /// <summary>
    /// Turns the setting on or off and keeps it.
    /// </summary>
    public void ChgConfig(UserConfig_Key key, bool isOpen)
    {
        if (isOpen)
        {
            _config |= key;
        }
        else
        {
            _config &= ~key;
        }
        Save();
    }

    /// <summary>
    /// Takes the settings the server holds for the account.
    /// </summary>
    public void SetNetConfigKey(UserConfig_Key config)
    {
        _config = config;
        Save();
    }

    private void Save()
    {
        PlayerPrefs.SetInt(PREFS_KEY, (int)_config);
        PlayerPrefs.Save();
    }
}
