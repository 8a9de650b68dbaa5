/*
 * Holds the past boss fights, read one item per entry of the JSON list.
 */
using System.Collections.Generic;
using UnityEngine;


public class SVBOldInfo : IJsonSerialize
{
    public List<SVBOldFightItem> fightList;

    public void Deserialize(MiniJsonData jsondata)
    {
        fightList = JsonListBase<SVBOldFightItem>.Deserializes(jsondata.listData);
    }
}
