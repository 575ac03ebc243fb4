using Xunit;

public class RoomTests
{
    [Fact]
    public void RobotsFillTheRoomAndARoundIsPlayedToItsResult()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("click prepareState");
        Game.FillWithRobots();

        Game.PlayRound();

        Assert.Contains("局数 (1/4)", Game.Show("gameResult(Clone)"));
    }
}
