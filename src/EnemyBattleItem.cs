/// <summary>
/// Holds a scouted target's battle state read from JSON. Deserialize reads only the monster state,
/// while BossDeserialize reads the boss state plus this player's damage and counters from a nested
/// object.
/// </summary>
public class EnemyBattleItem : IJsonSerialize
{
	public ScoutBattleType BattleType;
    
	public int Hurt;
	public int TotalHurt;
	public int Count;
	public int TotalCount;
	public int SurCount;

	public EnemyBattleItem() { }

	public virtual void Deserialize(MiniJsonData jsondata)
	{
        BattleType = (ScoutBattleType)(int)jsondata["monsterState"];
	}

    public virtual void BossDeserialize(MiniJsonData jsondata)
    {
        BattleType = (ScoutBattleType)(int)jsondata["bossState"];

        // Reassigns the parameter so the keys below are read from the nested myHurtDto object, not
        // the outer one.
        jsondata = new MiniJsonData(jsondata["myHurtDto"]);
	    Hurt = (int)jsondata["currHurt"];
	    TotalHurt = (int)jsondata["totalHurt"];
	    Count = (int)jsondata["autoCount"];
	    TotalCount = (int)jsondata["maxAutoCount"];
	    // Example: maxAutoCount 5 and autoCount 2 give SurCount 3.
	    SurCount = TotalCount - Count;
    }
}
