using Xunit;

public class LoginTests
{
    [Fact]
    public void RegisteringCreatesTheAccountAndEntersTheLobby()
    {
        Game.Register("新玩家");

        Assert.Equal("<color=#ff8400>新玩家</color>", Game.Text("playerName"));
        Assert.Equal("3000", Game.Text("goldNum"));
    }
}
