/*
 * Loads the shipped game tables through InitHelper.LoadGameData and checks rows and rules read
 * from them. It also reads a server JSON list into data classes with JsonListBase and round-trips
 * text through DeflateHelper. Each test gets a temporary persistent-data path and a bare Loading
 * scene with a MonoMainScene, and the engine is reset afterwards. LoadTables runs engine frames
 * until the loader's callback reports or 300 frames pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MiniJSONYT;
using UnityEngine;
using Xunit;

/// <summary>The game tables from the shipped data file, server JSON read into data classes, and the zlib helper.</summary>
public class DataTests : IDisposable
{
    public DataTests()
    {
        // Player files go to a temporary folder for the tests.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests-player"));
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Loading;
        new GameObject("Loading").AddComponent<MonoMainScene>();
    }

    public void Dispose()
    {
        Engine.Reset();
        MonoMainScene.NowScene = ScenesID.Count;
    }

    static Global LoadTables()
    {
        // loaded stays null until the callback runs, and Assert.True fails on a null bool? too, so
        // a loader that never answers within 300 frames fails the test as well.
        bool? loaded = null;
        InitHelper.LoadGameData(ok => loaded = ok);
        Engine.RunUntil(() => loaded != null, 300);
        Assert.True(loaded, "LoadGameData reported failure");
        return Global.GetInstance();
    }

    [Fact]
    public void LoadGameData_fills_the_tables_from_the_shipped_file()
    {
        Global global = LoadTables();

        RoleCardItem row = global.roleCardData.GetRoleCard(1001);
        Assert.Equal("剑客", row.Name);
        Assert.Equal(80, row.MaxLevel);
        // -1 is no card ID, so the lookup gives null.
        Assert.Null(global.roleCardData.GetRoleCard(-1));
        Assert.NotNull(global.gameConfigData);
        // Eleven VIP rows: levels 0 to 10, as the indexers below use them.
        Assert.Equal(11, global.vipData.Length);
    }

    [Fact]
    public void Vip_table_rules_top_level_and_gem_rate()
    {
        VipData vip = LoadTables().vipData;

        Assert.False(vip.IsMax(9));
        Assert.True(vip.IsMax(10));
        // IsMax holds from level 10 up, including levels past the table.
        Assert.True(vip.IsMax(12));
        Assert.Equal(5, vip[1].GetGemRate);
        Assert.Equal(50, vip[10].GetGemRate);
        Assert.Equal(0, vip[0].GetGemRate);
    }

    [Fact]
    public void Fed_exp_levels_a_card_by_the_table_and_stops_at_the_players_level()
    {
        Global global = LoadTables();
        int playerLevel = global.user.lv;
        // The player's level caps card levels, so it is set to 5 here and put back in finally, as
        // Global is shared with the other tests.
        global.user.lv = 5;
        try
        {
            RoleCard card = new RoleCard(2001);

            // 150 exp takes the card to level 3 with none left, and 149 stops at level 2 with 119,
            // so from level 1 the cost is 30 to reach level 2 and 120 more to reach level 3.
            RoleCard exact = RoleCardHelper.GetNewLevelCard(card, 30 + 120);
            RoleCard short1 = RoleCardHelper.GetNewLevelCard(card, 30 + 120 - 1);
            RoleCard capped = RoleCardHelper.GetNewLevelCard(card, 100000);

            Assert.Equal(3, exact.Level);
            Assert.Equal(0, exact.Exp);
            Assert.Equal(2, short1.Level);
            Assert.Equal(119, short1.Exp);
            Assert.Equal(5, capped.Level);
            // At the player's level 5 the exp stops one short of the 750 the next level would
            // need.
            Assert.Equal(750 - 1, capped.Exp);
            Assert.Equal(5, global.roleCardData.GetRoleCard(2001).BreakUpCount);
        }
        finally
        {
            global.user.lv = playerLevel;
        }
    }

    [Fact]
    public void JsonListBase_reads_a_server_list_into_data_classes()
    {
        string answer = "[{\"id\":3,\"money\":6,\"gold\":60,\"addGold\":6,\"payFirst\":1},"
                      + "{\"id\":4,\"money\":30,\"gold\":300,\"addGold\":30,\"payFirst\":0}]";

        var list = JsonListBase<Recharge>.Deserializes(Json.Deserialize(answer) as List<object>);

        Assert.Equal(2, list.Count);
        Assert.Equal(3, list[0].ID);
        Assert.Equal(60, list[0].Gold);
        Assert.True(list[0].firstAdd);
        Assert.False(list[1].firstAdd);
        // An object, not an array, gives null as List<object>, and Deserializes returns an empty
        // list for it.
        Assert.Empty(JsonListBase<Recharge>.Deserializes(Json.Deserialize("{\"id\":3}") as List<object>));
    }

    [Fact]
    public void DeflateHelper_round_trip_and_limits()
    {
        string json = "{\"name\":\"剑客\",\"ids\":[1,2,3]}";

        byte[] packed = DeflateHelper.DeflateCompress(json);

        // 0x78 is the usual first byte of a zlib header.
        Assert.Equal(0x78, packed[0]);
        Assert.Equal(json, DeflateHelper.DeflateDecompress(packed));
        Assert.Equal(json, DeflateHelper.DeflateDecompress(new MemoryStream(packed)));
        // Bytes that are not compressed give an empty string, not an exception.
        Assert.Equal(string.Empty, DeflateHelper.DeflateDecompress(Encoding.UTF8.GetBytes(json)));
        // 8193 characters is over the accepted input length, and null is rejected with the same
        // exception.
        Assert.Throws<ArgumentException>(() => DeflateHelper.DeflateCompress(new string('a', 8193)));
        Assert.Throws<ArgumentException>(() => DeflateHelper.DeflateCompress(null));
    }
}
