/*
 * Builds bag entries for currencies. Each call returns a new BagItem with fresh gold or flower
 * card data, the configured display name, the matching reward type and the given count, so
 * currencies can be shown like other rewards.
 */
using System;


/// <summary>
/// 静态物品(金币,花瓣,点券...)
/// </summary>
public class StaticItem
{
    public StaticItem() { }

    /// <summary>
    /// 获得金币物品
    /// </summary>
    /// <param name="Count"></param>
    /// <returns></returns>
    public static BagItem GetGlodItem(int Count)
    {
        BagItem item = new BagItem();
        GoldItem goldItem = new GoldItem();
        item.CardData = goldItem;
        item.Name = GameConfigData.GoldName;
        item.Type = RewardType.Glod;
        item.Count = Count;
        return item;
    }

    /// <summary>
    /// 获得花瓣物品
    /// </summary>
    /// <param name="Count"></param>
    /// <returns></returns>
    public static BagItem GetFlowerItem(int Count)
    {
        BagItem item = new BagItem();
        FlowerItem flowerItem = new FlowerItem();
        item.CardData = flowerItem;
        item.Name = GameConfigData.FlowerName;
        item.Type = RewardType.Flower;
        item.Count = Count;
        return item;
    }
}
