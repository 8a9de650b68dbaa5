/// <summary>
/// How a UI asset loads its background: Dynamic from a texture, New into an atlas sprite.
/// </summary>
public enum UIBGType
{
    Dynamic = 1,
    New = 2
}
