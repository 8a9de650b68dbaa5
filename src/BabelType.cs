/// <summary>
/// Two Babel states: Attack is 1 and Over is 2.
/// </summary>
public enum BabelType{Attack=1,Over=2,}
