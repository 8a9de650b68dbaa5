/// <summary>
/// Card sort orders, mostly paired with reversed variants. BreakPre aliases Break, and SplitPre
/// continues at 26.
/// </summary>
public enum CardSortType{Null=0,Def=1,ReverseDef=2,Lv=3,ReverseLv=4,Quality=5,ReverseQuality=6,Used=7,CanEvolution=8,Arena=9,ID=10,ReverseID=11,SwallowLv=12,FightQualityLvPowerID=13,FightQualityPowerLvID=14,EquipLvUp=15,EquipLvUpEx=16,Break=17,NoFightQualityLvPowerID=18,Babel=19,FightForce=20,ReFightForce=21,Wake=22,GemInlay=23,ReGemInlay=24,InGem=25,BreakPre=Break,SplitPre=26}
