/*
 * Holds the two reward bag lists of a pray result, parsed from the reward and fixedReward JSON
 * arrays.
 */
using UnityEngine;

// 点将台、摇钱树抽卡奖励列表
public class PrayRewardInfo : IJsonSerialize {	
	public BagList ItemList;
	public BagList ExItemList;
	
	public PrayRewardInfo()
	{
	}
	
	public bool isEmpty{
		get {
			// Clear makes this true again; after Deserialize it is false, since both lists are
			// always created.
			return this.ItemList==null && this.ExItemList==null;
		}
	}
	
	public void Clear(){
		this.ItemList = this.ExItemList = null;
	}
	
	public void Deserialize (MiniJsonData jsondata)
	{
		this.ItemList = new BagList ();
		// 卡牌 材料奖励
		this.ItemList.Deserialize(new MiniJsonData(jsondata["reward"]).listData);
		
		this.ExItemList = new BagList ();
		// （千宝阁仙石）额外奖励 能够有重复的物品
		this.ExItemList.Deserialize(new MiniJsonData(jsondata["fixedReward"]).listData);	
	}
}
