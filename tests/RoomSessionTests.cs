/*
 * Exercises a room session: chat text, phrases, faces and voice, dismissing before and during a
 * game, leaving a gold room, dropped and closed connections, and the debug robots. OnlinePlayer
 * opens extra sockets through DebugNetWork, creates a new WeChat-style account on each and sends
 * the given requests, so that other seats can join, chat, vote and leave next to the UI player.
 * Game.Server.Drop and Kick cut a player's link from the server side. The tests then wait for the
 * client to report a reconnect or to return to the login scene.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using GameNetwork;
using Xunit;

public class RoomSessionTests
{
    [Fact]
    public void ChatSendsPhrasesFacesAndTypedTextShownAtTheSendersSeat()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("click chat");
        // The phrase list fills after the panel opens, so the test waits for all five entries.
        Game.WaitFor(() => Regex.Matches(Game.Show("phrases"), "phrase text=").Count == 5);
        Assert.Contains("phrase text=\"你的牌打得也太好了\"", Game.Show("phrases"));
        Assert.Equal(4, Regex.Matches(Game.Show("faces"), "sprite=Image/Common/Chat/face_").Count);

        // Sending with an empty input is refused with a message.
        Game.Do("click sendText");
        Game.WaitForMessage("聊天内容不能为空！");
        Game.Do("type inputText 大家好", "click sendText");
        Game.WaitFor(() => Game.Text("myInfo/chatBubble/chatText") == "大家好");
        Game.WaitFor(() => !Game.Active("chatPanel(Clone)"));
        // Clicking the first phrase sends it, and it shows in my own chat bubble. The panel closes
        // after each send, so it is reopened every time.
        Game.Do("click chat", "click phrases/chatTextModel(Clone)");
        Game.WaitFor(() => Game.Text("myInfo/chatBubble/chatText") == "快点吧，我等得花儿都谢了");
        Game.WaitFor(() => !Game.Active("chatPanel(Clone)"));
        Game.Do("click chat", "click faces/chatImageModel(Clone)");
        Game.WaitFor(() => Game.Active("myInfo/chatImg"));

        uint code = PlayerInfo.roomData.RoomCode;
        // The two extra players take seats 1 and 2. The first then leaves, and the second must
        // still be found at seat 2 under its nickname.
        Socket first = OnlinePlayer(new C2S_Request_Join_Room { RoomCode = code });
        Socket second = OnlinePlayer(new C2S_Request_Join_Room { RoomCode = code });
        Game.WaitFor(() => Game.Active("pos2/playerInfoBG"));
        DebugNetWork.Instance.SendMessage(new C2S_Request_Leave_Room { RoomCode = code }, first);
        Game.WaitFor(() => !Game.Active("pos1/playerInfoBG"));
        uint secondID = PlayerInfo.roomData.GetPlayerInfoByPos(2).RoleID;
        Assert.Equal("对手", PlayerInfo.roomData.GetPlayerInfoByRoleID(secondID).NickName);
        C2S_Request_Chat hello = new C2S_Request_Chat { RoomCode = code, ChatType = (byte)ChatType.Chat_Edit_Text, TextContent = "你好" };
        DebugNetWork.Instance.SendMessage(hello, second);
        Game.WaitFor(() => Game.Text("pos2/chatBubble/chatText") == "你好");

        // Sends on a socket the server has closed fail without bringing the game down.
        Assert.True(Game.Server.Drop(secondID));
        // Three sends after the server drop, 0.2 seconds apart. The test passes as long as none of
        // them throws.
        for (int i = 0; i < 3; i++)
        {
            Player.Runner.Wait(0.2f);
            DebugNetWork.Instance.SendMessage(hello, second);
        }
        // Only the first socket is closed here; the server already dropped the second one.
        first.Close();
    }

    [Fact]
    public void HoldingChatYYSendsTheVoiceShownWithItsLengthAndAShortTakeIsDropped()
    {
        Game.Register();
        Game.CreateRoom();
        // A 0.2-second hold is too short, and over 50 ticks no voice bubble may appear.
        Game.Do("down chatYY");
        Player.Runner.Wait(0.2f);
        Game.Do("up chatYY");
        for (int i = 0; i < 50; i++)
        {
            Player.Runner.Tick();
            Assert.False(Game.Active("myInfo/chatyy"));
        }

        // A 1.2-second hold sends the voice, shown with a length of 1 second.
        Game.Do("down chatYY");
        Player.Runner.Wait(1.2f);
        Game.Do("up chatYY");
        Game.WaitFor(() => Game.Text("myInfo/chatyy/yytime") == "1''");
    }

    [Fact]
    public void BeforeTheGameTheCreatorDismissesWithARefundAndAnotherPlayerLeaves()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("click dismissRoom");
        Game.WaitForMessage("您确定要解散房间吗?");
        Game.Do("click sure");
        Game.WaitForMessage("房间已解散，马上退出房间！");
        Game.Do("click sure");
        // When the creator dismisses before play, the diamond comes back and the count returns to
        // 10.
        Game.WaitFor(() => Game.Text("diamondNum") == "10");

        Game.CreateRoom();
        // D6 pads the code to six digits, so 42317 becomes 042317, because the keypad needs all
        // six keys.
        string code = PlayerInfo.roomData.RoomCode.ToString("D6");
        Game.Register("第二位");
        Game.Do("click roomJoin");
        foreach (char c in code)
        {
            Game.Do("click key" + c);
        }
        Game.WaitFor(() => Game.Show("seats").Contains("测试玩家"), 20);
        Game.Do("click back");
        Game.WaitForMessage("您确定要退出房间吗?");
        Game.Do("click sure");
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"));
    }

    [Fact]
    public void DuringTheGameADismissVotePassesWithTheOfflineRobotsAgreeing()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("click prepareState");
        Game.FillWithRobots();
        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)"), 20);
        Game.Do("click dismissRoom");
        Game.WaitForMessage("游戏已经开始！是否需要发起投票解散该房间?");
        Game.Do("click sure");
        // The vote panel lists five agree marks: the initiator and the four offline robots
        // agreeing.
        Game.WaitFor(() => Regex.Matches(Game.Show("votePanel(Clone)"), "同意").Count == 5);
        Assert.Contains("测试玩家</color> 发起了解散房间的投票", Game.Show("initiator"));
        Game.WaitForMessage("<color=green>5</color>/<color=red>0</color>  玩家同意解散房间!");
        Game.WaitForMessage("房间已解散，马上退出房间！");
        Game.Do("click sure");
        // A room dismissed by vote after the game started keeps its cost: 10 - 1 = 9 diamonds.
        Game.WaitFor(() => Game.Text("diamondNum") == "9");
    }

    [Fact]
    public void AnotherPlayersDismissVoteIsDeniedThenAgreedWithTheVoteButtons()
    {
        Game.Register();
        Game.CreateRoom();
        uint code = PlayerInfo.roomData.RoomCode;
        Game.Do("click prepareState");
        // The other player joins and readies. StartSocket then seats robots, and the test waits
        // for the deal and three offline seats.
        Socket other = OnlinePlayer(new C2S_Request_Join_Room { RoomCode = code }, new C2S_Request_Game_Ready { RoomCode = code });
        Game.Do("call debugRobot StartSocket");
        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)") && Regex.Matches(Game.Show("seats"), "offline\n").Count == 3, 30);

        DebugNetWork.Instance.SendMessage(new C2S_Request_Dismiss_Room { RoomCode = code }, other);
        Game.WaitFor(() => Game.Show("votePanel(Clone)").Contains("对手</color> 发起了解散房间的投票"));
        // Denying gives 4 agree and 1 deny, so the vote fails and the hand stays on the table.
        Game.Do("click deny");
        Game.WaitForMessage("<color=green>4</color>/<color=red>1</color>  玩家拒绝解散!");
        Game.WaitFor(() => !Game.Active("votePanel(Clone)"));
        Assert.True(Game.Active("hand/cardModel(Clone)"));

        // The same player starts a second vote, and this time the UI player agrees, giving 5 to 0.
        DebugNetWork.Instance.SendMessage(new C2S_Request_Dismiss_Room { RoomCode = code }, other);
        Game.Do("click agree");
        Game.WaitForMessage("<color=green>5</color>/<color=red>0</color>  玩家同意解散房间!");
        Game.WaitForMessage("房间已解散，马上退出房间！");
        DebugNetWork.Instance.Close(other);
    }

    [Fact]
    public void LeavingAGoldRoomDuringTheGameIsRefused()
    {
        // 6000 starting gold allows entry to level 2, whose rate of 50 is checked below.
        Game.WithStartGold(6000, () => Game.Register());
        Game.Do("click redThreeGoldRoom", "click select_rooms/level2", "click prepareState", "call debugRobot StartSocket");
        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)"), 30);
        Assert.Equal("倍率: 50", Game.Text("roomCode"));
        Game.Do("click dismissRoom");
        Game.WaitForMessage("您确定要退出房间吗?");
        Game.Do("click sure");
        // In a gold room the dismiss button asks to leave, and the server refuses while a game is
        // running.
        Game.WaitForMessage("游戏途中不能离开房间");
        Assert.True(Game.Active("redThreeRoom(Clone)"));
    }

    [Fact]
    public void ADroppedConnectionAfterALogoutIsNoticedAndRestoresTheLobbyThenTheRoom()
    {
        Game.AtLogin();
        Game.Register();
        // A drop right after entering the lobby is followed by an automatic reconnect and its
        // success message.
        Assert.True(Game.Server.Drop(PlayerInfo.RoleID));
        Game.WaitForMessage("网络连接成功!", 30);
        Game.CreateRoom();

        // A second drop happens inside the room. After reconnecting, the room shows the four
        // robots added meanwhile.
        Assert.True(Game.Server.Drop(PlayerInfo.RoleID));
        Game.Do("call debugRobot StartSocket");
        Game.WaitFor(() => Regex.Matches(Game.Show("seats"), "测试机器人").Count == 4, 30);
        Game.WaitForMessage("网络连接成功!");
    }

    [Fact]
    public void AServerCloseLinkGoesBackToTheLoginSceneWhereThePlayerLogsInAgain()
    {
        string account = Game.Register();
        Assert.True(Game.Server.Kick(PlayerInfo.RoleID));
        // After a kick, the test waits for the login scene, a finished connection and no waiting
        // dialog before using the form.
        Game.WaitFor(() => Game.Active("login") && GameNetwork.Network.Instance.IsConnectDone && !Game.Active("waiMsgBg"), 20);
        Game.Do("click normalLoginbtn", "type account " + account, "type password secret1", "click enterGame");
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"), 20);
    }

    [Fact]
    public void DebugRobotSeatsReadyOfflineRobotsInTheOtherSeats()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("call debugRobot StartSocket");
        // Each robot seat shows both a ready line and an offline line, so four robots give 4 × 2 =
        // 8 matching lines.
        Game.WaitFor(() => Regex.Matches(Game.Show("fivePlayerPos(Clone)"), "^#\\d+ +(ready|offline)$", RegexOptions.Multiline).Count == 8, 30);
        Assert.Equal(4, Regex.Matches(Game.Show("fivePlayerPos(Clone)"), "测试机器人").Count);
        // My own prepare button is still shown, since only the robots are ready.
        Assert.True(Game.Active("prepareState"));

        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            DebugNetWork.Instance.NewSocket("127.0.0.2", 7233);
            Game.WaitFor(() => log.ToString().Contains("debug socket connect error"), 5);
        }
        finally
        {
            Console.SetOut(console);
        }
    }

    /// <summary>
    /// Opens a socket to the local server, waits until it connects and creates an account with a
    /// fresh UUID, so every call is a new player. Each request is then sent after a 0.2-second
    /// pause. Callers close or drop the returned socket themselves.
    /// </summary>
    static Socket OnlinePlayer(params Message[] requests)
    {
        Socket s = DebugNetWork.Instance.NewSocket("127.0.0.1", 7233);
        Game.WaitFor(() => s.Connected);
        DebugNetWork.Instance.SendMessage(new C2S_Request_Create_Account { NickName = "对手", Site = "wechat", SiteChannelUuid = Guid.NewGuid().ToString("N") }, s);
        foreach (Message m in requests)
        {
            Player.Runner.Wait(0.2f);
            DebugNetWork.Instance.SendMessage(m, s);
        }
        return s;
    }
}
