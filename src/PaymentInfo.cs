/*
 * Sends a stored purchase receipt and a user id to a verification server and reports the outcome.
 * CheckNonDoneOreder looks for a receipt saved under ReceiptKey in PlayerPrefs and, if one exists,
 * starts RequestPaymentToServer as a coroutine for the current role id. The coroutine shows a wait
 * mask, posts the receipt as JSON, shows a message for the result and closes the mask.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.Networking;
using System.Text;


public class PaymentInfo {

    public static PaymentInfo Instance = new PaymentInfo();
    static public string ReceiptKey = "@NonDoneOrder@";
    private string url = "http://203.0.113.10/api/apple_buy_verify";

    /// <summary>
    /// Serialized by JsonUtility, so its public field names become the JSON keys the server
    /// receives.
    /// </summary>
    class PaymentReq
    {
        public string appleReceipt;
        public uint toUserID;
      
        public  PaymentReq(string receipt, uint user_id)
        {
            appleReceipt = receipt;
            toUserID = user_id;
        }
    }

    class ReqResult
    {
        public int result;
        public ReqResult() { }
    }


    public void CheckNonDoneOreder()
    {
        string nonDoneReceipt = PlayerPrefs.GetString(ReceiptKey, string.Empty);
        if (!string.IsNullOrEmpty(nonDoneReceipt))
        {
            GenericHelp.StartCor(RequestPaymentToServer(nonDoneReceipt, PlayerInfo.RoleID));
        }
    }

    /// <summary>
    /// The saved receipt is cleared whenever the server answers 200, whether result is 0 or not, so
    /// only request errors and non-200 codes leave it for the next CheckNonDoneOreder.
    /// </summary>
    public  IEnumerator RequestPaymentToServer(string receipt, uint user_id)
    {
        WaitRelevant.WaitMsg("正在完成订单，稍等一下，商品就来",true);
        UnityWebRequest request = new UnityWebRequest(url, UnityWebRequest.kHttpVerbPOST);
        request.SetRequestHeader("Content-Type", "application/json");
        byte[] postBytes = Encoding.Default.GetBytes(JsonUtility.ToJson(new PaymentReq(receipt, user_id)));
        request.uploadHandler = new UploadHandlerRaw(postBytes);
        request.downloadHandler = new DownloadHandlerBuffer();
        yield return request.Send();
        if (!request.isError)
        {
            if (request.responseCode == 200)
            {
                string json = request.downloadHandler.text;
                if (JsonUtility.FromJson<ReqResult>(json).result == 0)
                {
                    MessageBox.ShowText("购买成功");
                    PlayerPrefs.DeleteKey(ReceiptKey);
                }
                else
                {
                    PlayerPrefs.DeleteKey(ReceiptKey);
                    MessageBox.ShowText("订单号无效！");
                }
            }
            else
            {
                MessageBox.ShowText("请求错误!");
            }
        }
        else
        {
            MessageBox.ShowText("请求错误!");
        }

        WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
      

        yield return null;
    }
}
