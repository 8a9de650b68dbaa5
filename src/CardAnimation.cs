/// <summary>
/// Card animation actions 1–8, paired with clip-name constants for a bottom and a top layer.
/// </summary>
public enum CardAnimation{Attack=1,BeAttack=2,MeleeAttack=3,DistantAttack=4,DodgeBeAttack=5,Move=6,Dead=7,Idle=8,}
/// <summary>
/// Lower-layer clip names: attack and be-attack carry the "2" suffix, while melee does not.
/// </summary>
public struct CardAnimationBtm{public const string BelowAttack="DefaultAttack2";public const string BelowBeAttack="OnAttack2";public const string BelowMeleeAttack="MeleeAttack";public const string BelowDistantAttack="DistantAttack";public const string BelowDodgeBeAttack="DodgeBeAttack";public const string BelowMove="CardMove";public const string BelowDead="Dead";public const string BelowIdle="CardIdle";}
/// <summary>
/// Only the three attack-related names differ from the lower set. Move, idle, dead, dodge and
/// distant names match.
/// </summary>
public struct CardAnimationTop{public const string TopAttack="DefaultAttack";public const string TopBeAttack="OnAttack";public const string TopMeleeAttack="MeleeAttack2";public const string TopDistantAttack="DistantAttack";public const string TopDodgeBeAttack="DodgeBeAttack";public const string TopMove="CardMove";public const string TopDead="Dead";public const string TopIdle="CardIdle";}
