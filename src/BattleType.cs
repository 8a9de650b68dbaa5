/// <summary>
/// Battle kinds numbered 1 to 12, including several fight-record replay kinds.
/// </summary>
public enum BattleType{Copy=1,Cross=2,Arena=3,Scout=4,Babel=5,ArenaFightRecord=6,StarWar=7,StarBoss=8,NormalFightRecord=9,BossFightRecord=10,RobFightRecord=11,InnRob=12,}
