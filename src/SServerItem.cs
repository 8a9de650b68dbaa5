/*
 * Plain data for a server item; hasCount is false only when BuyCount is 0, so the default -1 also
 * returns true.
 */
using UnityEngine;

public class SServerItem {
	public int ID;
	public SServerType Type;
	public int Price;
	public string Name;		//名称
	public string Ico;		//图标
	public string Intro;	//描述
	public int vipLv;//VIP 限制
	public int BuyCount=-1;
	
	public SServerItem ()
	{
	}	

	public bool hasCount ()
	{
		return BuyCount!=0;
	}
}
