/*
 * Checks rules on the plain model objects, with no server and no scene: card sorting, team slots
 * unlocked by level, stamina restored over time, and spending limits. Stamina is recomputed when
 * sp is read, against GameHeartMgr's server time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>Game rules of the first commit's own code: card order, team slots by level, stamina, spending.</summary>
public class RulesTests
{
    static RoleCard Card(int id, int quality, int level)
    {
        return new RoleCard { ID = id, Quality = quality, Level = level };
    }

    [Fact]
    public void Card_list_default_order_is_quality_then_level_then_id_and_leaves_the_source_alone()
    {
        UserRoleCard cards = new UserRoleCard();
        // Source order is 5, 2, 9, 1. Under Def, card 2 leads on quality 5. Among quality 3, card
        // 9 comes next with level 20, then cards 1 and 5, both level 10, by ascending id.
        cards.dataList = new List<RoleCard> { Card(5, 3, 10), Card(2, 5, 1), Card(9, 3, 20), Card(1, 3, 10) };

        List<RoleCard> sorted = cards.SortCardList(CardSortType.Def);

        Assert.Equal(new[] { 2, 9, 1, 5 }, sorted.Select(c => c.ID));
        // The source list keeps its order, so SortCardList returns a new list.
        Assert.Equal(new[] { 5, 2, 9, 1 }, cards.dataList.Select(c => c.ID));
        // Lv orders by ascending level (1, 10, 10, 20), with ties by ascending id.
        Assert.Equal(new[] { 2, 1, 5, 9 }, cards.SortCardList(CardSortType.Lv).Select(c => c.ID));
        Assert.Equal(new[] { 9, 5, 2, 1 }, cards.SortCardList(CardSortType.ReverseID).Select(c => c.ID));
    }

    [Fact]
    public void Team_slots_open_above_levels_26_and_33()
    {
        User user = new User();
        int[] levels = { 26, 27, 33, 34 };
        // Level 27 opens a fourth slot and level 34 a fifth; slot 2 is open at every level tested.
        int[] max = { 3, 4, 4, 5 };
        for (int i = 0; i < levels.Length; i++)
        {
            user.lv = levels[i];
            Assert.Equal(max[i], user.GetTeamMaxNum());
            Assert.True(user.GetTeamPosOpen(2));
            Assert.Equal(max[i] > 3, user.GetTeamPosOpen(3));
            Assert.Equal(max[i] > 4, user.GetTeamPosOpen(4));
        }
    }

    [Fact]
    public void Stamina_restores_one_point_per_period_and_keeps_the_remainder()
    {
        User user = new User();
        DateTime now = GameHeartMgr.GetInstance().ServerTime;
        user.sp = 10;
        // 14 minutes at 10 sp becomes 12 sp, and the timestamp moves to 2 minutes ago: two
        // 6-minute periods are used and the 2-minute remainder is kept.
        user.stamServerTime = now.AddMinutes(-14);

        Assert.Equal(12, user.sp);
        Assert.Equal(now.AddMinutes(-2), user.stamServerTime);
        // A second read still gives 12, so the periods already used are not counted again.
        Assert.Equal(12, user.sp);

        user.sp = 115;
        user.stamServerTime = now.AddMinutes(-60);
        // Ten periods in 60 minutes would make 125; sp is capped at 120.
        Assert.Equal(120, user.sp);

        user.sp = 120;
        user.stamServerTime = now.AddMinutes(-60);
        Assert.Equal(120, user.sp);
        Assert.True(user.IsMaxSp());
    }

    [Fact]
    public void Spending_checks_count_both_gold_kinds_and_exp_bar_is_capped()
    {
        // gold and vgold together give 30 to spend; exp 30 over nextexp 20 would be 1.5.
        User user = new User { gold = 10, vgold = 20, money = 500, exp = 30, nextexp = 20 };

        Assert.True(user.CanDecGold(30));
        Assert.False(user.CanDecGold(31));
        Assert.True(user.CanDecMoney(500));
        Assert.False(user.CanDecMoney(501));
        // The rate is capped at 1; then 5 over 20 gives 0.25.
        Assert.Equal(1f, user.GetExpRate());
        user.exp = 5;
        Assert.Equal(0.25f, user.GetExpRate());
    }
}
