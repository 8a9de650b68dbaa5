/// <summary>
/// Sex chosen when creating a role.
/// </summary>
public enum SexType
{
    Male = 0,
    Famale = 1
}
