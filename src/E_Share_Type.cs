/// <summary>
/// Share targets; the value is the share entry's "id".
/// </summary>
public enum E_Share_Type
{
    WeiXin = 1,
    Sina = 2,
    QQZone = 3,
    SetPoint = 4
}
