/// <summary>
/// Result of a star-vs-boss fight (its "fightState").
/// </summary>
public enum StarVsBossVsState
{
    NoVs = 0,
    Win = 1
}
