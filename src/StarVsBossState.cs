/// <summary>
/// State of a star-vs-boss fight (its "state").
/// </summary>
public enum StarVsBossState
{
    NoStart = 0,
    Start = 1
}
