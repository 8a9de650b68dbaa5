/*
 * Holds one pray entry read from JSON: costs, material count, intro text and a list of item IDs
 * parsed from a comma-separated field.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrayItem : IJsonSerialize
{
	public int ID;
	public PrayType Type;
	public int NeedMoney;
	public int NeedGold;
	public int MaterialCount;
	public List<int> RollNowItem ;
	public string Info;

	public PrayItem ()
	{
	}
	
	public void Deserialize (MiniJsonData jsondata)
	{
		this.ID = (int)jsondata ["id"];
		this.Type = (PrayType)(int)jsondata ["type"];
		this.NeedMoney = (int)jsondata ["costSilver"];
		this.NeedGold = (int)jsondata ["costGold"];
		this.MaterialCount = (int)jsondata ["materialCount"];
		this.Info = jsondata ["intro"].ToString ();
		string itemnew = jsondata ["itemNew"].ToString ();
		RollNowItem = new List<int> ();
		// An empty value or the literal text null leaves the list empty. For example, "101,205"
		// yields 101 and 205, and a non-numeric part makes int.Parse throw.
		if (!string.IsNullOrEmpty (itemnew) && itemnew!="null") {
			string[] tmpstr = itemnew.Split (',');
			for (int i=0; i<tmpstr.Length; i++) {
				RollNowItem.Add (int.Parse (tmpstr [i]));
			}
		}
	}
}
