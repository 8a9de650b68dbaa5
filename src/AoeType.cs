/// <summary>
/// Attack area kinds: single target, lightning, or full-screen sun attack.
/// </summary>
public enum AoeType{SingleAtk=0,LightningAtk=1,SunFullScreenAtk=2,}
