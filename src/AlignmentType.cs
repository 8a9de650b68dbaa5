/// <summary>
/// Two alignment modes: HeightTile is 0 and FloorCenter is 1.
/// </summary>
public enum AlignmentType{HeightTile=0,FloorCenter=1,}
