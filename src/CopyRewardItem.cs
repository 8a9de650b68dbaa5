/*
 * Holds one level's reward row and turns its RewardItems text into card objects. The text is a
 * semicolon list of type:id pairs. RewardItem parses it once on first access and caches the
 * result. GetItem maps each type code through RewardCode to the matching ICard kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Xml.Serialization;

[Serializable]
public class CopyRewardItem
{
    public int ID;
    public int RewardMoney;
    public int RewardExp;
    public string RewardItems;
    public string Star2TarghtInfo;
    public string Star3TarghtInfo1;
    public string Star3TarghtInfo2;
    public int AchievementReward;//首次通关奖励id
    public RewardType AchievementRewardType;//首次通关奖励类型

    private List<ICard> _rewardList;

    public CopyRewardItem()
    { }

    [XmlIgnore]
    public List<ICard> RewardItem
    {
        get
        {
            if (_rewardList != null)
                return _rewardList;

            _rewardList = new List<ICard>();
            // Dropped entries: those that do not split into exactly two colon parts, such as the
            // empty piece after a trailing semicolon, and those of an unknown type.
            string[] rewards = RewardItems.Split(';');
            for (int i = 0; i < rewards.Length; i++)
            {
                ICard item = GetItem(rewards[i]);
                if (item != null)
                {
                    _rewardList.Add(item);
                }
            }
            return _rewardList;
        }
    }

    private ICard GetItem(string info)
    {
        string[] temp = info.Split(':');
        if (temp.Length != 2)
        {
            return null;
        }
        // int.Parse throws a FormatException on a non-numeric ID.
        int id = int.Parse(temp[1]);
        RewardType type = RewardCode.GetRewardType(temp[0].ToString());
        switch (type)
        {
            case RewardType.Card:
                RoleCard role = new RoleCard(1, id);
                return role;
            case RewardType.Equip:
                EquipCard equip = new EquipCard(0, id, 0, 0, 0);
                return equip;
            case RewardType.CardChip:
            // Both chip types and plain materials become a CardMaterial for the same ID.
            case RewardType.EquipChip:
            case RewardType.Material:
                CardMaterial material = new CardMaterial(0, id, 1);
                return material;
            case RewardType.LingYuPoint:
                // This reward type ignores the parsed ID.
                LingYuItem jewel = new LingYuItem();
                return jewel;
            case RewardType.Gem:
                Gem gem = new Gem(id);
                return gem;
            default:
                return null;
        }
    }
}
