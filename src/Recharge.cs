/// <summary>
/// Reads one recharge option from JSON; firstAdd becomes true only when payFirst is present and
/// equals 1, and otherwise keeps its default false.
/// </summary>
public class Recharge : IJsonSerialize
{
	public int ID;
	public int Money;
	public int Gold;
	public int AddGold;
	public bool firstAdd;
	public Recharge () { }
	
	
	public void Deserialize (MiniJsonData jsondata)
	{
		this.ID 		= (int)jsondata ["id"];
		this.Money 		= (int)jsondata ["money"];
		this.Gold 		= (int)jsondata ["gold"];
		this.AddGold 	= (int)jsondata ["addGold"];
		if (jsondata.hasKey ("payFirst")) {
			this.firstAdd= (int)jsondata ["payFirst"]==1;
		}
	}
}
