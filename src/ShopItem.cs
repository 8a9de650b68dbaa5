/*
 * Describes one shop entry read from JSON and presents it as an ICard. Display getters prefer a
 * card built lazily from ItemType and ItemID, and fall back to the entry's own icon and quality
 * when that type has no card mapping. Deserialize applies any configured discount to the price.
 */
using System;

public class ShopItem : ICard, IJsonSerialize {
	public int ID;
	public int Quality;
	public PriceType Type;
	public int Price;
	public float Discount;		//折扣
	public int OldPrice;		//折扣之前的价格,折扣=0表示不打折
	public string Name;
	public int BuyCount;		//购买次数
	public string Ico;			//图标
	public string Intro;		//描述
	public int ItemID, BuyNum;	//购买物品ID 和购买物品数量
	public RewardType ItemType;
	
	public bool hasDis ()
	{
		return Discount != 0;
	}
	
	public bool hasCount ()
	{
		return BuyCount != 0;
	}
	
	private ICard _card;

	public ICard GetICard(){
		// Only Card, Equip and the three chip or material types build a card; other types leave
		// _card null, so the switch reruns on each call and the getters use the shop fallbacks.
		if (_card == null) {
			int cardid = ItemID;
			int lv = 0;
			switch (ItemType) {
			case RewardType.Card:{
				_card = new RoleCard (cardid);
				break;
			}
			case RewardType.Equip: {
				_card = new EquipCard (0, cardid, 0, 0, 0);
				break;
			}
			case RewardType.CardChip:{
				_card = new CardMaterial (0, cardid, lv);
				break;
			}
			case RewardType.EquipChip: {
				_card = new CardMaterial(0,cardid,lv);
				break;
			}
			case RewardType.Material:{
				_card = new CardMaterial (0, cardid, lv);
				break;
			}
			}
		}
		return _card;
	}
	
	public string GetName(){
		return Name;
	}
	
	public string GetIcon(){
		if (GetICard () != null) {
			return _card.GetIcon();
		} else {
			return Ico;
		}
	}
	
	public string GetIconMask(){
		if (GetICard () != null) {
			return _card.GetIconMask();
		} else {
			return "控件_玻璃罩";
		}
	}
	
	public CardBorderType GetBorderType(){
		if (GetICard () != null) {
			return _card.GetBorderType();
		} else {
			return CardStyle.GetBorderType (Quality);
		}
	}
	
	public CardBorderType GetBGBorder(){
		if (GetICard () != null) {
			return _card.GetBGBorder();
		} else {
			return CardStyle.GetBorderType (Quality);
		}
	}
	
	public RewardType GetItemType(){
		if (GetICard () != null) {
			return _card.GetItemType();
		} else {
			// Entries with no card mapping report ShopItem as their reward type.
			return RewardType.ShopItem;
		}
	}

	public ShopItem ()
	{
	}
	
	public void Deserialize (MiniJsonData jsondata)
	{
		this.ID 		= (int)jsondata ["id"];
		this.Quality 	= (int)jsondata ["quality"];
		this.Type 		= (PriceType)(int)jsondata ["priceType"];
		this.Price 		= (int)jsondata ["price"];
		this.Discount   = ServerNoteInfo.GetShopDis(ID);
		// Discount is on a ten-point scale: price 200 with discount 8 gives OldPrice 200 and Price
		// (int)(200 * 0.8) = 160, and the cast truncates any fraction.
		if (this.Discount > 0) {
			this.OldPrice = this.Price;
			this.Price    = (int)((float)this.OldPrice * (this.Discount/10f));
		}
		this.Name 		= jsondata ["name"].ToString ();
		this.Ico 		= jsondata ["icon"].ToString ();
		this.Intro 		= jsondata ["intro"].ToString ();
		this.BuyCount   = (int)jsondata ["buyCount"];
		this.ItemType   = RewardCode.GetRewardType ((string)jsondata ["itemType"]);
		this.ItemID     = (int)jsondata ["itemId"];
		this.BuyNum     = (int)jsondata ["itemNum"];
	}
}
