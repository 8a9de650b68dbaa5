/// <summary>
/// Kind of an attack step: a normal attack (tag "a") or a back attack.
/// </summary>
public enum RoundAtkType
{
    Attack = 0,
    BackAttack = 1
}
