/*
 * Plays through the room screen: labels and seats, the automatic start once all are ready, showing
 * threes, plays and hints in a gold room, round results, and the final totals of a score room.
 * Deal uses reflection to replace the server's private rng with a Random subclass whose Next
 * values steer the shuffle and the seat offset, so chosen cards land in chosen seats; Dispose puts
 * the saved generator back. Small helpers turn Game.Show text into card lists, line counts and
 * result rows, and Logged captures the console output of commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using GameNetwork;
using UnityEngine;
using Xunit;

public class RoomTests
{
    /// <summary>Rigs the server's deals of the whole deck: hands[k] go to the seat k places after mine.</summary>
    sealed class Deal : System.Random, IDisposable
    {
        /// <summary>
        /// Reflection handle on the server's private instance field rng. Deal swaps that field's
        /// value.
        /// </summary>
        static readonly FieldInfo Rng = typeof(GameServer.Server).GetField("rng", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// The server's generator at construction time, put back by Dispose.
        /// </summary>
        readonly object saved = Rng.GetValue(Game.Server);
        /// <summary>
        /// Sort key for each card index from 0 to 53, handed out by Next in call order. Keys start
        /// as the identity, so cards not named in any hand keep their relative order.
        /// </summary>
        readonly int[] keys = Enumerable.Range(0, 54).ToArray();
        /// <summary>
        /// Position in keys, reset by Next(int) before each shuffle.
        /// </summary>
        int calls;

        public Deal(params byte[][] hands)
        {
            // The server orders the deck by one Next() per card, then deals card i to seat (i + Next(5)) % 5.
            for (int k = 0; k < hands.Length; k++)
            {
                for (int j = 0; j < hands[k].Length; j++)
                {
                    // Card j of hand k must sort to position 5j + k. With offset = Next(5), that
                    // card lands at seat (5j + k + offset) % 5 = (k + offset) % 5, which is k
                    // seats after mine. 5j + k must stay below 54, so hand 4 holds at most 10
                    // cards and the other hands at most 11.
                    int card = hands[k][j], other = Array.IndexOf(keys, 5 * j + k);
                    // Swaps keys, so keys stays a permutation of 0 to 53. For example, the first
                    // card 16 of hand 0 wants key 0, which sits at index 0: keys[0] becomes 16 and
                    // keys[16] becomes 0. A card named twice is moved by its later swap.
                    keys[other] = keys[card];
                    keys[card] = 5 * j + k;
                }
            }
            Game.Server.HandSize = 0;
            // From here the server's rng calls reach this object until Dispose.
            Rng.SetValue(Game.Server, this);
        }

        public override int Next()
        {
            // One key per card in call order. The modulo wraps after 54 calls, so a later round
            // dealt by the same Deal sees the same order.
            return keys[calls++ % 54];
        }

        public override int Next(int maxValue)
        {
            calls = 0;
            // Used for the seat offset. Returning my position makes hand 0 mine, and resetting
            // calls makes the next shuffle start from the first key.
            return PlayerInfo.roomData.MyGamePosition;
        }

        public void Dispose()
        {
            Rng.SetValue(Game.Server, saved);
        }
    }

    static string Hand()
    {
        // Card numbers from the hand's sprite paths in display order, joined by spaces, for
        // example "8 9 10 50".
        return string.Join(" ", Regex.Matches(Game.Show("hand"), @"Card/(\d+)").Select(m => m.Groups[1].Value));
    }

    static string Popped()
    {
        // A selected card sits raised, so cards with a local y above 10 are reported. Each is
        // named by the last path segment of its sprite.
        return string.Join(" ", UnityEngine.StandIn.Engine.Hierarchy(true).Where(g => g.name == "cardImg" && g.transform.localPosition.y > 10)
            .Select(g => g.GetComponent<UnityEngine.UI.Image>().sprite.name.Split('/').Last()));
    }

    static void ClickCard(int card)
    {
        // The sprite must end in Card/<n> followed by a space or the end of the line, so card 2
        // does not match 20. The matching line's #id is then clicked.
        Match m = Regex.Match(Game.Show("hand"), @"#(\d+) +cardImg sprite=\S+/Card/" + card + "( |$)", RegexOptions.Multiline);
        Game.Do("click #" + m.Groups[1].Value);
    }

    static int Count(string target, string line)
    {
        // Counts lines under the target that start with "#id" followed by the given text and then
        // a space or the end of the line.
        return Regex.Matches(Game.Show(target), "^#\\d+ +" + line + "( |$)", RegexOptions.Multiline).Count;
    }

    static bool On(string button)
    {
        // A button counts as on unless its shown text contains button=off.
        return !Game.Show(button).Contains("button=off");
    }

    /// <summary>
    /// Runs the commands with the console redirected and returns what they printed. The writer is
    /// restored even if a command throws.
    /// </summary>
    static string Logged(params string[] commands)
    {
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(log);
        try
        {
            Game.Do(commands);
        }
        finally
        {
            Console.SetOut(console);
        }
        return log.ToString();
    }

    /// <summary>The result rows in seat order: each row's show.</summary>
    static string[] ResultRows()
    {
        // The text before the first row marker is not a row and is skipped.
        return Game.Show("results").Split("resultModel(Clone)").Skip(1).ToArray();
    }

    [Fact]
    public void TheRoomShowsItsCodeRoundBombsClockAndSeatsAsPlayersComeAndGo()
    {
        Game.Register("房主");
        Game.Do("click roomCreate", "toggle bombDouble on", "click create");
        Game.WaitFor(() => !string.IsNullOrEmpty(Game.Text("roomCode")), 20);
        // D6 pads to six digits, matching the label format.
        string code = PlayerInfo.roomData.RoomCode.ToString("D6");

        Assert.Equal("房号: " + code, Game.Text("roomCode"));
        Assert.Equal("局数: 1/4", Game.Text("round"));
        Assert.Equal("炸弹数: 0", Game.Text("bombNum"));
        Assert.Matches(@"^\d\d:\d\d$", Game.Text("nowTime"));
        Assert.Equal("<color=#ff8400>房主</color>", Game.Text("myInfo/playerInfoBG/nickName"));
        Assert.Equal("0", Game.Text("myInfo/playerInfoBG/score"));
        // The host shows only the owner mark: not ready and not offline.
        Assert.Equal(new[] { 1, 0, 0 }, new[] { Count("myInfo", "homeOwner"), Count("myInfo", "ready"), Count("myInfo", "offline") });

        Game.Do("click changeDeskskin");
        Assert.DoesNotContain("bg0", Game.Show("playBg"));
        Game.Do("click rightActionSwitch", "wait 0.5");
        // With the right bar switched, the two buttons slide to x -148 and -74. Switching back
        // returns changeDeskskin to 0. Each switch is followed by a 0.5-second wait.
        Assert.Equal(new[] { -148f, -74f }, new[] { GameObject.Find("changeDeskskin").transform.localPosition.x, GameObject.Find("dismissRoom").transform.localPosition.x });
        Game.Do("click setting");
        Game.WaitFor(() => Game.Text("playerName2") == "<color=#ff8400>房主</color>", 1);
        Game.Do("click panelClose", "click rightActionSwitch", "wait 0.5");
        Assert.Equal(0f, GameObject.Find("changeDeskskin").transform.localPosition.x);
        // The invite text, seen through the console, carries the room code and the 4-round
        // setting.
        Assert.Contains(" 房号【" + code + "】\n 4局/显示玩家剩余手牌", Logged("click inviteFriend"));

        Socket guest = DebugNetWork.Instance.NewSocket("127.0.0.1", 7233);
        Game.WaitFor(() => guest.Connected);
        // Gender 2 gives the guest the pink name colour checked below.
        DebugNetWork.Instance.SendMessage(new C2S_Request_Create_Account { NickName = "来客", Password = "secret1", Gender = 2, Site = "wechat", SiteChannelUuid = Guid.NewGuid().ToString("N") }, guest);
        DebugNetWork.Instance.SendMessage(new C2S_Request_Join_Room { RoomCode = PlayerInfo.roomData.RoomCode }, guest);
        Game.WaitFor(() => Game.Active("pos1/playerInfoBG"));
        Assert.Equal("<color=#ff00bb>来客</color>", Game.Text("pos1/playerInfoBG/nickName"));
        Assert.Equal(new[] { 0, 0, 0 }, new[] { Count("pos1", "homeOwner"), Count("pos1", "ready"), Count("pos1", "offline") });
        Game.Do("click pos1/playerInfoBG/headIcon");
        Game.WaitFor(() => Game.Text("playerInfoPanel(Clone)/panelBg/name") == "<color=#ff00bb>来客</color>", 1);
        Assert.Matches(@"^\d+$", Game.Text("playerInfoPanel(Clone)/panelBg/id"));
        Assert.Equal("127.0.0.1", Game.Text("playerInfoPanel(Clone)/panelBg/ip"));
        Game.Do("click panelClose");
        DebugNetWork.Instance.SendMessage(new C2S_Request_Leave_Room { RoomCode = PlayerInfo.roomData.RoomCode }, guest);
        Game.WaitFor(() => !Game.Active("pos1/playerInfoBG"));
        guest.Close();

        Game.FillWithRobots();
        // Each of the four robots shows as both offline and ready.
        Game.WaitFor(() => Count("seats", "offline") == 4 && Count("seats", "ready") == 4);
    }

    [Fact]
    public void WhenEveryoneIsReadyTheGameStartsByItself()
    {
        Game.Register();
        Game.CreateRoom();

        Game.Do("click prepareState");
        Game.WaitFor(() => Game.Active("alreadyPrepare") && Count("myInfo", "ready") == 1);
        Game.FillWithRobots();

        Game.WaitFor(() => Game.Active("hand/cardModel(Clone)"), 20);
        // Once the deal starts, all waiting buttons are hidden and no seat keeps a ready mark.
        Assert.False(Game.Active("prepareState") || Game.Active("alreadyPrepare") || Game.Active("inviteFriend"));
        Assert.Equal(0, Count("seats", "ready"));
    }

    [Fact]
    public void MyDealtHandIsSortedAndShowingThreesIsEnabledOnlyForALegalChoice()
    {
        Game.Register();
        Game.CreateRoom();
        // Hand 0 goes to my seat: eleven chosen cards.
        using (new Deal(new byte[] { 16, 20, 8, 45, 10, 30, 9, 50, 25, 40, 35 }))
        {
            Game.Do("click prepareState");
            Game.FillWithRobots();
            Game.WaitFor(() => Game.Active("notShowThree"), 20);

            // The expected display order puts 8, 9 and 10 first, then 50 down to 16.
            Assert.Equal("8 9 10 50 45 40 35 30 25 20 16", Hand());
            Assert.True(Game.Active("surrender"));
            Assert.Equal("15", Game.Text("myInfo/clock/timeDown"));
            Game.Do("wait 0.1");
            // Showing threes stays off with nothing selected or only card 10 selected, and turns
            // on once 8 is added.
            Assert.False(On("showThree"));
            ClickCard(10);
            Game.Do("wait 0.1");
            Assert.False(On("showThree"));
            ClickCard(8);
            Game.WaitFor(() => On("showThree"), 1);
            // The clock starts at 15 and is checked again after it counts down by one.
            Game.WaitFor(() => Game.Text("myInfo/clock/timeDown") == "14", 2);
            Game.Do("click showThree");

            Game.WaitFor(() => Count("myInfo/reraiseCards", "showCard\\(Clone\\)") == 4);
            Assert.False(Game.Active("showThree") || Game.Active("surrender"));
        }
    }

    [Fact]
    public void InAGoldRoomPlaysAreCheckedTipsCyclePassWorksAndAfterTheTimeLimitTheGamePlaysForMe()
    {
        Game.AtLogin();
        Game.WithStartGold(6000, () => Game.Register());
        Game.Do("click redThreeGoldRoom", "click select_rooms/level2");
        Game.WaitFor(() => Game.Text("roomCode") == "倍率: 50", 20);
        // Reads the server's private data field to reach the server's own copy of the timing.
        SerializingData serverData = (SerializingData)typeof(GameServer.Server).GetField("data", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Game.Server);
        // Play time is kept by both the client and the server. Both copies are zeroed later and
        // restored in finally.
        GeneralData[] timing = { RootData.GeneralDataDic[Game_Type.Game_Type_RedThree], serverData.GeneralDatas.Find(d => d.GameType == (byte)Game_Type.Game_Type_RedThree) };
        float playTime = timing[0].PlayTime;
        // My eleven cards, nothing placed for seats 1 to 3, and card 16 for the seat four after
        // mine, which is expected to lead with it.
        using (new Deal(new byte[] { 48, 49, 50, 51, 24, 25, 26, 20, 21, 22, 23 }, new byte[0], new byte[0], new byte[0], new byte[] { 16 }))
        {
            try
            {
                Game.Do("click prepareState");
                Game.FillWithRobots();
                Game.WaitFor(() => Game.Active("notShowThree"), 20);
                Assert.False(Game.Active("surrender"));
                Game.Do("click notShowThree");
                Game.WaitFor(() => Game.Active("outCardTips"), 20);

                Assert.Contains("Card/16", Game.Show("pos4/outCardHeap"));
                // The hints cycle through the sets that beat 16: 20-23, then 24-26, then 48-51,
                // then back to 20-23.
                Game.WaitFor(() => Popped() == "20 21 22 23" && On("outCard"), 1);
                Game.Do("click outCardTips");
                Game.WaitFor(() => Popped() == "24 25 26", 1);
                Game.Do("click outCardTips");
                Game.WaitFor(() => Popped() == "48 49 50 51", 1);
                Game.Do("click outCardTips");
                Game.WaitFor(() => Popped() == "20 21 22 23", 1);
                // Clicking 48 adds it to 20-23 and makes the play invalid. Clicking it again
                // removes it.
                ClickCard(48);
                Game.WaitFor(() => !On("outCard"), 1);
                ClickCard(48);
                Game.WaitFor(() => On("outCard"), 1);
                Game.Do("click pass");
                Game.WaitFor(() => Game.Active("myInfo/passAnim"));

                // Sends a play straight through QueryAssmbly after passing, with RedThreeRoom's
                // OutCardResponse bound by name as the handler. The error message carries the
                // numeric turn-error result.
                QueryAssmbly.C2S_Play_Card(PlayerInfo.roomData.RoomCode, PlayerInfo.RoleID, new List<byte> { 24, 25, 26 },
                    (ReceiveMessageHandler)Delegate.CreateDelegate(typeof(ReceiveMessageHandler), RedThreeRoom.Instance, "OutCardResponse"));
                Game.WaitForMessage("请求出错！" + (int)PlayCard_Result.PlayCard_Result_Fail_Turn_Error);
                // With play time zero on both sides, my next turn runs out and the game plays for
                // me.
                timing[0].PlayTime = timing[1].PlayTime = 0;

                Game.WaitFor(() => Game.Active("autoOutCard"), 20);
                Game.WaitFor(() => Game.Text("bombNum") == "炸弹数: 1", 20);
                // The automatic play uses 20-23, counted as a bomb, and leaves the other seven
                // cards.
                Assert.Equal("48 49 50 51 24 25 26", Hand());
            }
            finally
            {
                timing[0].PlayTime = timing[1].PlayTime = playTime;
            }
        }
    }

    [Fact]
    public void ARoundEndsWithEachPlayersChangeRankRedThreesAndCardsLeftThenTheNextRoundDeals()
    {
        Game.Register();
        Game.CreateRoom();
        Game.Do("click prepareState");
        Game.FillWithRobots();

        Game.PlayRound();

        Assert.Contains("局数 (1/4)", Game.Text("resultroundNum"));
        // Index i of ranks pairs with index i of changes: first place gets +4 and last place gets
        // -4.
        string[] ranks = { "大朝", "二朝", "三朝", "四朝", "五朝" }, changes = { "+4", "+2", "0", "-2", "-4" };
        string[] rows = ResultRows();
        // Turns each row's rank text into an index from 0 to 4. Sorted, the indexes must be 0 to
        // 4, one of each.
        int[] rowRanks = rows.Select(r => Array.IndexOf(ranks, Regex.Match(r, "resultRankNum text=\"(.*?)\"").Groups[1].Value)).ToArray();
        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, rowRanks.OrderBy(r => r));
        for (int i = 0; i < 5; i++)
        {
            Assert.Contains("resultChangeNum text=\"" + changes[rowRanks[i]] + "\"", rows[i]);
            // Only the row ranked last lists remaining cards.
            Assert.Equal(rowRanks[i] == 4 ? 1 : 0, Regex.Matches(rows[i], "remainHandCardModel\\(Clone\\)").Count);
        }
        // Each mark appears in exactly one row, and no row holds both red-three marks.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "redThree1", "redThree2", "myIdentify" }.Select(mark => rows.Count(r => r.Contains(" " + mark + "\n"))));
        Assert.DoesNotContain(rows, r => r.Contains(" redThree1\n") && r.Contains(" redThree2\n"));
        int myRank = rowRanks[Array.FindIndex(rows, r => r.Contains(" myIdentify\n"))];
        Assert.Equal(myRank == 4 ? null : ranks[myRank], Game.Text("myInfo/rank/runNum"));
        Assert.False(Game.Active("resultLeave"));
        Assert.Contains("Share picture", Logged("click resultShare", "wait 0.1"));

        Game.Do("click resultCoutinue");
        Game.WaitFor(() => !Game.Active("gameResult(Clone)") && Game.Active("hand/cardModel(Clone)"), 20);
        Assert.Contains("2/4", Game.Text("round"));
    }

    [Fact]
    public void SurrenderingEachRoundEndsTheLastRoundOfAScoreRoomWithTotalsAndBackToTheLobby()
    {
        Game.Register();
        Game.CreateRoom();
        // My hand of 8, 9 and 16 is dealt again each round by the same Deal.
        using (new Deal(new byte[] { 8, 9, 16 }))
        {
            Game.Do("click prepareState");
            Game.FillWithRobots();
            for (int round = 1; round <= 4; round++)
            {
                Game.WaitFor(() => Game.Active("surrender"), 20);
                Game.Do("click surrender");
                Game.WaitFor(() => (Game.Text("resultroundNum") ?? "").Contains("局数 (" + round + "/4)"));
                if (round < 4)
                {
                    Game.Do("click resultCoutinue");
                    Game.WaitFor(() => !Game.Active("surrender"));
                }
            }

            Assert.Equal("最终结算", Game.Text("resulTitle"));
            string[] rows = ResultRows();
            int me = PlayerInfo.roomData.MyGamePosition;
            // Totals by seat offset from me: four surrenders at -4 each give -16, and the totals
            // sum to 0.
            string[] totals = { "-16", "+16", "+8", "0", "-8" };
            for (int seat = 0; seat < 5; seat++)
            {
                // Rows are in seat order, so (me + seat) % 5 picks the seat at that offset. For
                // example, with me = 3 and seat = 2, row 0 is read.
                string row = rows[(me + seat) % 5];
                Assert.Contains("resultChangeNum text=\"" + totals[seat] + "\"", row);
                Assert.Contains("resultScoreText text=\"总\"", row);
                Assert.Equal(seat == 1, row.Contains(" winMax\n"));
            }
            Assert.Contains(" redThree1\n", rows[me]);
            Assert.Contains(" redThree2\n", rows[me]);
            // After the final results there is no continue button; leaving returns to the lobby.
            Assert.False(Game.Active("resultCoutinue"));
            Game.Do("click resultLeave");
            Game.WaitFor(() => Game.Active("roomCreate"), 10);
        }
    }
}
