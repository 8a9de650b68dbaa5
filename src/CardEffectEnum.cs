/// <summary>
/// Card attribute indices 0–11 plus alias names that share those values. Count and Max both equal
/// 12.
/// </summary>
public enum CardEffectEnum{hp=0,att=1,pdef=2,mdef=3,hit=4,evasion=5,crit=6,critatt=7,seal=8,acdmg=9,ddmg=10,curea=11,HP=hp,Attack=att,atk=att,PhysicalDefense=pdef,def=pdef,MagicDefense=mdef,skilldef=mdef,Hit=hit,Duck=evasion,Crit=crit,CritPower=critatt,SealHit=seal,Count=12,Max=Count}
