/// <summary>
/// Events reported to the LJ channel SDK.
/// </summary>
public enum LJUserExType
{
    createRole = 0,
    enterServer = 1
}
