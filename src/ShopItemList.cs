/*
 * Exposes the dataList filled by JsonListBase as a list of shop items.
 */
using System.Collections.Generic;

public class ShopItemList: JsonListBase<ShopItem>{	
	public List<ShopItem> itemList{
		get {
			return this.dataList;
		}
	}
}
