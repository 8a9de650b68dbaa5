/*
 * Holds one VIP level's data with a cached gem rate.
 */
using UnityEngine;

[System.Serializable]
public class VipItem {
	public int ID;			//Vip_id
	public int Level;		//Vip 等级
	public int Exp;			//Exp 离开该等级（升下一级）所需的Vip经验
	public string VipItems;	//Vip每天赠送的礼品组合
	public string Privilege;//Vip特权
	public string Intro;	//页面显示\Vip 说明中的文字部分

	public VipItem () { }

	private int _gemRate ;
	public void Init(){
	}
	public int GetGemRate{
		get {
			// Privilege is read as key:value pairs joined by ';', so "gem_rate:5;x:1" gives 5;
			// zero means not yet parsed, so a missing key reparses on every read.
			if(_gemRate==0){
				string[] tmp = Privilege.Split(';');
				for(int i=0; i<tmp.Length; i++){
					string[] st=tmp[i].Split(':');
					if(st[0] == "gem_rate")
						_gemRate = int.Parse(st[1]);
				}
			}
			return _gemRate;
		}
	}
}
