// Stand-in for the Android-side SDK manager (the activity's CurSDKManager that PlatformHelper calls
// by method name): WeChat sign-in for one stand-in device user, sharing that succeeds, and billing
// that answers unpaid unless a test itself calls AnswerPaid.
using System;

namespace UnityEngine.StandIn
{
    public class SDKManager
    {
        const int STATE_WAIT = 1;
        const int STATE_SUCCESS = 2;
        const int STATE_FAILE = 3;

        /// <summary>The user part of every login code: a code is "standin-device-user." and 32 hex digits, new each time.</summary>
        public const string DeviceUser = "standin-device-user";

        static string paidReceipt;
        int state = STATE_WAIT;
        int paymentState = STATE_WAIT;
        string loginCode = "";
        string receipt = "";

        /// <summary>For tests only: later payments answer paid with this receipt (null: unpaid again).</summary>
        public static void AnswerPaid(string receiptForTest)
        {
            paidReceipt = receiptForTest;
        }

        public void _PlatformInit()
        {
        }

        public void _Logout()
        {
            loginCode = "";
        }

        public void _PlatformLogin()
        {
            loginCode = DeviceUser + "." + Guid.NewGuid().ToString("N");
            state = STATE_SUCCESS;
        }

        public int _GetSDKState()
        {
            return state;
        }

        public string _GetWxLoginCode()
        {
            return loginCode;
        }

        public string _GetErrorStr()
        {
            return "";
        }

        public bool _IsWxAppInstalled()
        {
            return true;
        }

        public bool _IsWxAppSupportApi()
        {
            return true;
        }

        public void _GameShareURL(string title, string content, string url)
        {
            Debug.Log("Share URL: " + title + " " + content + " " + url);
            state = STATE_SUCCESS;
        }

        public void _GameSharePic(byte[] picDataArray, int scene)
        {
            Debug.Log("Share picture: " + picDataArray.Length + " bytes to scene " + scene);
            state = STATE_SUCCESS;
        }

        public void _PaymentPlatformInit(int platform)
        {
        }

        public void _Payment(string productID)
        {
            paymentState = paidReceipt != null ? STATE_SUCCESS : STATE_FAILE;
            receipt = paidReceipt ?? "";
        }

        public int _GetPaymentSDKState()
        {
            return paymentState;
        }

        public string _GetReceipt()
        {
            return receipt;
        }
    }
}
