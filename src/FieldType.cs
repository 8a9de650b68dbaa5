/// <summary>
/// Kind of a step in a battle report (its tag); Null for an unknown tag.
/// </summary>
public enum FieldType
{
    Null = 0,
    Round,
    Attack,
    Defen,
    Buffer,
    Clear,
    Bench,
    Fight
}
