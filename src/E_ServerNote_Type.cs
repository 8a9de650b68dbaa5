/// <summary>
/// Kind of a server notice (its "type").
/// </summary>
public enum E_ServerNote_Type
{
    Active = 1
}
