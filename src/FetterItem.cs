/*
 * Holds one fetter data row. Init parses its comma-separated ID strings into int arrays and must
 * run after loading, because those arrays are not serialized.
 */
using System;
using System.Xml.Serialization;

[Serializable]
public class FetterItem
{
	public int FetterID;
	public string FetterCardsID;
	public string CardsStaticID;
	public string FetterName;
	public string FetterInfo;
	public int FetterSort;

    [NonSerialized]
    [XmlIgnore]
	public int[] FettersID;
    [NonSerialized]
    [XmlIgnore]
	public int[] FetterStaticID;

	public FetterItem()
	{}

	public void Init()
	{
		FettersID = StrSplit(FetterCardsID);
		FetterStaticID = StrSplit(CardsStaticID);
	}
	
	public int[] StrSplit(string str)
	{
		string[] tmps;
		int[] intid;
		int i=0;
		// "3,5,8" gives [3, 5, 8]. An empty piece, as in "3,5,", makes int.Parse throw.
		tmps = str.Split(',');
		intid = new int[tmps.Length];
		foreach(string tmp in tmps)
		{
			intid[i]=int.Parse(tmp);
			i++;
		}
		return intid;
	}
}
