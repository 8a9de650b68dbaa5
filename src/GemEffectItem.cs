/*
 * Holds one gem effect data row. Init parses the Effect text into the Effects array through
 * RoleCardItem.GetEffects, and that array is not serialized.
 */
using System;
using System.Xml.Serialization;

[SerializableAttribute]
public class GemEffectItem
{
    public int Id;
    public int Gem_Level;
    public int Equip_Type;
    public int Game_Class;
    public string Effect;

    [XmlIgnore]
    [System.NonSerializedAttribute]
    public int[] Effects;

    public GemEffectItem()
    { }

    public void Init()
    {
        Effects = RoleCardItem.GetEffects(Effect);
    }
}
