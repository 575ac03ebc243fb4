using System;
using System.IO;
using System.Text.RegularExpressions;
using Player;
using UnityEngine.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives the game in-process as a player does: one server stand-in and one game per test run,
/// frames run by the start's own loop with a fixed step, typed commands through Runner.Execute.
/// </summary>
static class Game
{
    public static GameServer.Server Server;
    static int accounts;

    /// <summary>Boots the server and the game once; later calls go back to the login scene the way the game does.</summary>
    public static void AtLogin()
    {
        if (Server == null)
        {
            Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "cardgame-tests-" + Guid.NewGuid().ToString("N"));
            Engine.WebRedirect = "https://api.weixin.qq.com=http://127.0.0.1:7234;http://203.0.113.10=http://127.0.0.1:7234";
            GameServer.Server server = new GameServer.Server();
            server.Start();
            Server = server;
            Runner.FixedStep = 0.02f;
            Runner.Boot("Login");
        }
        else if (FirstNetWorkConnect.Instance)
        {
            UGUIUtils.LoadScene(Scene.SCENE_LOGIN);
        }
        Server.HandSize = 1;
        // The login buttons answer once connected and the server state has come (about a second later).
        Runner.Wait(0.5f);
        WaitFor(() => GameNetwork.Network.Instance.IsConnectDone && !Active("reConnectBg") && !Active("waiMsgBg"), 20);
        Runner.Wait(2f);
    }

    /// <summary>Registers a fresh account through the register panel and waits for the lobby; returns the account.</summary>
    public static string Register(string nick = "测试玩家")
    {
        AtLogin();
        string account = "acct" + DateTime.Now.Ticks % 1000000 + accounts++;
        Do("click normalLoginbtn", "click registerAccount", "type createAccount " + account, "type createNickName " + nick, "type createPassword secret1", "click createAccountBtn");
        WaitFor(() => (Text("playerID") ?? "").StartsWith("游戏ID"), 20);
        return account;
    }

    /// <summary>Runs the steps with new roles starting with this much gold, then puts the server's start gold back.</summary>
    public static void WithStartGold(uint gold, Action steps)
    {
        uint saved = Server.StartGold;
        Server.StartGold = gold;
        try
        {
            steps();
        }
        finally
        {
            Server.StartGold = saved;
        }
    }

    /// <summary>Creates a score room from the lobby (first round count) and waits for the room screen.</summary>
    public static void CreateRoom()
    {
        Do("click roomCreate", "click create");
        WaitFor(() => Active("prepareState"), 20);
    }

    /// <summary>Fills the room with DebugRobot's accounts and waits until every seat is taken.</summary>
    public static void FillWithRobots()
    {
        Do("call debugRobot StartSocket");
        WaitFor(() => Regex.Matches(Show("seats"), "测试机器人").Count == 4, 30);
    }

    /// <summary>Plays my turns until the round result shows: no threes shown, the tip or my lowest card, else pass.</summary>
    public static void PlayRound()
    {
        WaitFor(() =>
        {
            if ((Text("resultroundNum") ?? "").Contains("局数"))
            {
                return true;
            }
            if (Active("notShowThree"))
            {
                Do("click notShowThree");
            }
            else if (Active("outCard") && Show("outCard").Contains("button=off") && Active("pass"))
            {
                Do("click pass");
            }
            else if (Active("outCard"))
            {
                if (Show("outCard").Contains("button=off"))
                {
                    Do("click hand/cardModel(Clone)/cardImg");
                }
                Do("click outCard");
            }
            return false;
        }, 90);
    }

    public static string Do(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            // Like a player, waits (up to 5 s) for the target to show and answer before acting.
            string o = Runner.Execute(line);
            for (float t = 0; o.StartsWith("no ") && t < 5; t += Runner.FixedStep)
            {
                Runner.Tick();
                o = Runner.Execute(line);
            }
            Assert.False(o.StartsWith("no ") || o.Contains("Exception"), line + ": " + o);
            output += o;
            Runner.Tick();
        }
        return output;
    }

    public static string Show(string target = null)
    {
        return Runner.Execute(target == null ? "show" : "show " + target);
    }

    public static bool Active(string target)
    {
        return !Show(target).StartsWith("no active object");
    }

    /// <summary>The text= or input= value of the target's own line in show.</summary>
    public static string Text(string target)
    {
        Match m = Regex.Match(Show(target), "^#\\d+ \\S+ (?:text|input)=\"(.*?)\"", RegexOptions.Multiline);
        return m.Success ? m.Groups[1].Value : null;
    }

    /// <summary>Runs frames until the condition holds, or fails with the screen after the given game seconds.</summary>
    public static void WaitFor(Func<bool> condition, float seconds = 10)
    {
        for (float t = 0; t < seconds; t += Runner.FixedStep)
        {
            if (condition())
            {
                return;
            }
            Runner.Tick();
        }
        Assert.Fail("timed out; the screen:\n" + Show());
    }

    /// <summary>Waits until a message box or text shows the given text.</summary>
    public static void WaitForMessage(string text, float seconds = 10)
    {
        WaitFor(() => Show("messageBox(Clone)").Contains(text), seconds);
    }
}
