/*
 * Shows the gift activities (sign-in, sharing to friends and sharing to the timeline) and claims
 * their rewards from the server. Sign-in calls OnActivityComplete directly, and each share button
 * calls it only after the share reports success. The server reply reaches OnActivityRes together
 * with the activity type captured when the request was made. Descriptions and reward details are
 * looked up in RootData.ActivityDic by activity type.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


// 礼包活动面板
public class GiftPanel : PlaneBase
{
    private static string PrefabPath = "Prefab/Main/giftPanel";
    private static GiftPanel instance = null;

    private GameObject panelClose;

    // 签到
    private GameObject signIn;
    // 分享到好友
    private GameObject friendShare;
    // 分享到朋友圈
    private GameObject weixinShare;

    // 签到描述
    private Text signInText;
    // 分享好友描述
    private Text friendShareText;
    // 分享朋友圈描述
    private Text weixinShareText;

    public static GiftPanel Open(Transform parent = null)
    {
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.gameObject.SetActive(true);
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start ()
    {
        UGUIUtils.Attach(this.gameObject, this);

        UGUIUtils.AddListenClick(panelClose, Close);

        UGUIUtils.AddListenClick(signIn, () => { OnActivityComplete(GameNetwork.ActivityType.ActivityType_Sign); });
        UGUIUtils.AddListenClick(friendShare, OnFriendShare);
        UGUIUtils.AddListenClick(weixinShare, OnTimeLineShare);

        Refresh();
    }

    void Refresh()
    {
        Activity signInRes = RootData.ActivityDic[GameNetwork.ActivityType.ActivityType_Sign];
        // Each description is a format string whose {0} receives GiftNum, e.g. "get {0}" with
        // GiftNum 5 reads "get 5".
        signInText.text = string.Format(signInRes.ActivityDescription, signInRes.GiftNum);
        Activity friendShareRes = RootData.ActivityDic[GameNetwork.ActivityType.ActivityType_ShareFriends];
        friendShareText.text = string.Format(friendShareRes.ActivityDescription, friendShareRes.GiftNum);
        Activity weixinShareRes = RootData.ActivityDic[GameNetwork.ActivityType.ActivityType_ShareMoments];
        weixinShareText.text = string.Format(weixinShareRes.ActivityDescription, weixinShareRes.GiftNum);
    }

    // 活动请求报文
    void OnActivityComplete(GameNetwork.ActivityType type)
    {
        // The type is captured so OnActivityRes can look up the reward of the activity that was
        // requested.
        QueryAssmbly.C2S_Activity(type, (var) => { OnActivityRes(var, type); });
    }

    void OnFriendShare()
    {
        string tips = "涞源捣红三/.....";
        WXSdkManager.Instance.ShareURL(tips, var =>
        {
            if (var)
                OnActivityComplete(GameNetwork.ActivityType.ActivityType_ShareFriends);
        });
    }

    void OnTimeLineShare()
    {
        // SharePic runs as a coroutine on this panel, so deactivating the panel before it finishes
        // stops it, and no claim is sent.
        StartCoroutine(WXSdkManager.Instance.SharePic(WXSdkManager.WXSceneTimeline, var =>
        {
            if (var)
                OnActivityComplete(GameNetwork.ActivityType.ActivityType_ShareMoments);
        }));
    }

    void OnActivityRes(GameNetwork.Message msg, GameNetwork.ActivityType activity)
    {
        GameNetwork.S2C_Response_Activity recvMsg = msg as GameNetwork.S2C_Response_Activity;

        // Only success shows the reward, using the prop name from GiftType and the GiftNum from
        // ActivityDic. A repeated claim shows a completed notice, and other results stay silent.
        switch((GameNetwork.ActivityRequestResult)recvMsg.Result)
        {
            case GameNetwork.ActivityRequestResult.ActivityRequestResult_Success:

                AudioController.PlaySound(AudioClipPathManager.PGold);

                Activity res = RootData.ActivityDic[activity];
                MessageBox.ShowText("获得" + UGUIUtils.GetPropNameByType(res.GiftType) + ": " + res.GiftNum);
                break;

            case GameNetwork.ActivityRequestResult.ActivityRequestResult_Fail_Twice:
                MessageBox.ShowText("任务已完成！");
                break;

            case GameNetwork.ActivityRequestResult.ActivityRequestResult_Type_Error:
                break;

            default:
                break;
        }

        
    }

    void Close()
    {
        this.Disable();
    }
}
