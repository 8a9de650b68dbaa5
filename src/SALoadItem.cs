/*
 * Names one asset to load by its type and name; the empty constructor serves serializers.
 */
using System;
[Serializable]
public class SALoadItem
{ 
    public AssetType type;
    public string name;

    public SALoadItem(AssetType type, string name)
    {
        this.type = type;
        this.name = name;
    }

    public SALoadItem()
    {

    }
}
