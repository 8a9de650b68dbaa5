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
}
