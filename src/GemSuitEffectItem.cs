/*
 * Holds one gem suit effect data row. Its Init does nothing, so Effect stays raw text.
 */
using System;
using System.Xml.Serialization;


[Serializable]
public class GemSuitEffectItem
{
    public int Id;
    public int Gem_Type;
    public int Req_Gem_Level;
    public int Req_Gem_Count;
    public string Effect;
    public string Intro;

    public GemSuitEffectItem()
    { }

    public void Init()
    {
    }
}
