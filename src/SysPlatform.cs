/// <summary>
/// The operating system the client runs on (Windows: the desktop build).
/// </summary>
public enum SysPlatform
{
    Android = 0,
    IOS = 1,
    WP = 2,
    Windows = 3
}
