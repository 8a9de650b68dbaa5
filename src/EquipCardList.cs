/*
 * Holds a JSON-backed list of equip cards and builds, on each read, a list of the idle ones.
 */
using System.Collections.Generic;

public class EquipCardList : JsonListBase<EquipCard> {

	public EquipCardList(){
		
	}
	
	/// <summary>
	/// 空闲的卡牌
	/// </summary>
	public List<EquipCard> idlecards
	{
		get{
			List<EquipCard> list = new List<EquipCard>() ;
			foreach(EquipCard card in dataList){
				if(card.isidle) list.Add(card) ;
			}
			return list ;
		}
	}
}
