/*
 * Checks lobby screens once a player is in: the player bar and its live updates, the scrolling
 * notice, the info and real-name panels, the store under the normal and iOS-verify server states,
 * a stored payment receipt, settings that outlast a logout, the rules panel, and the exit prompt.
 * RegisterFromLogin fills the registration form from the login scene and lets a test add its own
 * form commands before the create click. Tests that change shared state, such as the server state,
 * the console writer or the quit flag, restore it in finally blocks so later tests see the
 * defaults.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class LobbyTests
{
    static void RegisterFromLogin(params string[] lines)
    {
        // The account name ends in the low eight digits of DateTime.Now.Ticks, so repeated runs
        // pick different accounts. For example, ticks ending in 12345678 give lobby12345678.
        Game.Do("click normalLoginbtn", "click registerAccount", "type createAccount lobby" + DateTime.Now.Ticks % 100000000, "type createNickName 大厅玩家", "type createPassword secret1");
        // Extra lines run after the defaults, so a later "type createNickName" replaces the
        // default nickname.
        Game.Do(lines);
        Game.Do("click createAccountBtn");
        // Text can be null before the lobby loads, hence the empty-string fallback. The lobby
        // counts as entered once the ID label appears.
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"), 20);
    }

    [Fact]
    public void PlayerBarShowsTheRoleAndRefreshesGoldAndDiamondsWhenTheServerPushesAChange()
    {
        Game.AtLogin();
        // Gender 1 gives the pink name colour checked below, where registrations that keep the
        // default gender show orange.
        RegisterFromLogin("type createNickName 小红", "pick createGender 1");

        Assert.Equal("<color=#ff00bb>小红</color>", Game.Text("playerName"));
        Assert.Matches("^游戏ID: [0-9]+$", Game.Text("playerID"));
        Assert.Equal("3000", Game.Text("goldNum"));
        Assert.Equal("10", Game.Text("diamondNum"));
        Assert.Contains("sprite=Image/Common/PlayerIcon/v", Game.Show("playerIcon"));

        // Sign-in and the friend share change gold and diamonds on the server. The bar is expected
        // to pick up the pushed change without being reopened.
        Game.Do("click gifts", "click signIn");
        Game.WaitFor(() => Game.Text("goldNum") == "3500");
        Game.Do("click friendShare");
        Game.WaitFor(() => Game.Text("diamondNum") == "11");
    }

    [Fact]
    public void NoticesFromTheDataFileScrollUntilAServerAnnouncementTakesOver()
    {
        Game.Register();

        Game.WaitFor(() => Game.Active("notifictionContent"));
        Assert.Equal("欢迎来到捉红三，祝您游戏愉快！", Game.Text("notifictionContent"));
        // Reads the notice's RectTransform directly. Scrolling is seen as its x position going
        // down over half a second.
        RectTransform notice = (RectTransform)GameObject.Find("notifictionContent").transform;
        float x = notice.anchoredPosition.x;
        Runner.Wait(0.5f);
        Assert.True(notice.anchoredPosition.x < x);

        Game.Server.Announce("今晚十点停服维护");
        Game.WaitFor(() => Game.Text("notifictionContent") == "今晚十点停服维护");
    }

    [Fact]
    public void PlayerInfoPanelShowsNameIdAndIp()
    {
        Game.Register("信息玩家");
        // Substring(6) drops the six-character ID label prefix, leaving the digits that the panel
        // shows.
        string id = Game.Text("playerID").Substring(6);

        // The short wait lets the panel appear before Show reads it.
        Game.Do("click playerIcon", "wait 0.1");
        string panel = Game.Show("playerInfoPanel(Clone)");
        Assert.Contains("name text=\"<color=#ff8400>信息玩家</color>\"", panel);
        Assert.Contains("id text=\"" + id + "\"", panel);
        Assert.Contains("ip text=\"127.0.0.1\"", panel);
        Game.Do("click panelClose");
        Game.WaitFor(() => !Game.Active("playerInfoPanel(Clone)"));
    }

    [Fact]
    public void RealNameAuthenticationRefusesAnEmptyFieldAndConfirmsAFilledForm()
    {
        Game.Register();

        // With only the name filled in, submit is refused and no confirmation is shown.
        Game.Do("click authentication", "type realName 张三", "click submit");
        Game.WaitForMessage("姓名或身份证号不能为空");
        Assert.False(Game.Active("confirmed"));
        // Once both fields are filled, submit shows the confirmation straight away and hides the
        // submit button.
        Game.Do("type id 130123199001011234", "click submit");
        Assert.True(Game.Active("confirmed"));
        Assert.False(Game.Active("submit"));
        Game.Do("click panelClose");
        Game.WaitFor(() => !Game.Active("authenticationPanel(Clone)"));
    }

    [Fact]
    public void StoreOpensTheDiamondPanelOrInIosVerifyTheProductListWhereBuyingFails()
    {
        Game.Register();
        Game.Do("click goldRecharge");
        Assert.True(Game.Active("rechargeDiamondPanel(Clone)"));
        Game.Do("click panelClose");
        Game.WaitFor(() => !Game.Active("rechargeDiamondPanel(Clone)"));
        Game.Do("click diamondRecharge");
        Assert.True(Game.Active("rechargeDiamondPanel(Clone)"));

        // A new registration follows, so the lobby is entered again under the iOS-verify state.
        Game.Server.State = GameNetwork.ServerState.ServerState_IOS_Verify;
        try
        {
            Game.Register();
            // In this state the diamond button opens a product list instead of the diamond panel.
            Game.Do("click diamondRecharge", "wait 0.1");
            string store = Game.Show("rechargePanel(Clone)");
            Assert.Contains("productNum text=\"10钻石\"", store);
            Assert.Contains("productCost text=\"充值30元\"", store);
            Assert.Contains("productNum text=\"60000金币\"", store);
            Game.Do("click recharge");
            Game.WaitForMessage("购买失败");
        }
        finally
        {
            // Restores the normal state even if an assertion fails, because later tests register
            // under Game.Server.State.
            Game.Server.State = GameNetwork.ServerState.ServerState_Normal;
        }
    }

    [Fact]
    public void AStoredUnfinishedOrderIsVerifiedOnEnteringTheLobbyAndAnsweredUnpaid()
    {
        Game.AtLogin();
        // Stores a receipt under the payment key before logging in. Entering the lobby is expected
        // to send it for verification, get the invalid-order message and clear the key.
        PlayerPrefs.SetString(PaymentInfo.ReceiptKey, "receipt-of-an-unverified-order");

        RegisterFromLogin();
        Game.WaitForMessage("订单号无效！");
        Assert.Equal("", PlayerPrefs.GetString(PaymentInfo.ReceiptKey));
    }

    [Fact]
    public void SettingsKeepSoundAndMusicVolumeAcrossALogoutThatClearsTheSavedWeChatLogin()
    {
        Game.AtLogin();
        Game.Do("click wxloginbtn");
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"), 20);
        // A WeChat login leaves a saved UUID in PlayerPrefs.
        Assert.NotEqual("", PlayerPrefs.GetString("@MyUUID@"));

        Game.Do("click settings", "wait 0.1", "click openSound", "slide musicBar 0.25", "click logout");
        Game.WaitForMessage("您确定要注销当前账号吗？");
        Game.Do("click sure");
        Game.WaitFor(() => Game.Active("wxloginbtn"));
        // Logging out clears both the saved token and the UUID. The WeChat login that follows
        // saves a token again.
        Assert.Equal("", PlayerPrefs.GetString("@MyToken@"));
        Assert.Equal("", PlayerPrefs.GetString("@MyUUID@"));
        Game.Do("click wxloginbtn");
        Game.WaitFor(() => (Game.Text("playerID") ?? "").StartsWith("游戏ID"), 20);
        Assert.NotEqual("", PlayerPrefs.GetString("@MyToken@"));

        Game.AtLogin();
        // A different account then registers. The music value and the sound state set before the
        // logout are still in effect.
        RegisterFromLogin();
        Game.Do("click settings", "wait 0.1");
        Assert.Contains("musicBar slider=0.25", Game.Show("settingPanel(Clone)"));
        // Clicking openSound earlier left PauseSound set and stored 1 under the sound key.
        // closeSound stores 0.
        Assert.True(AudioController.PauseSound);
        Assert.Equal(1, PlayerPrefs.GetInt("@Sound@"));
        Game.Do("click closeSound");
        Assert.Equal(0, PlayerPrefs.GetInt("@Sound@"));
    }

    [Fact]
    public void GameRulesPanelShowsTheRulesTextFromTheDataFile()
    {
        Game.Register();

        Game.Do("click roomCreate", "click guide");
        // In C#, "\\n" is a backslash followed by n, so the check expects those two characters in
        // the shown text, not a line break.
        Assert.StartsWith("捉红三：五人游戏，一副牌54张。\\n牌点从小到大", Game.Text("gameRules"));
        Game.Do("click GameRulesPanel(Clone)/panelBg/panelClose");
        Game.WaitFor(() => !Game.Active("GameRulesPanel(Clone)"));
    }

    [Fact]
    public void ExitAsksBeforeQuittingAndMoreOpensTheRulesPage()
    {
        Game.Register();
        // The more button is seen only through the OpenURL line it prints to the console, so
        // output is captured while it is clicked.
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            Game.Do("click more");
        }
        finally
        {
            Console.SetOut(console);
        }
        Assert.Contains("OpenURL http://www.cardgame.example/game_rule_intro", printed.ToString());

        Game.Do("click leavel");
        Game.WaitForMessage("是否退出游戏？");
        Game.Do("click cancel");
        // Cancelling the exit prompt must leave the quit flag unset.
        Assert.False(Engine.QuitRequested);
        Game.Do("click leavel", "click sure");
        try
        {
            Assert.True(Engine.QuitRequested);
        }
        finally
        {
            // Clears the flag so that later tests do not start with a quit already requested.
            Engine.QuitRequested = false;
        }
    }
}
