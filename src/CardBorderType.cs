/// <summary>
/// Card border colours from Gray (1) to Red (6). Null (0) means no border.
/// </summary>
public enum CardBorderType{Null=0,Gray=1,Green=2,Blue=3,Purple=4,Gold=5,Red=6}
