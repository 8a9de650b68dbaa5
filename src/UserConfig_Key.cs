/// <summary>
/// Player settings, as bits of the server's "setting" value; Sound and Audio equal the SoundType values.
/// </summary>
[System.Flags]
public enum UserConfig_Key
{
    Sound = 1,
    Audio = 2,
    SysMsg = 4
}
