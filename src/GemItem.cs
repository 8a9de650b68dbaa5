/*
 * Holds one gem data row. Init must run after loading to derive the enum views of Type and Quality
 * and to parse the helper and booster material strings into lists through
 * RoleCardItem.GetMaterials.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

[Serializable]
public class GemItem
{
    public int Id;
    public int Type;
    public string Name;
    public string Icon; // 图标
    public int Level; //等级
    public int Quality; //宝石品质　　对应3中框体的　使用框体控件的类型"CardBorderType"
    public int Num_Limit; //数量限制
    public int Syn_Id; //合成ＩＤ
    public int Syn_Num; //合成数量
    public int Syn_Silver; //合成消耗银两
    public int Syn_Rate; //合成成功率
    public string Syn_Help_Item; //合成砂石
    public int Syn_Help_Rate; //砂石增加成功率
    public string Syn_Pro_Item; //增幅砂
    public int Rem_Silver; //卸下法宝花费
    public int Dan_Count; //镶嵌4颗需要4个槽位
    public string Detail_Intro; //效果描述完整版
    public string Simple_Intro; //效果描述简短版

    [XmlIgnore]
    [NonSerialized]
    public List<UseMaterial> Syn_Help_Items;
    [XmlIgnore]
    [NonSerialized]
    public List<UseMaterial> Syn_Pro_Items;

    [XmlIgnore]
    [NonSerialized]
    public GemType DateType;
    [NonSerialized]
    [XmlIgnore]
    public CardBorderType BGType = CardBorderType.Gray;

    public GemItem()
    { }

    public void Init()
    {
        DateType = (GemType)Type;
        BGType = (CardBorderType)Quality;
        // These lists are null before Init runs, and Gem.Aid and Gem.AvBurst read their first
        // entries.
        Syn_Help_Items = RoleCardItem.GetMaterials(Syn_Help_Item);
        Syn_Pro_Items = RoleCardItem.GetMaterials(Syn_Pro_Item);
    }
}
