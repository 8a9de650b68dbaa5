/// <summary>
/// Buff and debuff kinds. Null (0) means none, followed by sixteen numbered effects.
/// </summary>
public enum BufferType{Null=0,Dizziness=1,Sleeping=2,Block=3,Confusion=4,Poisoning=5,Medical=6,Vampire=7,BreakArmor=8,BreakMagic=9,Weak=10,Seal=11,AddAtk=12,AddPDef=13,AddMDef=14,AddCrit=15,AddMiss=16,}
