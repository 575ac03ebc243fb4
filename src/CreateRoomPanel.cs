/*
 * Shows the red-three room-creation panel and turns the player's choices into a create-room
 * request. The nested Red3Setting reads the sliders and toggles, sends the request and handles the
 * direct reply. The room-info push goes to UpdateRoomData instead, which passes the for-others
 * flag into Red3Setting and, when the flag is set, offers to share the room. Red3Setting clears
 * that flag on every create, so the reply handler enters the play scene unless a push has set it
 * by the time the reply is handled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

// 创建房间面板
public class CreateRoomPanel : PlaneBase {
    private static string PrefabPath = "Prefab/Main/createRoomPanel";
    /// <summary>
    /// Unity's overloaded null check also treats a destroyed panel as missing, so Open then loads
    /// the prefab again.
    /// </summary>
    private static CreateRoomPanel instance = null;

    private GameObject panelClose;

    // 红三设置模块
    private GameObject red3Setting;
    //我的钻石数
    private Text myDiamond;

    // Red3Setting controller
    private Red3Setting red3_setting;


    public static CreateRoomPanel Open(Transform parent = null)
    {
        if (!instance)
        {
            // On the first open the panel is created from the prefab and Awake sets instance.
            // Later opens register the room-info push again, which Close removed, and reactivate
            // the hidden object, which replays the PlaneBase open animation.
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.AddRegistNotifyUpdateUICallback(GameNetwork.Msg_ID.S2C_SEND_ROOM_INFO_ID, instance.UpdateRoomData);
            instance.gameObject.SetActive(true);
        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UGUIUtils.Attach(this.gameObject, this);

        UGUIUtils.AddListenClick(panelClose, Close);

        // The room-info push is what flags a room as created for someone else. Close unregisters
        // it so a hidden panel no longer reacts, and Open registers it again.
        AddRegistNotifyUpdateUICallback(GameNetwork.Msg_ID.S2C_SEND_ROOM_INFO_ID, UpdateRoomData);

        // Built once per panel object, so reopening the panel reuses the same slider and toggle
        // positions.
        red3_setting = new Red3Setting(red3Setting);
        
        myDiamond.text = "我拥有的钻石数:  "+PlayerInfo.Diamond;
    }

    void Close()
    {
        RemoveRegistNotifyUpdateUICallback(GameNetwork.Msg_ID.S2C_SEND_ROOM_INFO_ID);
        this.Disable();
    }

    void UpdateRoomData(GameNetwork.Message msg)
    {
        GameNetwork.S2C_Send_Room_Info recv_msg = msg as GameNetwork.S2C_Send_Room_Info;
        bool isForOther = recv_msg.RoomInfo.IsCreateForOthers;
        GameNetwork.Game_Type gameType = (GameNetwork.Game_Type) recv_msg.RoomInfo.GameType;

        // Only the red-three type forwards the flag, but every type still reaches the share prompt
        // below.
        switch (gameType)
        {
            case GameNetwork.Game_Type.Game_Type_RedThree:
                red3_setting.IsForOther = isForOther;
                break;

            default:
                break;
        }

        // 代开的话则弹出分享提示框
        if(isForOther)
        {
            // D6 pads the room code to six digits, e.g. 4521 becomes 004521, which matches the six
            // slots JoinRoomPanel reads. The share runs only if the player confirms.
            MessageBox.ShowBox(string.Format("代开成功!\n【房号：{0}】\n 是否立即分享？\n<size=18>(该房间信息可在【我的房间】中查看)</size>", recv_msg.RoomInfo.RoomCode.ToString("D6")), 
                                () => ShareURL(recv_msg.RoomInfo));
        }
    }

    void ShareURL(Room_Basic_Info info)
    {
        // Example: RoomCode 4521, GameNum 8 and ShowOtherHandCardNum true give a text with 004521,
        // 8局 and the show-remaining-cards phrase.
        string tips = string.Format(" 房号【{0}】\n {1}局/{2}", info.RoomCode.ToString("D6"), info.GameNum.ToString(), info.ShowOtherHandCardNum ? "显示玩家剩余手牌" : "不显示玩家剩余手牌");
        WXSdkManager.Instance.ShareURL(tips, var =>
        {
            if (var)
                MessageBox.ShowText("分享成功");
            else
                MessageBox.ShowText("分享失败");
        });
    }

    // 红三设置模块
    public class Red3Setting
    {
        private GameObject model;

        private GameObject create;
        private GameObject guide;

        // 显示对手牌数
        private Toggle showHandCardNum;
        // 替换第二个房间
        private Toggle replaceCreateRoom;
        // 炸弹翻倍
        private Toggle bombDouble;
        // 局数
        private Text roundSliderValue;
        //消耗的钻石数
        private Text consumValue;
        //红三人数
        private Text playerSliderValue;
        // 局数Slider
        private Slider roundSlider;
        private Slider playerNumSlider;
        // 代开模式
        private bool isForOther;

        /// <summary>
        /// Attach runs first because create, guide and both sliders are used only after it.
        /// Listeners are added before the slider values are assigned, so a value change from those
        /// assignments can update the labels.
        /// </summary>
        public Red3Setting(GameObject obj)
        {
            model = obj;
            
            UGUIUtils.Attach(model, this);

            UGUIUtils.AddListenClick(create, OnCreateRoom, true);
            UGUIUtils.AddListenClick(guide, OnGuide, true);
            
            playerNumSlider.onValueChanged.AddListener(OnPlayerNumValueChanged);
            roundSlider.onValueChanged.AddListener(OnRoundValueChanged);
            roundSlider.minValue = 0;
            // The round slider indexes RedThreeCostList directly, e.g. three cost entries give
            // positions 0 to 2. Both OnRoundValueChanged and OnCreateRoom cast its value to that
            // index.
            roundSlider.maxValue = RootData.RedThreeCostList.Count - 1;
            roundSlider.value = roundSlider.minValue;
            playerNumSlider.value = playerNumSlider.minValue;
        }


        public bool IsForOther
        {
            set { isForOther = value; }
        }

        void OnRoundValueChanged(float value)
        {
            // Example: value 1 selects the second cost entry, whose GameNum fills the round label
            // and whose DiamondCost fills the cost label.
            RedThreeCost info = RootData.RedThreeCostList[(int) value];
            roundSliderValue.text = info.GameNum.ToString();
            consumValue.text = "(消耗钻石x" + info.DiamondCost +")";
        }

        void OnPlayerNumValueChanged(float value)
        {
            playerSliderValue.text = ((int) value).ToString();
        }

        void OnCreateRoom()
        {
            // The wait mask shown here is closed at the end of CreateRoomHandlerResult, whatever
            // the result.
            WaitRelevant.WaitMsg("正在开房间，请稍等");

            // Cleared before each request, so the reply handler skips the scene change only if a
            // room-info push sets the flag again in the meantime.
            isForOther = false;

            QueryAssmbly.C2S_Create_Room(replaceCreateRoom.isOn,
                GameNetwork.Game_Type.Game_Type_RedThree, 5, (int) RootData.RedThreeCostList[(int) roundSlider.value].GameNum,
                showHandCardNum.isOn, bombDouble.isOn, CreateRoomHandlerResult);
        }

        void CreateRoomHandlerResult(GameNetwork.Message message)
        {
            GameNetwork.S2C_Response_Create_Room recvMsg = message as GameNetwork.S2C_Response_Create_Room;

            // On success the play scene loads unless the room was made for someone else, where
            // UpdateRoomData's share prompt takes over. A diamond shortfall offers the store, and
            // any other result shows a generic failure text.
            switch((GameNetwork.Room_Create_Result)recvMsg.Result)
            {
                case GameNetwork.Room_Create_Result.Room_Create_Result_Success:
                    if(!isForOther)
                        // 开房间成功，进入游戏
                        MaskAnim.ShowMask(false, 0, () => { UGUIUtils.LoadScene(Scene.SCENE_PLAY); });
                    break;

                case GameNetwork.Room_Create_Result.Room_Create_Result_Fail_Role_Diamond:
                    MessageBox.ShowBox("钻石不足！是否去购买?", () => UGUIUtils.OpenGameStore(Main.instance.Level2));
                    break;

                default:
                    MessageBox.ShowText("创建房间失败!");
                    break;
            }

            WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
        }

        void OnGuide()
        {
            GameRulesPanel.Open(GameNetwork.Game_Type.Game_Type_RedThree, Main.instance.Level2);
        }
    }
}
