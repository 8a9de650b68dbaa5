/*
 * Holds one row of the level and experience table; Init must run after loading to parse Reward
 * into bag, which stays null when Reward is null or empty.
 */
using System.Xml.Serialization;

//人物等级经验表
[System.Serializable]
public class LevelExpItem
{
	public int Level;                 //等级
	public int Exp;                   //卡牌经验
	public int PetExp;                //精灵经验
	public int PetTotalExp;           //精灵总经验
	public int MaxStam;               //最大体力
	public int MaxBag;                //最大背包
	public int MaxFriend;             //最大好友数量
	public string Reward;             //升级奖励
	public int BackStam;
	
	[System.NonSerialized, XmlIgnore]
	public BagItem bag;
	
	public void Init()
	{
		if(!string.IsNullOrEmpty(Reward))
		{
			bag = new BagItem();
			bag.StrDeserialize(Reward);
		}
	}
}
