/*
 * Pairs one stat type with an integer value and renders it for stat displays: ToString gives a
 * yellow-tagged stat label followed by the number, and the other two methods give either part on
 * its own.
 */
using UnityEngine;

public class EffectProperty
{
    public EffectProperty(CardEffectEnum type, int value)
    {
        Type = type;
        Value = value;
    }

    public CardEffectEnum Type;

    public int Value;

    public override string ToString()
    {
        // Example: hp with value 120 renders as "[FFCC00]气血[-]  120", with two spaces before the
        // number.
        return "[FFCC00]" + MakeTypeName() + "[-]  " + Value;
    }

    public string ToValueString()
    {
        return Value.ToString();
    }
    public string ToTypeString()
    {
        return MakeTypeName();
    }


    private string MakeTypeName()
    {
        // critatt and acdmg produce the same label, and any type without a case is shown as "未知".
        switch (Type)
        {
            case CardEffectEnum.hp:
                return "气血";
            case CardEffectEnum.att:
                return "攻击"; 
            case CardEffectEnum.pdef:
                return "物防";
            case CardEffectEnum.mdef:
                return "法防";
            case CardEffectEnum.hit:
                return "命中";
            case CardEffectEnum.evasion:
                return "闪避";
            case CardEffectEnum.crit:
                return "暴击";
            case CardEffectEnum.critatt:
                return "暴伤";
            case CardEffectEnum.seal:
                return "封抗";
            case CardEffectEnum.acdmg:
                return "暴伤";
            case CardEffectEnum.ddmg:
                return "免伤";
            case CardEffectEnum.curea:
                return "治疗";
        }
        return "未知";
    }
}
