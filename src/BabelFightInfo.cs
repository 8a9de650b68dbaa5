/*
 * Holds a tower-climb team: the owned cards in CardList plus an optional hired card. Each card's
 * Location is its 1-based fight slot, and 0 means unplaced. UpdateLocation rewrites slots from a
 * slot array, and SetFightState records a card's state and unplaces it. fightList, fightsList,
 * teamPower, IsAllDead and FightAllDead are derived from these slots and death flags. Deserialize
 * must run before any other member, because CardList is null until then.
 */
using System.Collections.Generic;
/// <summary>
/// 爬塔战斗信息类
/// </summary>
public class BabelFightInfo : IJsonSerialize
{
    /// <summary>
    /// 宝物卡牌列表类
    /// </summary>
    public RoleCardList CardList;

    /// <summary>
    /// 雇佣项类
    /// </summary>
    public HireItem HireItem;

    /// <summary>
    /// 灵宝值
    /// </summary>
    public int MatrixMethodId;

    /// <summary>
    /// 无参构造函数
    /// </summary>
    public BabelFightInfo()
    {
    }

    /// <summary>
    /// 反序列化方法，将Json类型转换为Item类型
    /// </summary>
    /// <param name="jsondata">用以反序列的Json数据</param>
    public void Deserialize(MiniJsonData jsondata)
    {
        // HireItem is replaced only when employHero is present. Otherwise any earlier value stays,
        // and on a new object it is null.
        if (jsondata["employHero"] != null)
        {
            HireItem = new HireItem();
            HireItem.Deserialize(new MiniJsonData(jsondata["employHero"]));
        }
        CardList = new RoleCardList();
        CardList.BabelDeserialize(jsondata["heroList"] as List<object>);
        // There is no try block here, so a missing key or failed cast propagates to the caller.
        MatrixMethodId = (int)jsondata["matrixMethodId"];
    }

    /// <summary>
    /// 更新队列位置
    /// </summary>
    /// <param name="cardlist">位置信息</param>
    public void UpdateLocation(RoleCard[] cardlist)
    {
        //清空之前的位置数据
        foreach (RoleCard roleCard in CardList.dataList)
            roleCard.Location = 0;

        // Every slot is cleared first, so any card missing from the new array ends up unplaced.
        if (HireItem != null)
            HireItem.Card.Location = 0;

        // Array index i becomes Location i + 1, and null entries leave that slot empty. For
        // example, [null, X] gives X Location 2.
        for (int i = 0; i < cardlist.Length; i++)
        {
            if (cardlist[i] == null)
                continue;

            // The hired card is matched first, so an owned card with the same ID is not given that
            // slot.
            if (HireItem != null && HireItem.Card.ID == cardlist[i].ID)
            {
                HireItem.Card.Location = i + 1;
                continue;
            }

            foreach (RoleCard roleCard in CardList.dataList)
            {
                // Only the first owned card with a matching ID receives the slot.
                if (cardlist[i].ID == roleCard.ID)
                {
                    roleCard.Location = i + 1;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 对特定ID状态的设置
    /// </summary>
    /// <param name="id">特定ID</param>
    /// <param name="state">状态</param>
    public void SetFightState(int id, int state)
    {
        // Only the first owned card with this id is changed. The hired card is not searched.
        foreach (RoleCard roleCard in CardList.dataList)
        {
            if (roleCard.ID == id)
            {
                roleCard.State = state;
                // Location 0 removes the card from fightList, fightsList and the team power total.
                roleCard.Location = 0;
                return;
            }
        }
    }

    /// <summary>
    /// 所有卡牌是否都死亡
    /// </summary>
    public bool IsAllDead
    {
        get
        {
            // A living hired card is enough to keep the team alive, even if it is not placed.
            if (HireItem != null && !HireItem.Card.IsDead)
            {
                return false;
            }

            foreach (RoleCard roleCard in CardList.dataList)
                if (!roleCard.IsDead)
                    return false;
            return true;
        }
    }

    /// <summary>
    /// 所有卡牌是否都没有
    /// </summary>
    public bool FightAllDead
    {
        get
        {
            // True when no slot is filled: no card is placed, or every placed card is dead or
            // renting.
            RoleCard[] cards = fightList;
            foreach (RoleCard d in cards)
                if (d != null)
                    return false;
            return true;
        }
    }

    /// <summary>
    /// 所有左右卡牌
    /// </summary>
    public RoleCard[] fightList
    {
        get
        {
            // The array has one entry per slot, indexed by Location - 1. Owned cards that are
            // renting or dead are left out even when placed.
            RoleCard[] cards = new RoleCard[RoleCardHelper.MAX_FIGHT_CARD];
            foreach (RoleCard roleCard in CardList.dataList)
            {
                if (roleCard.Location > 0 && !roleCard.Renting && !roleCard.IsDead)
                    cards[roleCard.Location - 1] = roleCard;
            }
            if (HireItem != null && !HireItem.Card.IsDead && HireItem.Card.Location > 0)
            {
                // The hired card is included only when placed, so its Location must be a slot
                // from 1 to 6.
                cards[HireItem.Card.Location - 1] = HireItem.Card;
            }
            return cards;
        }
    }

    /// <summary>
    /// 左右卡牌总数
    /// </summary>
    public List<RoleCard> fightsList
    {
        get
        {
            // Unlike fightList, this list never includes the hired card.
            List<RoleCard> cards = new List<RoleCard>();
            foreach (RoleCard roleCard in CardList.dataList)
            {
                if (roleCard.Location > 0 && !roleCard.Renting && !roleCard.IsDead)
                    cards.Add(roleCard);
            }
            return cards;
        }
    }

    /// <summary>
    /// 出租的卡片
    /// </summary>
    public RoleCard hireCard
    {
        get
        {
            RoleCard card = null;
            if (HireItem != null)
            {
                card = HireItem.Card;
            }
            return card;
        }
    }

    public int teamPower
    {
        get
        {
            int power = 0;
            RoleCard[] cards = fightList;
            foreach (RoleCard card in cards)
                if (card != null)
                {
                    power += card.Force;
                }
            // A living hired card that is not placed is added here as well, so it counts once
            // either way. For example, placed cards with 100 and 200 plus an unplaced hired card
            // with 50 give 350.
            if (HireItem != null && !HireItem.Card.IsDead && HireItem.Card.Location <= 0)
            {
                power += HireItem.Card.Force;
            }
            return power;
        }
    }

    /// <summary>
    /// 下标
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public RoleCard this[int index]
    {
        get
        {
            // With a hired card present, index 0 maps to the hired card and index 1 maps to
            // CardList[0]. An index at or past Count returns null.
            if (index >= Count)
                return null;
            if (HireItem != null)
                index--;
            if (index < 0)
                return HireItem.Card;
            return CardList[index];
        }
    }

    public int Count
    {
        get { return HireItem == null ? CardList.Count : CardList.Count + 1; }
    }
}
