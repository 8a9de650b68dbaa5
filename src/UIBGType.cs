/// <summary>
/// How a UI asset loads its background: Dynamic from a texture, New into an atlas sprite.
/// </summary>
public enum UIBGType
{
    Static = 0,
    Dynamic = 1,
    New = 2
}
