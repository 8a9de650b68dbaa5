/// <summary>
/// What scouting is left to run for (托管).
/// </summary>
public enum TrusteeType
{
    None = 0,
    Silver = 1,
    Prestige = 2
}
