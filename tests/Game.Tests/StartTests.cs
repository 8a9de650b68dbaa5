/*
 * Tests the start-up path through an InGame session: the player ends up with the name the server
 * sends, a deleted first-info answer file makes LoadNetData report false, and a server version
 * with a higher major sets the update flag.
 */
using System.IO;
using Xunit;

/// <summary>The start as a player sees it: LoadMain, the version check, LoginMain, the login, GameMain.</summary>
public class StartTests
{
    [Fact]
    public void The_player_reaches_GameMain_with_the_name_the_server_sends()
    {
        using (InGame game = new InGame())
        {
            Assert.Equal("Tester", Global.GetInstance().user.name);
        }
    }

    [Fact]
    public void A_refused_first_info_ends_the_players_data_load_as_failed()
    {
        using (InGame game = new InGame())
        {
            // Answer files are named by action with '!' turned into '.', so deleting this file
            // takes away the stored answer for player!firstGetInfo.
            File.Delete(Path.Combine(game.data, "player.firstGetInfo.json"));
            bool? loaded = null;

            InitHelper.LoadNetData(ok => loaded = ok);

            // The callback is what sets loaded, so the test waits for it to be called with false.
            InGame.Until(() => loaded == false, "the load never reports");
        }
    }

    [Fact]
    public void A_server_program_version_with_a_higher_major_asks_for_the_update()
    {
        VersionUrl version = new VersionUrl { Version = "2.0", AssetVersion = "1.0" };

        version.DeterVersion();

        Assert.True(version.IsUpInstall);
        Assert.False(version.IsNew);
    }
}
