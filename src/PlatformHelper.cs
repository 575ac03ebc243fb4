/*
 * Bridges the game to a native Android SDK object for platform login, sharing and payment. Each
 * public static method forwards to a private one, which calls the Java method of the same
 * underscore-prefixed name on jo. jo is the object read from the current Unity activity's
 * CurSDKManager static field. Results come back synchronously, and the SDK's integer states are
 * cast to SDKState. The AndroidJavaClass is created in a static field initializer, so the first
 * use of this class depends on the Android Java bridge.
 */
using UnityEngine;

public class PlatformHelper
{
    /// <summary>
    /// The numeric values are the integers that the Java side returns for _GetSDKState and
    /// _GetPaymentSDKState.
    /// </summary>
    public enum SDKState : int
    {
        STATE_WAIT = 1,
        STATE_SUCCESS = 2,
        STATE_FAILE = 3,
        STATE_LOGIN_WX_NON_INSTALL = 4,
    }

    /// <summary>
    /// 平台初始化
    /// </summary>
    public static void PlatformInit()
    {
        _PlatformInit();
    }
    /// <summary>
    /// 平台登录
    /// </summary>
    public static void PlatformLogin()
    {
        _PlatformLogin();
    }
    /// <summary>
    /// 平台登出
    /// </summary>
    public static void Logout()
    {
        _Logout();
    }
    /// <summary>
    /// 分享链接
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="url"></param>
    public static void GameShareURL(string title, string content, string url)
    {
        _GameShareURL(title, content, url);
    }
    /// <summary>
    /// 分享图片
    /// </summary>
    /// <param name="picDataArray"></param>
    /// <param name="scene"></param>
    public static void GameSharePic(byte[] picDataArray, int scene)
    {
        _GameSharePic(picDataArray, scene);
    }
    /// <summary>
    /// 获取SDK连接服务器状态
    /// </summary>
    /// <returns></returns>
    public static SDKState  GetSDKState()
    {
        // The int is cast without a check, so a value outside 1 to 4 becomes an unnamed SDKState.
        return (SDKState)_GetSDKState();
    }
    /// <summary>
    /// 获取微信登录标志Code
    /// </summary>
    /// <returns></returns>
    public static string GetWxLoginCode()
    {
        return _GetWxLoginCode();
    }
    /// <summary>
    /// 是否有微信客户端
    /// </summary>
    /// <returns></returns>
    public static bool IsWxAppInstalled()
    {
        return _IsWxAppInstalled();
    }
    /// <summary>
    /// 微信客户端是否为支持版本
    /// </summary>
    /// <returns></returns>
    public static bool IsWxAppSupportApi()
    {
        return _IsWxAppSupportApi();
    }
    /// <summary>
    /// 获取微信错误
    /// </summary>
    /// <returns></returns>
    public static string GetErrorStr()
    {
        return _GetErrorStr();
    }
    /// <summary>
    /// 初始化支付SDK
    /// </summary>
    /// <param name="platform"></param>
    public static void PaymentPlatformInit(int platform)
    {
        _PaymentPlatformInit(platform);
    }
    /// <summary>
    /// 获取支付SDK状态
    /// </summary>
    /// <returns></returns>
    public static SDKState GetPaymentSDKState()
    {
        // Uses the same SDKState values as the login SDK state.
        return (SDKState)_GetPaymentSDKState();
    }
    /// <summary>
    /// 发送支付请求
    /// </summary>
    /// <param name="productID"></param>
    public static void Payment(string productID)
    {
        _Payment(productID);
    }
    /// <summary>
    /// 获取支付凭证
    /// </summary>
    /// <returns></returns>
    public static string GetReceipt()
    {
        return _GetReceipt();
    }

    /// <summary>
    /// Created when the class is first used, before any method body runs.
    /// </summary>
    private static AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    /// <summary>
    /// Looked up on first access and then cached, so every later call goes to the same Java object.
    /// </summary>
    private static AndroidJavaObject jo
    {
        get
        {
            if (androidJavaObject == null)
            {
                // Reads the currentActivity static field of UnityPlayer, then the CurSDKManager
                // static field through that activity object.
                androidJavaObject = jc.GetStatic<AndroidJavaObject>("currentActivity")
                                           .GetStatic<AndroidJavaObject>("CurSDKManager");
            }
            return androidJavaObject;
        }
    }
    private static AndroidJavaObject androidJavaObject;
       

    /// <summary>
    /// Each private wrapper passes its arguments in order to the Java method with its own name.
    /// </summary>
    private static void _PlatformInit()
    {
        jo.Call("_PlatformInit");
    }
    private static void _PlatformLogin()
    {
        jo.Call("_PlatformLogin");
    }
    private static void _Logout()
    {
        jo.Call("_Logout");
    }

    private static void _GameShareURL(string title, string content, string url)
    {
       jo.Call("_GameShareURL", title, content, url);
    }

    private static void _GameSharePic(byte[] picDataArray, int scene)
    {
        // The byte array is passed to Java together with the scene integer.
        jo.Call("_GameSharePic", picDataArray, scene);
    }

    private static int _GetSDKState()
    {
        // Call<int> expects the Java method to return an int, which GetSDKState converts to
        // SDKState.
        return jo.Call<int>("_GetSDKState");
    }

    private static bool _IsWxAppInstalled()
    {
        return jo.Call<bool>("_IsWxAppInstalled");
    }

    private static bool _IsWxAppSupportApi()
    {
       return jo.Call<bool>("_IsWxAppSupportApi");
    }

    private static string _GetErrorStr()
    {
        return jo.Call<string>("_GetErrorStr");
    }

    private static string _GetWxLoginCode()
    {
        // The code string comes straight from the Java side.
        return jo.Call<string>("_GetWxLoginCode");
    }

    private static void _PaymentPlatformInit(int platform)
    {
        jo.Call("_PaymentPlatformInit", platform);
    }

    private static int _GetPaymentSDKState()
    {
        // Returns the payment SDK's raw state, which GetPaymentSDKState casts.
        return jo.Call<int>("_GetPaymentSDKState"); ;
    }

    private static void _Payment(string productID)
    {
        jo.Call("_Payment", productID);
    }

    private static string _GetReceipt()
    {
        // The receipt string is returned as the Java side gives it.
        return jo.Call<string>("_GetReceipt"); 
    }
    
}
