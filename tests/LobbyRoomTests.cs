/*
 * Drives the lobby through scripted UI commands and checks room creation, joining by code, refused
 * joins, the my-rooms list, gifts, gold-level rooms and returning to a started room after logging
 * in again. Each test registers a player first. CreateRoomAndGetCode registers a host, creates a
 * room and reads the six-digit code from the room label, so that a second registered player can
 * type it on the keypad with PushKeys. Game.Server settings such as StartDiamonds and HandSize are
 * set before the registration or deal that reads them.
 */
using System.Text.RegularExpressions;
using Player;
using Xunit;

public class LobbyRoomTests
{
    /// <summary>
    /// Clicks one keypad button per character, so a code such as 042317 becomes six clicks, key0
    /// through key7. The tests expect the join to go out once the sixth digit is entered, with no
    /// separate confirm click.
    /// </summary>
    static void PushKeys(string digits)
    {
        foreach (char d in digits)
        {
            Game.Do("click key" + d);
        }
    }

    static string CreateRoomAndGetCode()
    {
        Game.Register("房主玩家");
        Game.CreateRoom();
        // The code reaches the label only after the server answers. Waiting for the prefix keeps
        // Substring from running on a label that is not filled in yet.
        Game.WaitFor(() => Game.Text("roomCode").StartsWith("房号: "));
        // Strips the prefix and returns only the digits, for example 042317 from a label that
        // reads the prefix followed by 042317.
        return Game.Text("roomCode").Substring("房号: ".Length);
    }

    [Fact]
    public void CreatingARoomTakesTheDiamondsShownForTheRoundsAndEntersIt()
    {
        Game.Register();
        Game.Do("click roomCreate");
        // Waits for the creation panel to show the 10 starting diamonds before the options are
        // changed.
        Game.WaitFor(() => Game.Text("myDiamond") == "我拥有的钻石数:  10");
        // Slider position 2 selects 16 rounds, and with bomb doubling on the panel shows a cost of
        // 4. After creation the balance is expected to fall from 10 to 6.
        Game.Do("slide roundSlider 2", "toggle bombDouble on");
        Assert.Equal("16", Game.Text("roundSliderValue"));
        Assert.Equal("(消耗钻石x4)", Game.Text("consumValue"));

        Game.Do("click create");

        Game.WaitFor(() => Game.Text("round") == "局数: 1/16", 20);
        Assert.Equal("炸弹数: 0", Game.Text("bombNum"));
        Assert.Matches("^房号: \\d{6}$", Game.Text("roomCode"));
        Assert.Equal(6u, PlayerInfo.Diamond);
    }

    [Fact]
    public void RoomForOthersStaysInTheLobbyWithAShareAndTooFewDiamondsOfferTheStore()
    {
        // Game.Server exists only once the login scene has started it. Calling AtLogin when it is
        // null keeps the StartDiamonds assignment from throwing.
        if (Game.Server == null)
        {
            Game.AtLogin();
        }
        // Only this registration should start with 3 diamonds. The finally block puts 10 back even
        // if Register throws.
        Game.Server.StartDiamonds = 3;
        try
        {
            Game.Register();
        }
        finally
        {
            Game.Server.StartDiamonds = 10;
        }
        Game.Do("click roomCreate", "click panelClose", "wait 0.5", "click roomCreate");
        Game.WaitFor(() => Game.Text("myDiamond") == "我拥有的钻石数:  3");
        // Slider position 1 with room-for-others on costs 2, so one creation leaves 3 - 2 = 1
        // diamond, too few for the second attempt below.
        Game.Do("slide roundSlider 1", "toggle replaceCreateRoom on");
        Assert.Equal("(消耗钻石x2)", Game.Text("consumValue"));

        Game.Do("click create");
        Game.WaitForMessage("代开成功!");
        Game.Do("click sure");
        Game.WaitForMessage("分享成功");
        // Gives the lobby time to refresh the diamond count after the share message.
        Runner.Wait(0.5f);
        Assert.Equal("1", Game.Text("diamondNum"));
        // The player is still in the lobby, because a room opened for others is not entered.
        Assert.True(Game.Active("mid"));

        Game.Do("click create");
        Game.WaitForMessage("钻石不足！是否去购买?");
        Game.Do("click sure");
        Assert.True(Game.Active("rechargeDiamondPanel(Clone)"));
    }

    [Fact]
    public void TheKeypadJoinsTheRoomOfTheSixDigitsTyped()
    {
        string code = CreateRoomAndGetCode();
        Game.Register("加入玩家");
        // key1, key2 and then backspace leave only the first digit slot filled. Reset then clears
        // that slot as well.
        Game.Do("click roomJoin", "click key1", "click key2", "click backspace");
        Assert.Equal("1", Game.Text("num1"));
        Assert.Equal("", Game.Text("num2"));
        Game.Do("click reset");
        Assert.Equal("", Game.Text("num1"));

        PushKeys(code);

        Game.WaitFor(() => Game.Text("roomCode") == "房号: " + code, 20);
        Assert.Contains("房主玩家", Game.Show("seats"));
        Assert.Contains("加入玩家", Game.Show("myInfo"));
    }

    [Fact]
    public void JoiningAnUnknownCodeOrAFullRoomIsRefused()
    {
        string code = CreateRoomAndGetCode();
        // Robots fill the host's room, so it is full before the joining player tries it.
        Game.FillWithRobots();
        Game.Register();
        Game.Do("click roomJoin");

        // No reset is clicked between the two codes, so the test relies on the keypad starting
        // over after a refused join.
        PushKeys("000001");
        Game.WaitForMessage("加入失败！房间号不存在");
        PushKeys(code);
        Game.WaitForMessage("加入失败！房间人数已满");

        Assert.True(Game.Active("mid"));
    }

