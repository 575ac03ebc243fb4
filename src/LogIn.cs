/*
 * Runs the login scene. On start it wires the button clicks, hides the sub-panels and restores the
 * saved account, password and remember flag from PlayerPrefs. It then waits for the network, asks
 * the server for its state, and animates the two login buttons in. Both the WX SDK path and the
 * account/password path end in RequestLogin, which stores platform, UUID and password in
 * PlayerInfo before sending C2S_Login. An account error there can trigger account creation, whose
 * reply Create_ServerResponse handles. Neither response callback finishes a successful login: the
 * S2C_RESPONSE_ROLE_LAST_ID notification calls RealLogin, which saves credentials and loads the
 * main scene.
 */
using DG.Tweening;
using GameNetwork;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LogIn : SceneBase
{
    GameObject loginBtn;

    GameObject normalLogin;
    GameObject normalLoginBg;
    GameObject register;
    GameObject registerBg;

    GameObject Loginbg;
    Image wxloginbtn;
    Image normalLoginbtn;

    GameObject userTCP;
    GameObject closeTCPPanel;
    GameObject tcpPanel;
    Toggle tcpAgree;

    //普通登录
    InputField account;
    InputField password;
    GameObject enterGame;
    GameObject registerAccount;
    GameObject backToSelect;
    Toggle remeberPassword;
    //创建账号
    InputField createAccount;
    InputField createNickName;
    InputField createPassword;
    GameObject createAccountBtn;
    GameObject backToLogin;
    Dropdown createGender;
    /// <summary>
    /// Set true once the login buttons animate in, and never reset to false here. When the
    /// account/password panel finishes opening, it decides whether the back button shows.
    /// </summary>
    bool canNotBackSelect;

    /// <summary>
    /// Platform tags sent with login and create requests. The WX path logs in with the fixed
    /// platformDefualtPassWord instead of user input.
    /// </summary>
    string wechat = "wechat";
    string normal = "zenrolia";
    string platformDefualtPassWord = "123456";
    /// <summary>
    /// PlayerPrefs keys for the remember flag, the last account and the saved password. Start reads
    /// them and RealLogin writes them.
    /// </summary>
    string remeberPaswordKey = "@isRemeberPassword@";
    string accountKey = "@account@";
    string passwordKey = "@password@";

    void Start()
    {
        PlayerInfo.CurScene = Scene.SCENE_LOGIN;
        UGUIUtils.Attach(gameObject, this);
        UGUIUtils.AddListenClick(wxloginbtn.gameObject, OnClickWxLogin);
        UGUIUtils.AddListenClick(normalLoginbtn.gameObject, OnSelectNoramlLogin);
        
        UGUIUtils.AddListenClick(userTCP, OnOpenTCP);
        UGUIUtils.AddListenClick(closeTCPPanel, OnCloseTCP);

        UGUIUtils.AddListenClick(enterGame, OnNormalEnterGame);
        UGUIUtils.AddListenClick(registerAccount, OnRegisterAccount);
        UGUIUtils.AddListenClick(backToSelect, OnBackSelectLogin);

        UGUIUtils.AddListenClick(createAccountBtn, OnCreateAccount);
        UGUIUtils.AddListenClick(backToLogin, OnBackToLogin);


        PlatformHelper.PlatformInit();

        tcpPanel.SetActive(false);
        normalLogin.SetActive(false);
        register.SetActive(false);
        Loginbg.SetActive(false);

        // GetString returns an empty string and GetInt returns 0 for missing keys, so a first
        // launch shows blank fields with the remember toggle off.
        account.text = PlayerPrefs.GetString(accountKey);
        password.text = PlayerPrefs.GetString(passwordKey);
        remeberPassword.isOn = PlayerPrefs.GetInt(remeberPaswordKey) == 1;

        // Registered before any login request is sent, so the notification that leads to RealLogin
        // is in place before a reply can come.
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_RESPONSE_ROLE_LAST_ID, RealLogin);
        // The helper objects are created only when no FirstNetWorkConnect instance exists, which
        // keeps a return to this scene from duplicating them.
        if (!FirstNetWorkConnect.Instance)
        {
            new GameObject("FirstNetWorkConnect", typeof(FirstNetWorkConnect));
            new GameObject("AudioController", typeof(AudioController));
            new GameObject("GenericHelp", typeof(GenericHelp));
            new GameObject("SystemNotify", typeof(SystemNotify));
        }
        FirstNetWorkConnect.Instance.StartCheckNetwork(true);
        StartCoroutine(WaitforNetWorkConnect());
    }

    IEnumerator PlayLoginBtnAnim(bool open)
    {
        // Waits one frame before building the tween.
        yield return null;
        Sequence seq = DOTween.Sequence();
        if (open)
        {
            wxloginbtn.rectTransform.localScale = Vector3.zero;
            normalLoginbtn.rectTransform.localScale = Vector3.zero;
            Debug.Log("device  name  : "+ SystemInfo.deviceModel);
            normalLoginbtn.gameObject.SetActive(true);
            // Appended steps run in order: the WX button grows over 0.2s, then the normal button
            // over the next 0.2s, 0.4s in all.
            seq.Append(wxloginbtn.rectTransform.DOScale(Vector3.one, 0.2f));
            seq.Append(normalLoginbtn.rectTransform.DOScale(Vector3.one, 0.2f));
            canNotBackSelect = true;
        }
        else
        {
            // Closing snaps both buttons to zero scale without animating.
            wxloginbtn.rectTransform.localScale = Vector3.zero;
            normalLoginbtn.rectTransform.localScale = Vector3.zero;
        }
    }

    IEnumerator WaitforNetWorkConnect()
    {
        // Polls once per frame until the connection is done.
        while (!Network.Instance.IsConnectDone)
        {
            yield return null;
        }
        WaitRelevant.WaitMsg("正在获取服务器数据，请稍等...");
        // Pauses one second with the wait mask showing before querying the server state.
        yield return new WaitForSeconds(1.0f);
        QueryAssmbly.C2S_Server_State((Message var) =>
        {
            S2C_Response_Server_State response = var as S2C_Response_Server_State;
            // The server state is stored globally before the mask closes and the login buttons
            // appear.
            RootData.CurServerState = (ServerState)response.Result;
            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
            StartCoroutine(PlayLoginBtnAnim(true));
        });
    }
   
    void OnOpenTCP()
    {
        tcpPanel.SetActive(true);
    }

    void OnCloseTCP()
    {
        tcpPanel.SetActive(false);
    }

    void OnSelectNoramlLogin()
    {
        SetNormalLoginState(true);
        StartCoroutine(PlayLoginBtnAnim(false));
    }

    void OnBackSelectLogin()
    {
        SetNormalLoginState(false);
        // Loginbg stays active after closing the panel, so it must be hidden here separately.
        Loginbg.SetActive(false);
        StartCoroutine(PlayLoginBtnAnim(true));
    }

    void SetNormalLoginState(bool open)
    {
        StartCoroutine(PlayNormalLoginAnim(open));
    }

    /// <summary>
    /// The back button is hidden first and shown again only when the opening scale completes, so it
    /// stays hidden while the panel grows and after a close. Loginbg is switched on in both
    /// branches.
    /// </summary>
    IEnumerator PlayNormalLoginAnim(bool open)
    {
        //scale anim
        backToSelect.SetActive(false);
        Loginbg.SetActive(true);
        if (open)
        {
            normalLogin.SetActive(true);
            normalLoginBg.transform.localScale = Vector3.zero;
            // A 0.1s delay, then a 0.4s scale-up, so the panel is fully open 0.5s after the click.
            yield return new WaitForSeconds(0.1f);
            normalLoginBg.transform.DOScale(Vector3.one, 0.4f).onComplete = () =>
            {
                backToSelect.SetActive(canNotBackSelect);
            };
        }
        else
        {
            normalLogin.SetActive(false);
        }
    }

    void OnRegisterAccount()
    {
        // The login panel closes but its background stays on under the register panel.
        SetNormalLoginState(false);
        SetRegisterState(true);
    }

    void SetRegisterState(bool open)
    {
        // Same pattern as the login panel: backToLogin reappears only after the 0.4s scale-up
        // completes.
        backToLogin.SetActive(false);
        if (open)
        {
            register.SetActive(true);
            registerBg.transform.localScale = Vector3.zero;
            registerBg.transform.DOScale(Vector3.one, 0.4f).onComplete = () =>
            {
                backToLogin.SetActive(true);
            };
        }
        else
        {
            register.SetActive(false);
        }
    }

    void OnCreateAccount()
    {
        string acut = createAccount.text;
        string name = createNickName.text;
        string psd = createPassword.text;
        if (!tcpAgree.isOn)
        {
            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
            MessageBox.ShowText("请同意用户协议，否则将无法进行游戏!");
            return;
        }
        // The checks short-circuit, so only the first failing field shows its message.
        if (!CheckStr("账号", acut, 5, 16) || !CheckStr("昵称", name, 4, 10) || !CheckStr("密码", psd, 5, 16))
        {
            return;
        }

        WaitRelevant.WaitMsg("正在创建账号...");
        PlayerInfo.LoginPlatform = normal;
        PlayerInfo.UUID = acut;
        PlayerInfo.Password = psd;
        // The dropdown index is shifted by one, so index 0 is sent as 1. PlayerInfo is filled
        // first so RealLogin can save these credentials after success.
        QueryAssmbly.C2S_Create_Accout(name, psd, acut, string.Empty, (byte)(createGender.value + 1), normal, Create_ServerResponse);
    }

    /// <summary>
    /// Counts each char above 127 as two units and every other char as one. For example, "ab" plus
    /// three CJK chars gives 2 + 6 = 8, which passes the nickname range 4..10. Five CJK chars give
    /// exactly 10 and pass, while six give 12 and fail.
    /// </summary>
    bool CheckStr(string name, string str, int min_len, int maxLen)
    {
        if (string.IsNullOrEmpty(str))
        {
            MessageBox.ShowText(name + "不能为空");
            return false;
        }
        int strlen = 0;
        // Iterates UTF-16 code units, so a character outside the BMP counts as two chars of weight
        // two each.
        for (int i = 0; i < str.Length; i++)
        {
            if (str[i] > 127)
                strlen += 2;
            else
                strlen++;
        }
        if (strlen < min_len || strlen > maxLen)
        {
            MessageBox.ShowText(name + "长度不对！请重新输入");
            return false;
        }
        return true;
    }

    void OnBackToLogin()
    {
        SetRegisterState(false);
        SetNormalLoginState(true);
    }

    void OnNormalEnterGame()
    {
        string acut = account.text;
        string psd = password.text;
        // Only emptiness is checked here; unlike registration, no length limits apply.
        if (string.IsNullOrEmpty(acut))
        {
            MessageBox.ShowText("账号不能为空");
            return;
        }
        else if (string.IsNullOrEmpty(psd))
        {
            MessageBox.ShowText("密码不能为空");
            return;
        }
        WaitRelevant.WaitMsg("正在登录...");
        RequestLogin(acut, psd, normal);
    }

    void OnClickWxLogin()
    {
        StartCoroutine(WXLogin());
    }
   
    /// <summary>
    /// A null CurLoginUserInfo after the SDK coroutine means failure: the mask closes and the
    /// coroutine ends. Otherwise unionid becomes the UUID.
    /// </summary>
    IEnumerator WXLogin()
    {
        WaitRelevant.WaitMsg("正在登录...");
        yield return WXSdkManager.Instance.WXLogin();
        if (WXSdkManager.CurLoginUserInfo != null)
        {
            PlayerInfo.UUID = WXSdkManager.CurLoginUserInfo.unionid;
        }
        else
        {
            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
            MessageBox.ShowText("获取用户数据失败!");
            yield break;
        }
        RequestLogin(PlayerInfo.UUID, platformDefualtPassWord, wechat);
        yield return null;
    }

    void RequestLogin(string acut, string psd, string platform)
    {
        // This agreement check covers both login paths and closes the wait mask each caller
        // opened.
        if (!tcpAgree.isOn)
        {
            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
            MessageBox.ShowText("请同意用户协议，否则将无法进行游戏!");
            return;
        }
        PlayerInfo.LoginPlatform = platform;
        PlayerInfo.UUID = acut;
        PlayerInfo.Password = psd;
        // Both platforms send Login_Type.eNormalLogin; only the platform string differs.
        QueryAssmbly.C2S_Login(Login_Type.eNormalLogin, psd, acut, platform, Login_ServerResponse);
    }

    void Login_ServerResponse(Message message)
    {
        S2C_Response_Login response = message as S2C_Response_Login;
        // Success leaves the wait mask open, and the flow continues in RealLogin. Account error
        // creates an account from the WX profile fields (nickname, unionid, head image url, sex)
        // under the wechat platform. The manual-create variant only reports that the account does
        // not exist.
        switch ((Login_Error_Info)response.Result)
        {
            case Login_Error_Info.E_Login_Success:
                break;
            case Login_Error_Info.E_Login_Accout_Error:
                QueryAssmbly.C2S_Create_Accout(WXSdkManager.CurLoginUserInfo.nickname, platformDefualtPassWord, WXSdkManager.CurLoginUserInfo.unionid, WXSdkManager.CurLoginUserInfo.headimgurl, (byte)WXSdkManager.CurLoginUserInfo.sex, wechat, Create_ServerResponse);
                break;
            case Login_Error_Info.E_Login_Accout_Error_Need_Create_Manual:
                MessageBox.ShowText("账号不存在，请重新输入!");
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                break;
            case Login_Error_Info.E_Login_Password_Error:
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                MessageBox.ShowText("密码不对，请重新输入!");
                break;
            default:
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                break;
        }
    }

    void Create_ServerResponse(Message message)
    {
        S2C_Response_Create_Account response = message as S2C_Response_Create_Account;
        // Success keeps the mask open for the RealLogin notification. Every other result closes
        // it, and an existing account also gets a message.
        switch ((eCreate_Accout_Error)response.Result)
        {
            case eCreate_Accout_Error.eCreateAccoutSuccess:
                break;
            case eCreate_Accout_Error.eCreateAccout_Has_Exist:
                MessageBox.ShowText("账号已存在!");
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                break;
            default:
                WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                break;
        }
    }

    void RealLogin(Message message)
    {
        bool isRemeber = remeberPassword.isOn;
        // The remember flag and the last UUID are always saved. The password is kept only when
        // remember is on; otherwise it is deleted so Start does not restore an old one.
        PlayerPrefs.SetInt(remeberPaswordKey, isRemeber?1:0);
        PlayerPrefs.SetString(accountKey, PlayerInfo.UUID);
        if (isRemeber)
        {
            PlayerPrefs.SetString(passwordKey, PlayerInfo.Password);
        }
        else
        {
            PlayerPrefs.DeleteKey(passwordKey);
        }

        // The scene switch happens inside the icon callback, so the icon is fetched first; the
        // returned sprite is not used here.
        UGUIUtils.GetPlayerIcon(PlayerInfo.RoleID, PlayerInfo.MyHeadIconUrl, PlayerInfo.Gender, (Sprite var) =>
        {
            UGUIUtils.LoadScene(Scene.SCENE_MAIN);  
        });
    }
}
