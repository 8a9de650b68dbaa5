/// <summary>
/// Attack kinds by their battle names: Arms is the strike back of a card that was hit (RoundAtkType.BackAttack).
/// </summary>
public static class AtkType
{
    public const RoundAtkType Arms = RoundAtkType.BackAttack;
}
