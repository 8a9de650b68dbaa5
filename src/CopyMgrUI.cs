/// <summary>
/// Empty subclass of UITabControl, so all of its behaviour comes from the base class.
/// </summary>
public class CopyMgrUI : UITabControl
{
}
