/// <summary>
/// String keys for card attributes. They match the lower-case CardEffectEnum names, except ph,
/// which the enum spells hp.
/// </summary>
public struct CardEffect{public const string ph="ph";public const string att="att";public const string pdef="pdef";public const string mdef="mdef";public const string hit="hit";public const string evasion="evasion";public const string crit="crit";public const string critatt="critatt";public const string seal="seal";public const string acdmg="acdmg";public const string ddmg="ddmg";public const string curea="curea";}
