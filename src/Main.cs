/*
 * Drives the lobby scene. Start binds fields and button handlers, registers network callbacks,
 * loads the avatar and plays the mask animation; when that animation completes, it checks for an
 * unfinished room and starts the notice ticker. Notices run as two coroutines:
 * ShowServerNotifiction polls every frame and starts or interrupts ShowNativeNotifiction, and the
 * shared cort field marks whether a round is running. The nested SelectRoom handles gold-room
 * choice, and ChangeUI swaps it in for the middle panel. In both room flows, the move to the play
 * scene is triggered by the room-players notification, not by the join reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using GameNetwork;
using UnityEngine.EventSystems;
using System.Linq;

public class Main : SceneBase
{
    public static Main instance;

    private GameObject back; //返回
    private GameObject leavel; //离开

    private GameObject authentication; //实名认证
    private GameObject goldRecharge; //购买金币
    private GameObject diamondRecharge; //购买钻石
    private GameObject roomCreate; //创建房间
    private GameObject roomJoin; //加入房间
    private GameObject report; //报表
    private GameObject gifts; //礼包
    private GameObject settings; //设置
    private GameObject more; //更多
    private GameObject notifictionBg; //公告

    private Image playerIcon; //玩家头像
    private Text playerName; //玩家姓名
    private Text playerID; //玩家ID
    private Text goldNum; //金币数量
    private Text diamondNum; //钻石数量
    private Text notifictionContent; //公告内容

    private GameObject mid; //中间和房间UI
    private GameObject top;
    private GameObject down;
    private GameObject select_rooms;
    private GameObject redThreeGoldRoom;

    /// <summary>
    /// Parent for every secondary panel opened here; SelectRoom reaches it through Level2 to open
    /// the store.
    /// </summary>
    private Transform level2; //二级界面显示区域
    private SelectRoom selectRoom;
    /// <summary>
    /// Running notice round, or null when none runs.
    /// </summary>
    private Coroutine cort;
    public Transform Level2
    {
        get { return level2; }
    }

    void Start()
    {
        instance = this;
        UGUIUtils.Attach(gameObject, this);

        UGUIUtils.AddListenClick(playerIcon.gameObject, OnPlayerInfo);
        UGUIUtils.AddListenClick(leavel, OnLeavel);
        UGUIUtils.AddListenClick(authentication, OnAuthentication);
        UGUIUtils.AddListenClick(goldRecharge, OnGoldRecharge);
        UGUIUtils.AddListenClick(diamondRecharge, OnDiamondRecharge);
        UGUIUtils.AddListenClick(roomCreate, OnCreateRoom);
        UGUIUtils.AddListenClick(roomJoin, OnJoinRoom);
        UGUIUtils.AddListenClick(report, OnReport);
        UGUIUtils.AddListenClick(gifts, OnGifts);
        UGUIUtils.AddListenClick(settings, OnSettings);
        UGUIUtils.AddListenClick(more, OnMore);
        UGUIUtils.AddListenClick(back, OnBack);
        UGUIUtils.AddListenClick(redThreeGoldRoom, () => { OnJoinGoldRoom(Game_Type.Game_Type_RedThree); });

        Network.Instance.RegistNetWorkReStoreCallback(Scene.SCENE_MAIN, ReConnectNetworkCallback);
        // Registered through SceneBase so OnDestroy removes it.
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_REFRESH_SINGLE_ROLE_DATA_ID, UpdateRoleSingleData);

        UGUIUtils.GetPlayerIcon(PlayerInfo.RoleID, PlayerInfo.MyHeadIconUrl, PlayerInfo.Gender, (var) => { playerIcon.overrideSprite = var; });
        PlayerInfo.CurScene = Scene.SCENE_MAIN;
        notifictionBg.SetActive(false);
        select_rooms.SetActive(false);
        back.SetActive(false);
        // Room recovery and the notice ticker wait for the mask's completion callback, while Init
        // fills the labels at once.
        PlayMaskAnim();
        Init();
    }

    void PlayMaskAnim()
    {
        MaskAnim.ShowMask(true, 0.5f, () => {
            CheckRoomCode();
            StartCoroutine(ShowServerNotifiction());
        });
    }

    /// <summary>
    /// Plays one round over notis. Each notice starts at x = 600 and scrolls left at 100 units per
    /// second until it is its own width past zero, then pauses 2 seconds. With width 300 that is
    /// 900 units, about 9 seconds. An empty list just hides the banner. Every round then hides the
    /// banner and keeps cort set for 20 more seconds, so no new round starts in that gap.
    /// </summary>
    private IEnumerator ShowNativeNotifiction(List<string> notis)
    {
        notifictionBg.SetActive(notis.Count > 0);
        foreach (var content in notis)
        {
            var rectt = notifictionContent.rectTransform;
            var pos = rectt.anchoredPosition3D;
            pos.x = 600f;
            rectt.anchoredPosition3D = pos;
            notifictionContent.text = content;
            // One frame lets the width read next reflect the new text.
            yield return null;
            var width = rectt.sizeDelta.x;
            while (true)
            {
                // Without the x < 0 test, a text narrower than 600 would stop at once, because its
                // starting x already exceeds its width.
                if (rectt.anchoredPosition.x < 0f)//show complate
                {
                    if (Mathf.Abs(rectt.anchoredPosition.x) > width)//hide complate
                        break;
                }
                // pos is a local copy, so it must be written back each frame.
                pos.x -= 100f * Time.deltaTime;
                notifictionContent.rectTransform.anchoredPosition3D = pos;
                yield return null;
            }
            yield return new WaitForSeconds(2f);
        }
        yield return new WaitForSeconds(2f);
        notifictionBg.SetActive(false);
        yield return new WaitForSeconds(20f);
        cort = null;
    }

    private IEnumerator ShowServerNotifiction()
    {
        yield return new WaitForSeconds(2f);
        do
        {
            List<string> notis = SystemNotify.GetNotifiction();
            // With no server notices, the RootData notices are used and a running round continues;
            // server notices stop the running round and replace it.
            if (notis.Count <= 0)
                notis.AddRange(RootData.Notifictions);
            else if (cort != null)
            {
                StopCoroutine(cort);
	            cort = null;
            }
            // Starts a round only when none is running, including during the 20-second hold.
            if (cort == null)
                cort = StartCoroutine(ShowNativeNotifiction(notis));
            yield return null;
        } while (true);
    }

    void AddNotifiction(Message msg)
    {
    }

    /// <summary>
    /// With a stored room code, asks the server to rejoin that room; otherwise checks unfinished
    /// payment orders. A success reply needs no action, because the room-players notification
    /// starts EnterRoom; a missing room closes the wait message.
    /// </summary>
    void CheckRoomCode()
    {
        if (PlayerInfo.InRoomCode != 0)
        {
            WaitRelevant.WaitMsg("正在找回您的队友,请稍等...", true);
            AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_ROOM_PLAYERS_ID, (Message var) => {
                StartCoroutine(EnterRoom());
            });
            QueryAssmbly.C2S_Re_In_Room(PlayerInfo.InRoomCode, (var) => {
                S2C_Response_Re_In_Room msg = var as S2C_Response_Re_In_Room;
                switch ((Re_In_Room_Result)msg.Result)
                {
                    case Re_In_Room_Result.Re_In_Room_Result_Success:
                        break;
                    case Re_In_Room_Result.Re_In_Room_Result_Fail_Room_Not_Exist:
                        {
                            MessageBox.ShowText("房间已结束!");
                            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                        }
                        break;
                }
            });
        }
        else
        {
            PaymentInfo.Instance.CheckNonDoneOreder();
        }
    }

    /// <summary>
    /// Sends a reconnect-type login with the stored credentials and ignores the reply.
    /// </summary>
    void ReConnectNetworkCallback()
    {
        QueryAssmbly.C2S_Login(Login_Type.eReconnectLogin, PlayerInfo.Password, PlayerInfo.UUID, PlayerInfo.LoginPlatform, (var) => { });
    }

    private IEnumerator EnterRoom()
    {
        // The wait message closes right after EnterPlayRoom, while the scene load itself waits for
        // the mask callback.
        yield return new WaitForSeconds(3f);
        EnterPlayRoom();
        WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
    }

    void Init()
    {
        playerName.text = UGUIUtils.GetNickNameByGender(PlayerInfo.NickName, PlayerInfo.Gender);
        playerID.text = "游戏ID: " + PlayerInfo.RoleID;

        UpdateRoleSingleData(null);
    }

    /// <summary>
    /// Both labels always refresh from PlayerInfo. Init passes null only to fill them. A real
    /// message also pulses the label that changed, scaling it to 1.2 over 0.2 seconds and back over
    /// 0.1; other data types get no animation.
    /// </summary>
    private void UpdateRoleSingleData(Message msg)
    {
        goldNum.text = PlayerInfo.Money.ToString();
        diamondNum.text = PlayerInfo.Diamond.ToString();

        if (msg == null)
            return;

        var data = msg as S2C_Refresh_Single_Role_Data;
        switch ((Single_Role_Data_Type)data.DataType)
        {
            case Single_Role_Data_Type.Single_Type_Money:
                {
                    DOTween.Sequence()
                        .Append(goldNum.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.2f))
                        .Append(goldNum.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
                }
                break;
            case Single_Role_Data_Type.Single_Type_Diamond:
                {
                    DOTween.Sequence()
                        .Append(diamondNum.transform.DOScale(new Vector3(1.2f, 1.2f, 1f), 0.2f))
                        .Append(diamondNum.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f));
                }
                break;
        }
    }

    void EnterPlayRoom()
    {
        MaskAnim.ShowMask(false,0f ,()=> { UGUIUtils.LoadScene(Scene.SCENE_PLAY); });       
    }

    /// <summary>
    /// Only RedThree is accepted. The callback registered here enters the play scene after a
    /// successful join. SelectRoom is built on first use and reused, and Refresh reloads its levels
    /// on every call.
    /// </summary>
    void OnJoinGoldRoom(Game_Type type)
    {
        if (type != Game_Type.Game_Type_RedThree)
        {
            MessageBox.ShowText("请求出错，未知的游戏类型！");
            return;
        }
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_ROOM_PLAYERS_ID, (var) => { EnterPlayRoom(); });
        if (selectRoom == null)
            selectRoom = new SelectRoom(select_rooms);
        selectRoom.Refresh(type);
        ChangeUI(true);
    }

    void OnLeavel()
    {
        MessageBox.ShowBox("是否退出游戏？", () =>
        {
            Application.Quit();
        });
    }

    void OnPlayerInfo()
    {
        PlayerInfoPanel.Open(PlayerInfo.NickName, PlayerInfo.RoleID, Network.Instance.GetClientIP(), PlayerInfo.MyHeadIconUrl,PlayerInfo.Gender,  level2);
    }

    void OnAuthentication()
    {
        AuthenticationPanel.Open(level2);
    }

    void OnGoldRecharge()
    {
        UGUIUtils.OpenGameStore(level2);
    }

    void OnDiamondRecharge()
    {
        UGUIUtils.OpenGameStore(level2);
    }

    void OnCreateRoom()
    {
        CreateRoomPanel.Open(level2);
    }

    void OnJoinRoom()
    {
        JoinRoomPanel.Open(level2);
    }

    void OnReport()
    {
        RoomInfoPanel.Open(level2);
    }

    void OnGifts()
    {
        GiftPanel.Open(level2);
    }

    void OnSettings()
    {
        SettingPanel.Open(level2);
    }

    void OnMore()
    {
        Application.OpenURL("http://www.cardgame.example/game_rule_intro");
    }

    void OnBack()
    {
        ChangeUI(false);
    }

    /// <summary>
    /// Crossfades between the middle panel and the room list. The outgoing group is forced visible
    /// and the incoming one invisible. The outgoing group fades out over 0.5 seconds, is
    /// deactivated, and then the incoming group is activated and fades in over 0.2 seconds.
    /// </summary>
    void ChangeUI(bool openRoom)
    {
        mid.GetComponent<CanvasGroup>().alpha = openRoom ? 1 : 0;
        select_rooms.GetComponent<CanvasGroup>().alpha = openRoom ? 0 : 1;
        leavel.SetActive(!openRoom);
        back.SetActive(openRoom);
        if (openRoom)
        {
            mid.GetComponent<CanvasGroup>().DOFade(0, 0.5f).onComplete = () =>
            {
                mid.SetActive(false);
                select_rooms.SetActive(true);
                select_rooms.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            };
        }
        else
        {
            select_rooms.GetComponent<CanvasGroup>().DOFade(0, 0.5f).onComplete = () =>
            {
                select_rooms.SetActive(false);
                mid.SetActive(true);
                mid.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
            };
        }

        // The top bar moves up 80 and the bottom bar down 70 over 0.35 seconds, and both return
        // starting at 0.5 seconds. The relative moves cancel out, and the return overlaps the
        // panel swap.
        DOTween.Sequence().Append(top.transform.DOBlendableLocalMoveBy(new Vector3(0, 80), 0.35f)).Insert(0.5f, top.transform.DOBlendableLocalMoveBy(new Vector3(0, -80), 0.35f));
        DOTween.Sequence().Append(down.transform.DOBlendableLocalMoveBy(new Vector3(0, -70), 0.35f)).Insert(0.5f, down.transform.DOBlendableLocalMoveBy(new Vector3(0, 70), 0.35f));
    }

    /// <summary>
    /// Level buttons sit at indices 0 to 2 in Levels, and all buttons act on the game type set by
    /// the last Refresh.
    /// </summary>
    public class SelectRoom
    {
        GameObject model;
        GameObject level1;
        GameObject level2;
        GameObject level3;
        GameObject quickStart;
        Text cardType;
        Game_Type gameType;
        List<GameObject> Levels = new List<GameObject>();
        GeneralData data;

        public SelectRoom(GameObject obj)
        {
            model = obj;
            UGUIUtils.Attach(model, this);
            UGUIUtils.AddListenClick(quickStart, OnQuickStart);
            // These lambdas read data at click time, so they use whatever GeneralData the latest
            // Refresh loaded.
            UGUIUtils.AddListenClick(level1, () => { OnEnterRoom(data.Rate1, data.Condition1); });
            UGUIUtils.AddListenClick(level2, () => { OnEnterRoom(data.Rate2, data.Condition2); });
            UGUIUtils.AddListenClick(level3, () => { OnEnterRoom(data.Rate3, data.Condition3); });
            Levels.Add(level1);
            Levels.Add(level2);
            Levels.Add(level3);
        }

        //房间gameType 对应的场次信息
        public void Refresh(Game_Type type)
        {
            gameType = type;
            data = RootData.GeneralDataDic[type];
            cardType.text = data.GameName;
            // All levels are hidden first, so only the listed ones show; an entry with index below
            // 0 or above 2 is ignored.
            foreach (var item in Levels)
            {
                item.SetActive(false);
            }
            List<RootData.GoldRoomInfo> roomrate = RootData.GoldOpenRoomDic[gameType];
            roomrate.ForEach(r =>
            {
                if (r.index >= 0 && r.index <= (Levels.Count - 1))
                {
                    var roomLevel = Levels[r.index];
                    roomLevel.SetActive(true);
                    var rate = roomLevel.transform.Find("rate");
                    var description = roomLevel.transform.Find("description");
                    if (rate != null)
                    {
                        rate.GetComponent<Text>().text = "倍率：" + r.rate;
                    }
                    if (description != null)
                    {
                        description.GetComponent<Text>().text = r.description;
                    }
                } 
            });
        }

        /// <summary>
        /// The local money check can pass while the server still replies that money is short.
        /// Success needs no handling here, because OnJoinGoldRoom's callback enters the room.
        /// </summary>
        void OnEnterRoom(uint rate, uint condition)
        {
            if (condition > PlayerInfo.Money)
            {
                MessageBox.ShowBox("金币不足，是否需要购买金币?", () => { UGUIUtils.OpenGameStore(Main.instance.Level2); });
                return;
            }
            QueryAssmbly.C2S_Join_Gold_Room(gameType, rate, (var) =>
            {
                S2C_Response_Join_Gold_Room msg = var as S2C_Response_Join_Gold_Room;
                switch ((Join_Gold_Room_Result)msg.Result)
                {
                    case Join_Gold_Room_Result.Join_Gold_Room_Result_Success:
                        {

                        }
                        break;
                    case Join_Gold_Room_Result.Join_Gold_Room_Result_Fail_Money_Not_Enough:
                        {
                            MessageBox.ShowBox("金币不足，是否需要购买金币?", () => { UGUIUtils.OpenGameStore(Main.instance.Level2); });
                        }
                        break;
                    default:
                        {
                            MessageBox.ShowText("加入房间失败！");
                        }
                        break;
                }
            });
        }

        /// <summary>
        /// Joins the first entry, in list order, whose condition the player's money meets. For
        /// example, with conditions 1000 and 5000 and 3000 gold, the 1000 entry is used. Unlike the
        /// level buttons, it takes rate and condition from GoldRoomInfo.
        /// </summary>
        void OnQuickStart()
        {
            List<RootData.GoldRoomInfo> roomrate = RootData.GoldOpenRoomDic[gameType];
            foreach (var item in roomrate)
            {
                if (item.condition <= PlayerInfo.Money)
                {
                    OnEnterRoom(item.rate, item.condition);
                    return;
                }
            }
            MessageBox.ShowBox("金币不足，是否需要购买金币?", () => { UGUIUtils.OpenGameStore(Main.instance.Level2); });
        }
    }
}