    [Fact]
    public void MyRoomsShowsATipWhenEmptyThenTheRoomToShareAndDismissWithRefund()
    {
        Game.Register();
        Game.Do("click report");
        // With no rooms yet, my-rooms shows a tip, and clicking the tip opens room creation.
        Game.WaitFor(() => Game.Active("createRoomTip"));
        Game.Do("click createRoomTip");
        Game.WaitFor(() => Game.Text("myDiamond") == "我拥有的钻石数:  10" && !Game.Active("RoomInfoPanel(Clone)"));
        Game.Do("toggle replaceCreateRoom on", "click create");
        Game.WaitForMessage("代开成功!");
        Game.Do("click cancel", "click panelClose", "click report");

        Game.WaitFor(() => Game.Active("roomModel(Clone)"));
        // With the default options the room has 4 games and takes one diamond, leaving 9 of 10.
        // Dissolving it brings the count back to 10 and turns the dissolve button off.
        Assert.Equal("4", Game.Text("gameNum"));
        Assert.Equal("<color=green>等待</color>", Game.Text("gameState"));
        Assert.Equal("9", Game.Text("diamondNum"));
        Game.Do("click shareURL");
        Game.WaitForMessage("分享成功");
        Game.Do("click dissolveRoom");
        Game.WaitForMessage("您确定要解散房间吗?");
        Game.Do("click sure");
        Game.WaitForMessage("房间已解散完成");

        Assert.Equal("<color=grey>已关闭</color>", Game.Text("gameState"));
        // The refund can show up after the closed state, so this check waits instead of asserting
        // at once.
        Game.WaitFor(() => Game.Text("diamondNum") == "10");
        Assert.Contains("button=off", Game.Show("dissolveRoom"));
    }

    [Fact]
    public void SignInIsClaimedOnceAndEachShareClaimsItsGift()
    {
        Game.Register();
        Game.Do("click gifts");
        Game.WaitFor(() => Game.Text("signInText").Contains("500"));

        Game.Do("click signIn");
        Game.WaitForMessage("获得金币: 500");
        // A second sign-in on the same account is answered as already done and pays nothing.
        Game.Do("click signIn");
        Game.WaitForMessage("任务已完成！");
        Game.Do("click friendShare");
        Game.WaitForMessage("获得钻石: 1");
        Game.Do("click weixinShare");
        Game.WaitForMessage("获得钻石: 2");

        // Gold is the 3000 starting gold plus 500 from sign-in. Diamonds are 10 + 1 + 2 = 13.
        Assert.Equal("3500", Game.Text("goldNum"));
        Game.WaitFor(() => Game.Text("diamondNum") == "13");
    }

    [Fact]
    public void GoldLevelsShowOpenOnesOfferTheStoreBeyondMyGoldAndQuickStartEntersARoom()
    {
        Game.Register();
        Game.Do("click redThreeGoldRoom");
        Game.WaitFor(() => Game.Active("select_rooms"));
        Assert.Equal("捉红三", Game.Text("cardType"));
        Assert.Equal("倍率：10", Game.Text("select_rooms/level1/rate"));
        Assert.Equal("倍率：50", Game.Text("select_rooms/level2/rate"));
        Assert.Equal("初级场 入场需1000金币", Game.Text("select_rooms/level1/description"));
        // Only the first two levels are shown; level 3 stays hidden.
        Assert.False(Game.Active("select_rooms/level3"));

        // With the starting gold, level 2 is refused and the store is offered.
        Game.Do("click select_rooms/level2");
        Game.WaitForMessage("金币不足，是否需要购买金币?");
        Game.Do("click sure");
        Assert.True(Game.Active("rechargeDiamondPanel(Clone)"));
        Game.Do("click panelClose", "click back");
        Game.WaitFor(() => Game.Active("mid") && !Game.Active("select_rooms"));

        Game.Do("click redThreeGoldRoom", "click quickStart");
        // In a gold room the label shows the level's rate in place of a room code.
        Game.WaitFor(() => Game.Text("roomCode") == "倍率: 10", 20);

        // The robots start with 0 gold for this round. The last check expects that no seat shows a
        // ten-digit score afterwards.
        Game.WithStartGold(0, Game.FillWithRobots);
        Game.Do("click prepareState");
        Game.PlayRound();
        Game.Do("click resultCoutinue");
        Game.WaitFor(() => !Game.Active("gameResult(Clone)"));
        Assert.DoesNotMatch("score text=\"\\d{10}\"", Game.Show("seats"));
    }

    [Fact]
    public void LoggingInWhileSeatedInAStartedRoomReturnsToItWithTheHand()
    {
        string code = CreateRoomAndGetCode();
        // Set before the deal, so the hand holds five cards; the count is checked again after the
        // new login.
        Game.Server.HandSize = 5;
        Game.Do("click prepareState");
        Game.FillWithRobots();
        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)"), 30);

        Game.Do("click setting", "click logout", "click sure");
        Runner.Wait(0.5f);
        Game.WaitFor(() => !Game.Active("waiMsgBg"));
        // Logs back in with the account's password. The client is expected to go straight back
        // into the started room and show the same five cards.
        Game.Do("click normalLoginbtn", "type password secret1", "click enterGame");

        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)"), 30);
        Assert.Equal("房号: " + code, Game.Text("roomCode"));
        Assert.Equal(5, Regex.Matches(Game.Show("hand"), "cardImg").Count);
    }
}
