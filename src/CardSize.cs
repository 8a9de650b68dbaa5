/// <summary>
/// Card display sizes from Item (0) up to Boss (6). UISpriteCard scales by these.
/// </summary>
public enum CardSize{Item=0,Small=1,Middle=2,FightSize=3,Middle2=4,Big=5,Boss=6,}
