/*
 * Handles WX sign-in and sharing for the game. The current access token and user profile live in
 * static fields, while the token, refresh token, open ID and union ID are saved in PlayerPrefs.
 * WXLogin tries three paths in order: the saved token with RequestUserInfo, then
 * RequestRefreshAccessToken followed by RequestUserInfo, then the native PlatformHelper login,
 * whose code RequestToken exchanges for a token. Each step is a coroutine the caller must run, and
 * the login steps report back by setting curAccessToken or curLoginUserInfo. The share methods
 * call PlatformHelper and poll its SDK state until it leaves STATE_WAIT.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class WXSdkManager
{
    public class WXAccessToken
    {
        public string access_token;
        public int expires_in;
        public string refresh_token;
        public string openid;
        public string scope;
        public string unionid;
    }

    public class WXUserInfo
    {
        public string openid;
        public string nickname;
        public int sex;
        public string province;
        public string city;
        public string country;
        public string headimgurl;
        public string privilege;
        public string unionid;
    }

    /// <summary>
    /// Every API reply is first parsed as this shape. JsonUtility leaves errcode at 0 when the JSON
    /// has no such field, so a normal success body reads as errcode 0.
    /// </summary>
    public class RequestError
    {
        public int errcode;
        public string errmsg;
    }

    /// <summary>
    /// Scene values passed to PlatformHelper.GameSharePic; SharePic acts only on 0 and 1.
    /// </summary>
    public static int WXSceneSession = 0;
    public static int WXSceneTimeline = 1;
    public static int WXSceneFavorite = 2;

    public static WXSdkManager Instance = new WXSdkManager();

    private static WXUserInfo curLoginUserInfo;
    public static WXUserInfo CurLoginUserInfo { get { return curLoginUserInfo; } }

    private static WXAccessToken curAccessToken;
    public static WXAccessToken CurAccessToken { get { return curAccessToken; } }

    /// <summary>
    /// PlayerPrefs keys for the saved union ID, refresh token, access token and open ID.
    /// </summary>
    private string PlayerUUID = "@MyUUID@";
    private string RefreshTokenKey = "@MyRefreshToken@";
    private string TokenKey = "@MyToken@";
    private string OpenIDKey = "@MyOpenID@";

    private string WX_APP_ID = "YOUR_WX_APP_ID";
    private string WX_APP_SECRET = "YOUR_WX_APP_SECRET";
    private string GetTokenByCodeUrl = "https://api.weixin.qq.com/sns/oauth2/access_token?appid={0}&secret={1}&code={2}&grant_type=authorization_code";
    private string GetUserInfoByTokenUrl = "https://api.weixin.qq.com/sns/userinfo?access_token={0}&openid={1}";
    private string GetRefreshTokenUrl = "https://api.weixin.qq.com/sns/oauth2/refresh_token?appid={0}&grant_type=refresh_token&refresh_token={1}";

    //退出登录
    public void Logout()
    {
        PlatformHelper.Logout();
        // Clears the token held in memory and all four saved login keys before the login scene
        // loads, so the next WXLogin cannot sign the previous user back in.
        curAccessToken = null;
        PlayerPrefs.DeleteKey(PlayerUUID);
        PlayerPrefs.DeleteKey(RefreshTokenKey);
        PlayerPrefs.DeleteKey(TokenKey);
        PlayerPrefs.DeleteKey(OpenIDKey);
        UGUIUtils.LoadScene(Scene.SCENE_LOGIN);
    }

    // 微信登录逻辑
    public IEnumerator WXLogin()
    {
        string access_token = PlayerPrefs.GetString(TokenKey);
        string open_id = PlayerPrefs.GetString(OpenIDKey);
        // With no saved token or open ID, RequestUserInfo calls back with null at once, so no
        // request is made and the refresh path is tried next.
        yield return RequestUserInfo(access_token, open_id, (x) => { curLoginUserInfo = x; });
        if (curLoginUserInfo != null)
        {
            yield break;
        }

        string refresh_token = PlayerPrefs.GetString(RefreshTokenKey);
        // Does nothing when no refresh token is saved, leaving curAccessToken as it was.
        yield return RequestRefreshAccessToken(refresh_token);
        if (curAccessToken != null)
        {
            yield return RequestUserInfo(curAccessToken.access_token, curAccessToken.openid, (x) => { curLoginUserInfo = x; });
            if (curLoginUserInfo != null)
            {
                yield break;
            }
        }

        PlatformHelper.PlatformLogin();

        // Polls once per frame until the SDK leaves STATE_WAIT; the branches below read its final
        // state.
        while (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_WAIT)
            yield return null;
        if (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_SUCCESS)
        {
            string code = PlatformHelper.GetWxLoginCode();
            if (string.IsNullOrEmpty(code))
            {
                MessageBox.ShowText("微信登录失败！" + PlatformHelper.GetErrorStr());
                yield break;
            }

            yield return RequestToken(code, (x) => { curAccessToken = x; });
            if (curAccessToken != null)
            {
                yield return RequestUserInfo(curAccessToken.access_token, curAccessToken.openid, (x) => { curLoginUserInfo = x; });
            }
        }
        else if (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_FAILE)
        {
            MessageBox.ShowText("微信登录失败！" + PlatformHelper.GetErrorStr());
        } else if (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_LOGIN_WX_NON_INSTALL)
        {
            MessageBox.ShowText("请先安装微信，或者升级微信版本");
        }

        // Both the successful code exchange and the failure messages reach this point; the caller
        // tells them apart by whether curLoginUserInfo is null.
        yield return null;
    }

    private IEnumerator RequestToken(string code, System.Action<WXAccessToken> callback)
    {
        // The authorization code is exchanged together with the app ID and secret; on success all
        // three token-related PlayerPrefs keys are rewritten.
        string url = string.Format(GetTokenByCodeUrl, WX_APP_ID, WX_APP_SECRET, code);

        RequestError error = null;
        WXAccessToken token = null;
        var request = UnityWebRequest.Get(url);
        yield return request.Send();
        // A transport error or a non-200 status skips parsing, so the callback receives null.
        if (!request.isError && request.responseCode == 200)
        {
            string text = request.downloadHandler.text;
            error = JsonUtility.FromJson<RequestError>(text);
            if (error.errcode == 0)
            {
                token = JsonUtility.FromJson<WXAccessToken>(text);
                PlayerPrefs.SetString(TokenKey, token.access_token);
                PlayerPrefs.SetString(RefreshTokenKey, token.refresh_token);
                PlayerPrefs.SetString(OpenIDKey, token.openid);
            }
        }

        // The callback runs on every path, with null on failure, so WXLogin sets curAccessToken in
        // one place.
        if (callback != null)
            callback(token);
    }

    private IEnumerator RequestUserInfo(string token, string openid, System.Action<WXUserInfo> callback)
    {
        WXUserInfo userInfo = null;
        if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(openid))
        {
            if (callback != null)
                callback(userInfo);
            yield break;
        }
        string url = string.Format(GetUserInfoByTokenUrl, token, openid);

        RequestError error = null;
        var request = UnityWebRequest.Get(url);
        yield return request.Send();
        if (!request.isError && request.responseCode == 200)
        {
            string text = request.downloadHandler.text;
            error = JsonUtility.FromJson<RequestError>(text);
            if (error.errcode == 0)
            {
                userInfo = JsonUtility.FromJson<WXUserInfo>(text);
                // Only the union ID is saved from the profile, under the PlayerUUID key; the
                // profile itself is kept in memory.
                PlayerPrefs.SetString(PlayerUUID, userInfo.unionid);
            }
        }
        if (callback != null)
            callback(userInfo);
    }

    private IEnumerator RequestRefreshAccessToken(string refresh_token)
    {
        if (string.IsNullOrEmpty(refresh_token))
            yield break;
        string url = string.Format(GetRefreshTokenUrl, WX_APP_ID, refresh_token);

        var request = UnityWebRequest.Get(url);
        yield return request.Send();
        if (!request.isError && request.responseCode == 200)
        {
            string text = request.downloadHandler.text;
            RequestError error = JsonUtility.FromJson<RequestError>(text);
            if (error.errcode == 0)
            {
                // Unlike RequestToken, this writes curAccessToken directly and has no callback; on
                // failure the field keeps its previous value.
                curAccessToken = JsonUtility.FromJson<WXAccessToken>(text);
                PlayerPrefs.SetString(RefreshTokenKey, curAccessToken.refresh_token);
                PlayerPrefs.SetString(TokenKey, curAccessToken.access_token);
                PlayerPrefs.SetString(OpenIDKey, curAccessToken.openid);
            }
        }
    }
    public IEnumerator SharePic(int scene, System.Action<bool> callback = null)
    {
        if(scene == WXSceneSession)
        {
            // Session sharing captures the screen through the RootCanvas camera, sized as Screen
            // size times scaleFactor. For example, 1280×720 at scale 1.5 gives a 1920×1080 rect.
            Canvas canvas = GameObject.Find("RootCanvas").GetComponent<Canvas>();
            yield return UGUIUtils.CaptureByCamera(canvas.worldCamera, new Rect(Vector2.zero, new Vector2(Screen.width, Screen.height) * canvas.scaleFactor), (x) => {
                PlatformHelper.GameSharePic(x, scene);
            });
        }
        else if (scene == WXSceneTimeline)
        {
            // Timeline sharing sends a fixed image from Resources, encoded as JPG.
            Texture2D tex = Resources.Load<Texture2D>("Image/Common/Share/share");
            PlatformHelper.GameSharePic(tex.EncodeToJPG(), scene);
        }

        // For a scene other than 0 or 1 nothing is shared, and this loop only reflects whatever
        // state the SDK already holds.
        while (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_WAIT)
            yield return null;

        if (callback != null)
            callback(PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_SUCCESS);
    }

    public void ShareURL(string content, System.Action<bool> callback)
    {
        
        // Starts the four-argument overload as a coroutine through GenericHelp, with a fixed title
        // and link.
        GenericHelp.StartCor(Instance.ShareURL("【涞源捣红三】", content, "www.cardgame.example", callback));
    }

    public IEnumerator ShareURL(string title, string content, string url, System.Action<bool> callback)
    {
        PlatformHelper.GameShareURL(title, content, url);

        // Success is reported only when the SDK ends in STATE_SUCCESS; any other final state gives
        // false.
        while (PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_WAIT)
            yield return null;

        if (callback != null)
            callback(PlatformHelper.GetSDKState() == PlatformHelper.SDKState.STATE_SUCCESS);
    }
}
