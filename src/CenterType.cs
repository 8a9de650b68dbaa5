/// <summary>
/// Vertical anchor choice: top (0), center (1), or bottom (2).
/// </summary>
public enum CenterType{Top=0,Center=1,Bottom=2}
