/*
 * Checks the login scene: the start-up wait for server data, the user agreement panel,
 * registration and its refusals, remember-password, login errors, and WeChat login that reuses its
 * saved token. EnterLobby clicks one button and waits up to 20 for the lobby's ID label, which is
 * how each test here recognises a successful login.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoginTests
{
    static void EnterLobby(string click)
    {
        Game.Do(click);
        // Text can be null while the scene changes, hence the empty-string fallback.
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"), 20);
    }

    [Fact]
    public void StartUpConnectsWaitsForTheServerStateThenShowsTheLoginButtons()
    {
        Game.AtLogin();
        // Reloads the login scene so the start-up sequence is observed from its beginning.
        UGUIUtils.LoadScene(Scene.SCENE_LOGIN);

        // While the wait tip is shown, the network connection is expected to be done already.
        Game.WaitFor(() => Game.Text("waiTips") == "正在获取服务器数据，请稍等...");
        Assert.True(GameNetwork.Network.Instance.IsConnectDone);
        Game.WaitFor(() => !Game.Active("waiMsgBg"));
        Game.Do("click normalLoginbtn");
        Game.WaitFor(() => Game.Active("backToSelect"));
        // The account form is shown only after the waiting dialog is gone and the normal login
        // button has been clicked.
        Assert.True(Game.Active("account") && Game.Active("enterGame"));
    }

    [Fact]
    public void UserAgreementPanelOpensAndCloses()
    {
        Game.AtLogin();

        Game.Do("click userTCP");
        Assert.True(Game.Active("tcpPanel"));
        Game.Do("click closeTCPPanel");
        Assert.False(Game.Active("tcpPanel"));
    }

    [Fact]
    public void RegisteringCreatesTheAccountAndEntersTheLobby()
    {
        Game.Register("新玩家");

        Assert.Equal("<color=#ff8400>新玩家</color>", Game.Text("playerName"));
        Assert.Equal("3000", Game.Text("goldNum"));
    }

    [Fact]
    public void RegisterRefusesUntickedAgreementEmptyOrBadLengthFieldsAndAnExistingAccount()
    {
        // The account is kept so the already-exists refusal can be triggered at the end.
        string taken = Game.Register();
        Game.AtLogin();

        // A valid form with the agreement unticked is refused for the agreement first.
        Game.Do("click normalLoginbtn", "click registerAccount", "type createAccount newacct1", "type createNickName 新人", "type createPassword secret1", "toggle tcpAgree off", "click createAccountBtn");
        Game.WaitForMessage("请同意用户协议，否则将无法进行游戏!");
        // A "type" command with no text empties the field.
        Game.Do("toggle tcpAgree on", "type createAccount", "click createAccountBtn");
        Game.WaitForMessage("账号不能为空");
        // A four-character account is refused for its length, and so is the six-character nickname
        // that follows.
        Game.Do("type createAccount abcd", "click createAccountBtn");
        Game.WaitForMessage("账号长度不对！请重新输入");
        Game.Do("type createAccount newacct1", "type createNickName 六个汉字昵称", "click createAccountBtn");
        Game.WaitForMessage("昵称长度不对！请重新输入");
        Game.Do("type createNickName 新人", "type createAccount " + taken, "click createAccountBtn");
        Game.WaitForMessage("账号已存在!");
        // After the server refuses, the waiting dialog closes and the form stays open for another
        // try.
        Game.WaitFor(() => !Game.Active("waiMsgBg"));
        Assert.True(Game.Active("createAccountBtn"));
    }

    [Fact]
    public void LoggingInWithRememberPasswordKeepsAccountAndPasswordForTheNextLogin()
    {
        string account = Game.Register();
        Game.AtLogin();
        Game.Do("click normalLoginbtn");
        // The last registered account is filled in even without remember-password.
        Assert.Equal(account, Game.Text("account"));

        // With remember-password on, the next login shows both the account and the password.
        // Turning it off leaves the password empty next time.
        Game.Do("type password secret1", "toggle remeberPassword on");
        EnterLobby("click enterGame");
        Game.AtLogin();
        Game.Do("click normalLoginbtn");
        Assert.Equal(account, Game.Text("account"));
        Assert.Equal("secret1", Game.Text("password"));

        Game.Do("toggle remeberPassword off");
        EnterLobby("click enterGame");
        Game.AtLogin();
        Game.Do("click normalLoginbtn");
        Assert.Equal("", Game.Text("password"));
    }

    [Fact]
    public void EmptyFieldsWrongPasswordAndUnknownAccountAreAnsweredAsTheClientExpects()
    {
        string account = Game.Register();
        Game.AtLogin();

        // Each refusal keeps the form open, so fields are retyped in place. The "nosuch" prefix
        // gives an account name the server does not have.
        Game.Do("click normalLoginbtn", "type account", "type password secret1", "click enterGame");
        Game.WaitForMessage("账号不能为空");
        Game.Do("type account " + account, "type password", "click enterGame");
        Game.WaitForMessage("密码不能为空");
        Game.Do("type password wrong99", "click enterGame");
        Game.WaitForMessage("密码不对，请重新输入!");
        Game.Do("type account nosuch" + account, "type password secret1", "click enterGame");
        Game.WaitForMessage("账号不存在，请重新输入!");
        Game.WaitFor(() => !Game.Active("waiMsgBg"));
        Assert.True(Game.Active("enterGame"));
    }

    [Fact]
    public void WeChatLoginCreatesTheAccountFromTheProfileThenReusesTheSavedToken()
    {
        Game.AtLogin();
        EnterLobby("click wxloginbtn");

        // The WeChat profile gives a nickname ending in four hex digits. The avatar is saved as a
        // jpg named by the numeric ID under the persistent data path.
        Assert.Matches("^<color=#ff8400>微信玩家[0-9a-f]{4}</color>$", Game.Text("playerName"));
        string id = Game.Text("playerID");
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "PlayerIcon", id.Substring(6) + ".jpg")));
        string token = PlayerPrefs.GetString("@MyToken@");

        Game.AtLogin();
        EnterLobby("click wxloginbtn");
        // The second WeChat login returns the same player and keeps the same saved token.
        Assert.Equal(id, Game.Text("playerID"));
        Assert.Equal(token, PlayerPrefs.GetString("@MyToken@"));
    }
}
