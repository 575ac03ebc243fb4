/*
 * Runs the table scene for a card game room, from seating and readiness through dealing, the
 * reveal phase, playing tricks and end-of-game results. Button handlers send requests through
 * QueryAssmbly, and server notifications are registered in Start. Most handlers only record data
 * and set gameState, and Update then does the matching UI work once per state and parks the
 * machine in STATE_WAIT. Each seat's avatar, timer, played cards and chat are drawn by a nested
 * PlayerSampleInfo indexed by game position. Each card in the local hand is a nested
 * CardRedThreeSampleInfo whose raise or lower toggle reports back through a static callback, so
 * the room can re-check which buttons may be pressed.
 */
using GameNetwork;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RedThreeRoom : SceneBase
{

    /// <summary>
    /// Set in Awake to the most recently awoken room, so other code can reach the live scene
    /// without a reference.
    /// </summary>
    public static RedThreeRoom Instance = null;

    private Text roomCode, firstOutCard, round, bombNum,nowTime;
    private Image playBg;
    /// <summary>
    /// Three table backgrounds loaded in InitUI from bg0 to bg2; bgIndex selects the one shown.
    /// </summary>
    private Sprite[] bgs = new Sprite[3];

    /// <summary>
    /// Seat views indexed by game position. Slot 0 starts as myInfo, and in five-player rooms the
    /// list is re-sorted by UGUIUtils.SortByGamePos around the local player's position.
    /// </summary>
    private List<GameObject> curRoomPlayerPos = new List<GameObject>();


    private GameObject rightActionSwitch;
    private GameObject dismissRoom, setting, back, changeDeskskin, chat, chatYY, inviteFriend;
    private GameObject prepareState, alreadyPrepare, startGame;
    private GameObject waitAnimation, whiterMask, grayMask;
    private GameObject autoOutCard, showThree, notShowThree, surrender, outCard, pass, outCardTips, immediatelyShare;

    private Animator bombAnim;

    private GameObject myInfo, cardModel;

    private int bgIndex = 0;
    private bool actionOpen = false;
    private Sequence actionSequence;
    private Tweener actionSwitch;

    /// <summary>
    /// The local player's card views in display order. They are sorted once at deal time, and later
    /// removals keep the remaining order, so GetPopCard and the autoplay lead depend on this
    /// ordering.
    /// </summary>
    private List<CardRedThreeSampleInfo> handCards = new List<CardRedThreeSampleInfo>();

    /// <summary>
    /// One entry per seat, sized to PlayerNum and indexed by GamePosition; a slot stays null until
    /// someone sits there and becomes null again on leave.
    /// </summary>
    private PlayerSampleInfo[] inGamePlayers;
    private PlayerSampleInfo mySampleInfo;
    private static bool mouseDown = false;

    /// <summary>
    /// Update drives these states. INIT and single-step states do their work for one frame and then
    /// move on, usually to STATE_WAIT. The ANIMING and END deal states and STATE_OUT_CARD_END do
    /// nothing in Update and only mark progress for coroutines.
    /// </summary>
    public enum GameState
    {
        STATE_RESET_GAME,
        STATE_DEAL_CARD_INIT,
        STATE_DEAL_CARD_START,
        STATE_DEAL_CARD_ANIMING,
        STATE_DEAL_CARD_END,

        STATE_RERAISE_INIT,
        STATE_RERAISE,
        STATE_RERAISE_END,

        STATE_OUT_CARD_INIT,
        STATE_OUT_CARD,
        STATE_OUT_CARD_END,

        STATE_GAME_END,
        STATE_ROOM_END,
        STATE_LEAVE_ROOM,
        STATE_WAIT,

        NONE
    }

    /// <summary>
    /// Public setter used by callbacks to request a state change, such as STATE_LEAVE_ROOM, that
    /// Update carries out on its next frame.
    /// </summary>
    public GameState GState { get { return gameState; } set { gameState = value; } }

    private GameState gameState = GameState.NONE;
    /// <summary>
    /// Seat of the player whose turn it is, in either the reveal or the play phase. SetOutCardHeap
    /// also reads its old value to know which heaps to clear.
    /// </summary>
    private uint curOperaterGamePos = 0;//当前出牌玩家座位号
    private bool isFirstOutCard = false;//是否是首出
    private List<List<byte>> TipOutCards = new List<List<byte>>();//提示出牌
    private int tipIndex = 0;//提示索引
    private bool isAutoOutCard = false;//是否自动出牌
    /// <summary>
    /// Set once a game has started, either on dealing or on rejoining after the first game.
    /// OnDismissRoom uses it to choose between a vote and a plain dismiss or leave.
    /// </summary>
    private bool isStarGame = false;//表示是否已经开始第二局游戏

    private void Awake()
    {
        // Assigned in Awake so Instance exists before any Start method runs.
        Instance = this;
    }
    // Use this for initialization
    void Start ()
    {
        // Attach has to run first, because the GameObject fields used by every listener below are
        // null until it fills them.
        UGUIUtils.Attach(this.gameObject, this);
        UGUIUtils.AddListenClick(dismissRoom, OnDismissRoom);
        UGUIUtils.AddListenClick(setting, OnSetting);
        UGUIUtils.AddListenClick(back, OnBack);
        UGUIUtils.AddListenClick(changeDeskskin, OnChangeDeskSkin);
        UGUIUtils.AddListenClick(chat, OnChat);
        UGUIUtils.AddListenPointDown(chatYY, OnStartRecoder);
        UGUIUtils.AddListenPointUp(chatYY, OnStopRecoder);
        UGUIUtils.AddListenClick(inviteFriend, OnInviteFriend);
        UGUIUtils.AddListenClick(immediatelyShare, OnImmdiatelyShare);

        // The ready button is registered with an extra false flag, unlike the other buttons.
        UGUIUtils.AddListenClick(prepareState.gameObject, OnPrepareState,false);
        UGUIUtils.AddListenClick(rightActionSwitch, OnPopAction);
        UGUIUtils.AddListenClick(startGame,OnStartGame);
        
        //出牌 左侧工具条
        UGUIUtils.AddListenClick(outCard, OnOutCard);
        UGUIUtils.AddListenClick(pass, OnPass);
        UGUIUtils.AddListenClick(outCardTips, OnOutCardTip);
        UGUIUtils.AddListenClick(autoOutCard, OnAutoOutCard);
        UGUIUtils.AddListenClick(showThree, delegate { this.OnReraise(true); } );
        UGUIUtils.AddListenClick(notShowThree, delegate { this.OnReraise(false); } );
        UGUIUtils.AddListenClick(surrender, OnSurrender);


        // Registration comes before InitPlayerInfo so that seat and game updates arriving once the
        // scene is live reach these handlers.
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_ROOM_PLAYERS_ID, RefreshPlayer);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_RELOGIN_GAME_INFO_ID, ReLoginGameInfo);

        //房间相关的消息通知
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_DISMISS_ROOM_ID, RoomDismissNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_JOIN_ID, PlayerJoinNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_LEAVE_ROOM_ID, PlayerLeaveNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_ROOM_READY_ID, PlayerReadyNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_CAN_START_GAME_ID, ALlPlayerAlreadyReadyNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_ROOM_GAME_START_ID, GameStartNotify);

        // Online and offline notifications share one handler, because RefreshOffline redraws every
        // seat from its stored online flag.
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_ONLINE_ID, PlayerOfflineNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_OFFLINE_ID, PlayerOfflineNotify);

        //红三张游戏相关的消息通知
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_HAND_CARD_ID, PlayerHandCardNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_HEART5_DIAMOND3_ID, Heart5Diamond3Notify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_RERAISE_ID, PlayerReraiseNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_OTHER_RERAISE_ID, OtherPlayerReraiseNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAY_CARD_ID, PlayerOutCardNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_OTHER_PLAY_CARD_ID, OtherPlayerOutCardNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_HEART_3_OUT_ID, OtherPlayerOutHeartCardNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_PLAYER_WITHOUT_HAND_CARD_ID, WithOutHandCardNotify);


        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_NOTIFY_CHAT_ID, PlayerChatNotify);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_DISMISS_ROOM_VOTE_ID, DismissRoomVote);

        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_GAME_RESULT_ID, GameEndNotify);
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_SEND_ROOM_END_ID, RoomEndNotify);

        // Registered per scene, so a restored connection calls ReConnectNetWorkCallback only while
        // this play scene is registered.
        Network.Instance.RegistNetWorkReStoreCallback(Scene.SCENE_PLAY, ReConnectNetWorkCallback);

        PlayMaskAnim();
        InitUI();
        InitPlayerInfo();
    }

    private void PlayMaskAnim()
    {
        // The rejoin request is sent only after the mask finishes showing, and only if a room code
        // is still stored. A nonzero InRoomCode here means the client is rejoining a game already
        // in progress.
        MaskAnim.ShowMask(true,0.2f, delegate
        {
            if (PlayerInfo.InRoomCode != 0)
            {
                ReInGame();
            }
        });
    }

    /// <summary>
    /// Stops the music and wipes the stored room so later scenes see no active room. It then stops
    /// each seat's coroutines and loads the main scene once the mask closes.
    /// </summary>
    private void LeaveRoom()
    {
        AudioController.StopBGMSound();
        PlayerInfo.InRoomCode = 0;
        PlayerInfo.roomData.ClearRoomData();
        foreach(PlayerSampleInfo player in inGamePlayers)
        {
            if (player != null)
            {
                player.Close();
            }
        }
        MaskAnim.ShowMask(false,0,delegate
        {
            UGUIUtils.LoadScene(Scene.SCENE_MAIN);
        });
    }

    private void InitUI()
    {
        // The bomb counter is hidden only in score rooms that do not double on bombs; gold rooms
        // always show it.
        if (!PlayerInfo.roomData.IsScore || (PlayerInfo.roomData.IsScore && PlayerInfo.roomData.IsBombDouble))
        {
            bombNum.gameObject.SetActive(true);
        }
        else
        {
            bombNum.gameObject.SetActive(false);
        }

        if (PlayerInfo.roomData.IsScore)
        {//积分场
            // D6 zero-pads the code to six digits, for example 1234 is shown as 001234.
            roomCode.text = "房号: " + PlayerInfo.roomData.RoomCode.ToString("D6");
        }
        else
        {//金币场
            roomCode.text = "倍率: " + PlayerInfo.roomData.Rate.ToString();
        }
        bombNum.text = "炸弹数: " + PlayerInfo.roomData.BombNum.ToString();
        round.text = string.Format("局数: {0}/{1}", PlayerInfo.roomData.CurGameNum,PlayerInfo.roomData.GameNum);
        for (int i = 0; i < 3; i++)
        {
            bgs[i] = UGUIUtils.Load<Sprite>("Image/Play/RedThree/bg" + i);
        }
        playBg.sprite = bgs[bgIndex];
        StartCoroutine(UpdateTime());
    }

    /// <summary>
    /// Rewrites the clock text every frame with no end condition, so the coroutine runs until this
    /// component's coroutines stop.
    /// </summary>
    private IEnumerator UpdateTime()
    {
        while (true)
        {
            nowTime.text = DateTime.Now.ToString("HH:mm");
            yield return null;
        }
    }

    private void InitPlayerInfo()
    {
        //初始化页面
        curRoomPlayerPos.Add(myInfo);
        // Only five-player rooms add extra seats. They come from a prefab whose children are
        // hidden until a player object is built on them, and are then reordered so each seat index
        // matches a game position.
        if (PlayerInfo.roomData.PlayerNum == 5)
        {
            GameObject fivePlayerPos = UGUIUtils.LoadPrefab("Prefab/Play/RedThree/fivePlayerPos", myInfo.transform.parent);
            for (int i = 0; i < fivePlayerPos.transform.childCount; i ++)
            {
                Transform t = fivePlayerPos.transform.GetChild(i);
                t.gameObject.SetActive(false);
                curRoomPlayerPos.Add(t.gameObject);
            }
            curRoomPlayerPos = UGUIUtils.SortByGamePos(PlayerInfo.roomData.MyGamePosition, curRoomPlayerPos);
        }

        inGamePlayers = new PlayerSampleInfo[PlayerInfo.roomData.PlayerNum];
        // Draws the players already known to the room data, which also sets mySampleInfo and the
        // ready buttons.
        RefreshPlayer(PlayerInfo.roomData.GetCurAllPlayer());
    }

    /// <summary>
    /// Creates a seat view the first time a GamePosition is seen and refreshes it on every call, so
    /// a new seat is refreshed twice. Entries that are null in the array are skipped.
    /// </summary>
    private void RefreshPlayer(Room_Player_Info[] ps)
    {
        foreach (Room_Player_Info player in ps)
        {
            if (player != null)
            {
                if (inGamePlayers[player.GamePosition] == null)
                {
                    AudioController.PlaySound(AudioClipPathManager.PUserEnter);
                    inGamePlayers[player.GamePosition] = new PlayerSampleInfo(curRoomPlayerPos[player.GamePosition], this.transform);
                    inGamePlayers[player.GamePosition].Refresh(player);
                }
                inGamePlayers[player.GamePosition].Refresh(player);

            }
        }
        // Requires that the local player's seat is filled by this point, because the next lines
        // read mySampleInfo.IsReady.
        mySampleInfo = inGamePlayers[PlayerInfo.roomData.MyGamePosition];
        //处理准备状态的显示
        prepareState.SetActive(!mySampleInfo.IsReady);
        alreadyPrepare.SetActive(mySampleInfo.IsReady);
    }

    #region UI处理
    /// <summary>
    /// The first click builds the slide-out tweens, and they start playing under DOTween's default
    /// autoplay. Autokill is turned off so later clicks can reverse and replay the same tweens
    /// instead of rebuilding them. actionOpen flips after each branch, so it matches the direction
    /// just played.
    /// </summary>
    private void OnPopAction()
    {
        if (actionSequence == null)
        {
            float anTime = 0.2f;
            // The three buttons slide to x = -148, -74 and 0, each starting 0.1 s after the one
            // before, since anTime * n - 0.1n gives 0, 0.1 and 0.2 s.
            actionSequence = DOTween.Sequence()
                .Append(changeDeskskin.transform.DOLocalMoveX(-148, anTime))
                .Insert(anTime * 1 - 0.1f, dismissRoom.transform.DOLocalMoveX(-74, anTime))
                .Insert(anTime * 2 - 0.2f, setting.transform.DOLocalMoveX(0, anTime));
            actionSequence.SetAutoKill(false);
            actionSwitch = rightActionSwitch.transform.DORotate(Vector3.zero, anTime);
            actionSwitch.SetAutoKill(false);
        }
        else if (actionOpen)
        {
            actionSwitch.PlayBackwards();
            actionSequence.PlayBackwards();
        }
        else
        {
            actionSwitch.PlayForward();
            actionSequence.PlayForward();
        }

        actionOpen = !actionOpen;
    }

    private void OnSetting()
    {
        SettingPanel.Open(this.transform);
    }

    private void OnBack()
    {
        OnDismissRoom();
    }
    /// <summary>
    /// Draws random indices from 0 to 2 until one differs from the current background, so the skin
    /// always changes; with three choices each draw succeeds two times in three.
    /// </summary>
    private void OnChangeDeskSkin()
    {
        while (true)
        {
            int index = UnityEngine.Random.Range(0, 3);
            if (index != bgIndex)
            {
                bgIndex = index;
                break;
            }
        }
        playBg.sprite = bgs[bgIndex];
    }

    private void OnChat()
    {
        ChatPanel.Open(this.transform);
    }

    private void OnStartRecoder()
    {
        RecoderPanel.StartRecoder(this.transform);
    }

    private void OnStopRecoder()
    {
        RecoderPanel.StopRecoder();
    }

    private void OnInviteFriend()
    {
        if (PlayerInfo.roomData.IsScore)
        {
            // Score-room invites list the six-digit room code, the number of games and whether
            // other players' remaining card counts are shown. Gold rooms send a fixed line
            // instead.
            string share = string.Format(" 房号【{0}】\n {1}局/{2}", PlayerInfo.roomData.RoomCode.ToString("D6"),PlayerInfo.roomData.GameNum.ToString(), PlayerInfo.roomData.ShowOtherHandCardNum ? "显示玩家剩余手牌" : "不显示玩家剩余手牌");
            WXSdkManager.Instance.ShareURL(share, null);
        }
        else
        {
            string share = "我正在金币场中酣战！你也快来吧！";
            WXSdkManager.Instance.ShareURL(share, null);
        }
    }

    private void OnImmdiatelyShare()
    {
        StartCoroutine(WXSdkManager.Instance.SharePic(WXSdkManager.WXSceneSession));
    }

    /// <summary>
    /// In score rooms, a game in progress can only be dismissed by vote, and before the start only
    /// the creator may dismiss. Everyone else, and every player in gold rooms, is offered a leave
    /// request instead.
    /// </summary>
    private void OnDismissRoom()
    {
        if (PlayerInfo.roomData.IsScore)
        {
            if (isStarGame)
            {
                MessageBox.ShowBox("游戏已经开始！是否需要发起投票解散该房间?", delegate
                {
                    QueryAssmbly.C2S_Dismiss_Room(Room_Dismiss_Reason.Room_Dismiss_Reason_Normal, PlayerInfo.roomData.RoomCode, DismissRoomResponse);
                });
            }
            else
            {
                if (PlayerInfo.roomData.CreateRoleID == PlayerInfo.RoleID)
                {
                    MessageBox.ShowBox("您确定要解散房间吗?", delegate
                    {
                        QueryAssmbly.C2S_Dismiss_Room(Room_Dismiss_Reason.Room_Dismiss_Reason_Normal, PlayerInfo.roomData.RoomCode, DismissRoomResponse);
                    });
                }
                else
                {
                    MessageBox.ShowBox("您确定要退出房间吗?", delegate
                    {
                        QueryAssmbly.C2S_Leave_Room(PlayerInfo.roomData.RoomCode, Leave_Room_Reason.Leave_Room_Reason_Leave, LeaveRoomResponse);
                    });
                }
            }
        }
        else
        {
            MessageBox.ShowBox("您确定要退出房间吗?", delegate
            {
                QueryAssmbly.C2S_Leave_Room(PlayerInfo.roomData.RoomCode, Leave_Room_Reason.Leave_Room_Reason_Leave, LeaveRoomResponse);
            });
        }
    }

    private void DismissRoomResponse(Message message)
    {
        S2C_Response_Dismiss_Room msg = message as S2C_Response_Dismiss_Room;
        // A role mismatch or a closed room means this client's room is invalid, so it goes back to
        // the lobby. Both success results change nothing here.
        switch ((Room_Dismiss_Result)msg.Result)
        {
            case Room_Dismiss_Result.Room_Dismiss_Result_Role_Not_Same:
            case Room_Dismiss_Result.Room_Dismiss_Result_Closed:
                MessageBox.ShowText("请求出错!");
                gameState = GameState.STATE_LEAVE_ROOM;
                break;
            case Room_Dismiss_Result.Room_Dismiss_Result_Success_Back_Diamond:
            case Room_Dismiss_Result.Room_Dismiss_Result_Success_Without_Diamond:
                break;
            case Room_Dismiss_Result.Room_Dismiss_Result_Using:
                MessageBox.ShowText("房间正在使用中，无法解散!");
                break;
        }
    }

    private void LeaveRoomResponse(Message message)
    {
        S2C_Response_Leave_Room msg = message as S2C_Response_Leave_Room;
        switch ((Leave_Room_Result)msg.Result)
        {
            case Leave_Room_Result.Leave_Room_Result_Success:
                // The leave happens on the next Update; a refusal because the game has started
                // keeps the player seated.
                GState = GameState.STATE_LEAVE_ROOM;
                break;
            case Leave_Room_Result.Leave_Room_Result_Fail_Game_Started:
                MessageBox.ShowBox("抱歉！为了其他小主的体验，游戏途中不能离开房间哦。", null, null, false);
                break;
        }
    }

    /// <summary>
    /// 房间被解散的通知 
    /// 1.个人发起的解散 
    /// 2.投票成功解散房间 兼容
    /// 3.游戏时间过长的解散 免费->付费 兼容
    /// </summary>
    /// <param name="msg"></param>
    private void RoomDismissNotify(Message msg)
    {
        // Leaves only after the player confirms the box, and the box has no cancel path.
        MessageBox.ShowBox("房间已解散，马上退出房间！", delegate
        {
            GState = GameState.STATE_LEAVE_ROOM;
        },null,false);
    }

    private void PlayerJoinNotify(Message msg)
    {
        S2C_Notify_Player_Join message = msg as S2C_Notify_Player_Join;
        // Reuses the bulk refresh with a one-element array, so a new seat gets a view and the
        // enter sound.
        RefreshPlayer(new Room_Player_Info[]{message.PlayerInfo});
    }

    private void PlayerLeaveNotify(Message msg)
    {
        S2C_Notify_Player_Leave_Room message = msg as S2C_Notify_Player_Leave_Room;
        // Finds the seat by role, plays its leave effects and frees the slot, so a later join at
        // that position builds a fresh view.
        for (int i = 0; i < inGamePlayers.Length; i++)
        {
            if(inGamePlayers[i] != null && inGamePlayers[i].RoleID == message.RoleID)
            {
                inGamePlayers[i].Leave();
                inGamePlayers[i] = null;
                break;
            }
        }
    }

    private void PlayerOfflineNotify(Message msg)
    {
        for (int i = 0; i < inGamePlayers.Length; i++)
        {
            if (inGamePlayers[i] != null)
            {
                inGamePlayers[i].RefreshOffline();
            }
        }
    }
    #endregion


    #region 通知处理
    void Update()
    {
        // The touch or mouse release closes a drag selection. Each card that the pointer entered
        // while held then toggles its raised state once.
        if (Input.GetMouseButtonDown(0))
        {
            mouseDown = true;
        }
        if ((Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended) || Input.GetMouseButtonUp(0))
        {
            foreach (CardRedThreeSampleInfo card in handCards)
            {
                card.RefrenshSelect();
            }
            mouseDown = false;
        }
        switch (gameState)
        {
            case GameState.STATE_RESET_GAME://状态重置
                ResetUI();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_DEAL_CARD_INIT://初始化发牌状态
                DealCardInit();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_DEAL_CARD_START:
                // Starts the deal coroutine, which sets STATE_DEAL_CARD_ANIMING before its first
                // yield, so this branch runs only once for each deal.
                StartCoroutine(StartDealCard());
                break;
            case GameState.STATE_DEAL_CARD_ANIMING://等待发牌动画
                break;
            case GameState.STATE_DEAL_CARD_END://发牌动画完毕，处理后续事情
                break;
            case GameState.STATE_RERAISE_INIT://重新发牌初始化
                ReraiseInit();
                gameState = GameState.STATE_RERAISE;
                break;
            case GameState.STATE_RERAISE:
                Reraise();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_OUT_CARD_INIT:
                OutCardInit();
                gameState = GameState.STATE_OUT_CARD;
                break;
            case GameState.STATE_OUT_CARD://处理出牌中
                // Runs again each time a card is raised or lowered, because the pop callback set
                // in OutCardInit switches back to STATE_OUT_CARD.
                OutCardIng();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_OUT_CARD_END://处理出牌状态结束
                break;
            case GameState.STATE_GAME_END://一局游戏结束
                ShowGameEndResult();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_ROOM_END://房间结束
                ShowRoomEndResult();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_LEAVE_ROOM:
                LeaveRoom();
                gameState = GameState.STATE_WAIT;
                break;
            case GameState.STATE_WAIT:

                break;
            default:

                break;
        }
    }

    private void ReInGame()
    {
        //如果不是第1局，表示游戏已经开始
        if (PlayerInfo.roomData.CurGameNum > 1)
        {
            isStarGame = true;
        }
        // Only the room-missing failure is handled, by returning to the lobby once the box is
        // confirmed. Success and other results leave the screen to the following server messages.
        QueryAssmbly.C2S_Re_In_Game(PlayerInfo.InRoomCode, (Message var) => {
            S2C_Response_Re_In_Game msg = var as S2C_Response_Re_In_Game;
            switch ((Re_In_Game_Result)msg.Result)
            {
                case Re_In_Game_Result.Re_In_Game_Result_Success:

                    break;
                case Re_In_Game_Result.Re_In_Game_Result_Fail_Room_Not_Exist:
                    MessageBox.ShowBox("房间已解散！", delegate
                    {
                        GState = GameState.STATE_LEAVE_ROOM;
                    }, null, false);
                    break;

            }
        });
    }

    private void ReInRoom()
    {
        QueryAssmbly.C2S_Re_In_Room(PlayerInfo.InRoomCode, (Message var) => 
        {
            S2C_Response_Re_In_Room msg = var as S2C_Response_Re_In_Room;
            switch ((Re_In_Room_Result)msg.Result)
            {
                case Re_In_Room_Result.Re_In_Room_Result_Success:

                    break;
                case Re_In_Room_Result.Re_In_Room_Result_Fail_Room_Not_Exist:
                    // Also closes the waiting mask, so the confirm box is not blocked behind it.
                    MessageBox.ShowBox("房间已结束!", delegate
                    {
                        GState = GameState.STATE_LEAVE_ROOM;
                    }, null, false);
                    WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
                    break;
            }
        });
    }

    /// <summary>
    /// After a network restore the client logs in again with the stored credentials. A handler for
    /// S2C_RESPONSE_ROLE_LAST_ID then asks to re-enter the room and removes itself, so it fires
    /// only once for each reconnect.
    /// </summary>
    private void ReConnectNetWorkCallback()
    {
        AddRegistNotifyUpdateUICallback(Msg_ID.S2C_RESPONSE_ROLE_LAST_ID, (Message var) => 
        {
            ReInRoom();
            RemoveRegistNotifyUpdateUICallback(Msg_ID.S2C_RESPONSE_ROLE_LAST_ID);
        });
        QueryAssmbly.C2S_Login(Login_Type.eReconnectLogin, PlayerInfo.Password, PlayerInfo.UUID,PlayerInfo.LoginPlatform, (Message var) => { });
    }

    /// <summary>
    /// Redraws every seat from the room data when the server sends the player list, then requests
    /// the game state again with ReInGame.
    /// </summary>
    private void RefreshPlayer(Message msg)
    {
        RefreshPlayer(PlayerInfo.roomData.GetCurAllPlayer());
        ReInGame();
    }

    /// <summary>
    /// Rebuilds a game in progress after a rejoin. The deal screen is set up first and every
    /// recorded reveal is replayed without sound. Then either the pending reveal turn is restored,
    /// or the last trick's heaps, the finished players and the pending play turn are restored. The
    /// server's remaining seconds override the default countdown for whoever must act.
    /// </summary>
    private void ReLoginGameInfo(Message msg)
    {
        S2C_Send_Relogin_Game_Info message = msg as S2C_Send_Relogin_Game_Info;

        bombNum.text = "炸弹数: " + PlayerInfo.roomData.BombNum.ToString();

        DealCardInit();

        message.AllReraiseInfo.ForEach(delegate (ReraiseInfoWithRoleID var) { OtherPlayerReraiseNotify(var,false); });

        if (message.ReraiseTurnRoleID != 0)
        {
            PlayerReraiseNotify(message.ReraiseTurnRoleID);
            inGamePlayers[GetGamePosByRoleID(message.ReraiseTurnRoleID)].SetRemainTime(message.ReraiseRemainTime);
        }
        else
        {
            foreach (PlayerSampleInfo player in inGamePlayers)
            {
                player.ClearCardHeap();
            }
            List<PlayCard_Info> allAgoPlayInfo = new List<PlayCard_Info>();
            // Keeps one entry for each play in arrival order. An entry that is already present is
            // moved to the end when it carries cards and removed when it has none. The survivors
            // are then replayed as if just played, which also sets lastOutCardPlayer to the final
            // one.
            foreach (PlayCard_Info info in message.LastRoundPlayCards)
            {
                if (info.PlayCards.Count > 0)
                {
                    if (allAgoPlayInfo.Contains(info))
                    {
                        allAgoPlayInfo.Remove(info);
                    }
                    allAgoPlayInfo.Add(info);
                }
                else
                {
                    if (allAgoPlayInfo.Contains(info))
                    {
                        allAgoPlayInfo.Remove(info);
                    }
                }
            }
            foreach (PlayCard_Info info in allAgoPlayInfo)
            {
                OtherPlayerOutCardNotify(info);
            }
            message.GamePlayerInfos.ForEach(delegate (RedThreeGamePlayerInfo var) 
            {
                // Anyone with zero cards left has finished, so their rank and the no-cards sound
                // are replayed.
                if (var.RemainCardNum <= 0)
                {
                    WithOutHandCardNotify(var.RoleID, var.WinRanking);
                }
            });

            if (message.PlayTurnRoleID != 0)
            {//出牌状态
                // The turn seat is set here because PlayerOutCardNotify only flags the state.
                // SetOutCardHeap is skipped on rejoin, since the heaps were just rebuilt.
                curOperaterGamePos = GetGamePosByRoleID(message.PlayTurnRoleID);
                PlayerOutCardNotify(message.PlayTurnRoleID, message.IsWind, message.IsFirstPlay);
                inGamePlayers[GetGamePosByRoleID(message.PlayTurnRoleID)].SetRemainTime(message.PlayRemainTime);
            }
        }
    }
    #endregion

    #region 准备以及开始处理
    /// <summary>
    /// 处理准备游戏的请求
    /// </summary>
    private void OnPrepareState()
    {
        // Sends the ready request and plays the ready sound at once, without waiting for the
        // server's answer.
        QueryAssmbly.C2S_Room_Ready(PlayerInfo.roomData.RoomCode, ReadyResult);
        AudioController.PlaySound(AudioClipPathManager.PReady);
    }

    /// <summary>
    /// 准备游戏请求结果
    /// </summary>
    /// <param name="msg"></param>
    private void ReadyResult(Message msg)
    {
        S2C_Response_Game_Ready message = msg as S2C_Response_Game_Ready;
        switch ((Player_Ready_Result)message.Result)
        {
            case Player_Ready_Result.Player_Ready_Result_Success:
                //处理准备成功后的相关显示
                PlayerInfo.roomData.GetMyRoomInfo().IsReady = true;
                mySampleInfo.RefreshReady();
                alreadyPrepare.SetActive(true);
                prepareState.SetActive(false);
                break;
            default:
                MessageBox.ShowText("请求错误！");
                break;

        }
    }

    /// <summary>
    /// 玩家发送准备状态的通知
    /// </summary>
    /// <param name="msg"></param>
    private void PlayerReadyNotify(Message msg)
    {
        S2C_Notify_Player_Room_Ready message = msg as S2C_Notify_Player_Room_Ready;
        for (int i = 0; i < inGamePlayers.Length; i++)
        {
            // Plays the ready sound and updates only the seat whose role matches; unknown roles
            // are ignored.
            if (inGamePlayers[i] != null && inGamePlayers[i].RoleID == message.RoleID)
            {
                AudioController.PlaySound(AudioClipPathManager.PReady);
                inGamePlayers[i].RefreshReady();
                break;
            }
        }
    }

    /// <summary>
    /// 所有人已经准备好的通知
    /// </summary>
    /// <param name="msg"></param>
    private void ALlPlayerAlreadyReadyNotify(Message msg)
    {
        alreadyPrepare.SetActive(false);
        // Once everyone is ready, this client itself sends the start request.
        OnStartGame();
    }
    #endregion


    #region 发牌处理

    /// <summary>
    /// 请求开始游戏
    /// </summary>
    private void OnStartGame()
    {
        // Clearing the rejoin code before dealing makes StartDealCard use the normal dealing path,
        // with a sound and a pause for each card.
        PlayerInfo.InRoomCode = 0;
        QueryAssmbly.C2S__Room_Game_Start(PlayerInfo.roomData.RoomCode, StartGameResponse);
    }

    /// <summary>
    /// 游戏开始请求的结果
    /// </summary>
    /// <param name="msg"></param>
    private void StartGameResponse(Message msg)
    {
        S2C_Response_Room_Game_Start message = msg as S2C_Response_Room_Game_Start;
        switch ((Start_Game_Result)message.Result)
        {
            case Start_Game_Result.Start_Game_Result_Success:
                // On success both this response and GameStartNotify set the deal init state, so
                // the deal setup can run twice; DealCardInit only hides buttons, so running it
                // again changes nothing.
                gameState = GameState.STATE_DEAL_CARD_INIT;
                break;
            default:
                MessageBox.ShowText("请求开始游戏失败！");
                break;
        }
    }


    /// <summary>
    /// 游戏开始消息的通知
    /// </summary>
    /// <param name="msg"></param>
    private void GameStartNotify(Message msg)
    {
        PlayerInfo.InRoomCode = 0;
        gameState = GameState.STATE_DEAL_CARD_INIT;
    }

    /// <summary>
    /// 游戏发牌初始化
    /// </summary>
    private void DealCardInit()
    {
        // Hides every pre-game control and the ready marks.
        inviteFriend.SetActive(false);
        prepareState.SetActive(false);
        alreadyPrepare.SetActive(false);
        startGame.SetActive(false);
        waitAnimation.SetActive(false);

        foreach (PlayerSampleInfo player in inGamePlayers)
        {
            if (player!=null)
            {
                player.HideReady();
            }
        }
    }

    private void PlayerHandCardNotify(Message msg)
    {
        // Only signals Update; the cards themselves are read from the room data inside
        // StartDealCard.
        gameState = GameState.STATE_DEAL_CARD_START;
    }

    /// <summary>
    /// 开始发牌
    /// </summary>
    private IEnumerator StartDealCard()
    {
        // Marks the game as started, so leaving now needs a dismissal vote.
        isStarGame = true;
        whiterMask.SetActive(true);

        if (gameState == GameState.STATE_DEAL_CARD_ANIMING)
        {//避免动画执行时被重复执行
            // If another deal is already animating, this run waits for it to finish before
            // touching handCards.
            while (gameState == GameState.STATE_DEAL_CARD_ANIMING)
            {
                yield return null;
            }
        }

        // Set before any yield, so when Update sees this state on the next frame it does not start
        // the coroutine again.
        gameState = GameState.STATE_DEAL_CARD_ANIMING;

        List<CardRedThree> cards = new List<CardRedThree>();
        foreach(byte b in PlayerInfo.roomData.HandCards)
        {
            cards.Add(CardRedThree.AllCards[b]);
        }
        // A non-empty hand means cards are already on screen. Only local cards missing from the
        // server's list are removed, and no cards are added. The whole dealing path runs only on
        // an empty hand.
        if (handCards.Count > 0)
        {//为0，表示是游戏已结束，发手牌消息
            //处理出牌导致的手牌与服务器不一致的问题
            List<CardRedThreeSampleInfo> needSupplementCards = new List<CardRedThreeSampleInfo>();
            foreach (CardRedThreeSampleInfo cardSmp in handCards)
            {
                CardRedThree card = cards.Find(delegate (CardRedThree var) { return var.Index == cardSmp.Card.Index; });
                if (card == null)
                {
                    cardSmp.DeleteCard();
                    needSupplementCards.Add(cardSmp);
                }
            }
            foreach(CardRedThreeSampleInfo cardSmp in needSupplementCards)
            {
                handCards.Remove(cardSmp);
            }
        }
        else
        {
            // A nonzero code means a rejoin. Cards then appear at once and remaining-count labels
            // are set directly. Otherwise the counters animate up and each card arrives with a
            // sound after 0.2 s, so 13 cards take about 2.6 s.
            bool needPlayAnim = PlayerInfo.InRoomCode != 0;
            if (PlayerInfo.roomData.ShowOtherHandCardNum)
            {
                foreach (PlayerSampleInfo player in inGamePlayers)
                {
                    player.ShowRemainCardNum(!needPlayAnim);
                }
            }
            //重连则直接显示手牌，不发发牌动画
            cards.Sort((CardRedThree l, CardRedThree r) =>
            {
                if (l.GetWeight(PlayerInfo.roomData.PlayerNum) < r.GetWeight(PlayerInfo.roomData.PlayerNum)) return 1;
                if (l.GetWeight(PlayerInfo.roomData.PlayerNum) > r.GetWeight(PlayerInfo.roomData.PlayerNum)) return -1;
                else if (l.Index < r.Index) return -1;
                else if (l.Index > r.Index) return 1;
                else return 0;
            });
            //发牌
            foreach (CardRedThree card in cards)
            {
                CardRedThreeSampleInfo cardInfo = new CardRedThreeSampleInfo(card, GameObject.Instantiate(cardModel.gameObject, cardModel.transform.parent, false));
                // New cards start clickable only if they are in the reveal-phase list, because the
                // reveal turn comes first.
                cardInfo.SetCanOutCardState(CardRedThree.ReraiseCanOut);
                handCards.Add(cardInfo);
                if (!needPlayAnim)
                {
                    AudioController.PlaySound(AudioClipPathManager.PSendCard);
                    yield return new WaitForSeconds(0.2f);
                }

            }
            if (needPlayAnim)
            {
                AudioController.PlaySound(AudioClipPathManager.PGameStart);
            }
            // Cleared so later deals in this room take the normal dealing path.
            PlayerInfo.InRoomCode = 0;
        }
        whiterMask.SetActive(false);
        gameState = GameState.STATE_DEAL_CARD_END;
    }

    /// <summary>
    /// 方块3 和 红桃5通知
    /// </summary>
    /// <param name="msg"></param>
    private void Heart5Diamond3Notify(Message msg)
    {
        S2C_Send_Heart5_Diamond3 message = msg as S2C_Send_Heart5_Diamond3;
        // Adds card 16 to the seat whose role matches Heart5RoleID and card 9 to the one matching
        // Diamond3RoleID, and one seat can receive both. AddReraiseCards ignores duplicates.
        foreach (PlayerSampleInfo player in inGamePlayers)
        {
            if(player.RoleID == message.Heart5RoleID)
            {
                player.AddReraiseCards(CardRedThree.AllCards[16]);
            }
            if(player.RoleID == message.Diamond3RoleID)
            {
                player.AddReraiseCards(CardRedThree.AllCards[9]);
            }
        }
    }

    #endregion

    #region 亮三处理

    private void PlayerReraiseNotify(Message msg)
    {
        S2C_Notify_Player_Reraise message = msg as S2C_Notify_Player_Reraise;
        PlayerReraiseNotify(message.RoleID);
    }

    /// <summary>
    /// The static pop callback is cleared so card toggles stop refreshing the previous phase's
    /// buttons. If cards are still being dealt, the reveal turn waits until the deal ends.
    /// </summary>
    private void PlayerReraiseNotify(uint RoleID)
    {
        curOperaterGamePos = GetGamePosByRoleID(RoleID);
        CardRedThreeSampleInfo.PopStateChangeCallBack = null;
        if (gameState == GameState.STATE_DEAL_CARD_ANIMING)
        {
            StartCoroutine(DealCardAnimDelay());
        }
        else
        {
            gameState = GameState.STATE_RERAISE_INIT;
        }
    }

    /// <summary>
    /// Polls at the end of each frame until the deal coroutine reaches STATE_DEAL_CARD_END, then
    /// starts the reveal phase.
    /// </summary>
    private IEnumerator DealCardAnimDelay()
    {
        while (gameState != GameState.STATE_DEAL_CARD_END)
        {
            yield return new WaitForEndOfFrame();
        }
        gameState = GameState.STATE_RERAISE_INIT;
    }

    private void ReraiseInit()
    {
        // On the local player's turn, the show and hide buttons appear and the reveal-time
        // countdown starts. When time runs out, hiding is sent automatically. Only cards in the
        // reveal list can be raised, and each toggle sends the machine to STATE_RERAISE to
        // re-check whether revealing is allowed.
        if (curOperaterGamePos == PlayerInfo.roomData.MyGamePosition)
        {
            showThree.SetActive(true);
            notShowThree.SetActive(true);
            mySampleInfo.ShowTimeDown(delegate
            {
                OnReraise(false);
            },false);

            foreach (CardRedThreeSampleInfo cardInfo in handCards)
            {
                cardInfo.SetCanOutCardState(CardRedThree.ReraiseCanOut);
            }

            if (PlayerInfo.roomData.IsScore)
            {
                // Counts hand bytes equal to 8 or 9. Surrender is offered only in score rooms when
                // at least two such entries are held; the extra IsScore test in the condition is
                // always true inside this branch.
                List<byte> findCards = PlayerInfo.roomData.HandCards.FindAll((byte var) => 
                {
                    if (var == 8 || var == 9)
                        return true; return false; });
                surrender.SetActive(findCards.Count >= 2 && PlayerInfo.roomData.IsScore);
            }
            else
            {
                surrender.SetActive(false);
            }

            CardRedThreeSampleInfo.PopStateChangeCallBack = delegate
            {
                gameState = GameState.STATE_RERAISE;
            };
        }
        else
        {
            // Another player's turn only shows their countdown, with no action on timeout.
            inGamePlayers[curOperaterGamePos].ShowTimeDown(null,false);
        }
    }

    private void Reraise()
    {
        if (curOperaterGamePos == PlayerInfo.roomData.MyGamePosition)
        {
            // The show button is greyed, unclickable and not interactable whenever the currently
            // raised cards fail RedThreeLogic.CanRerasise against the hand.
            bool canReraise = RedThreeLogic.CanRerasise(PlayerInfo.roomData.HandCards,GetPopCard());
            UGUIUtils.SetGray(showThree, !canReraise);
            UGUIUtils.SetObjClickEnable(showThree, canReraise);
            UGUIUtils.SetButtonInterable(showThree, canReraise);
        }
    }

    private void OnReraise(bool reraise)
    {
        // Choosing to show sends the raised cards, and choosing to hide sends an empty list.
        QueryAssmbly.C2S_Player_Reraise(PlayerInfo.roomData.RoomCode, 0, reraise ? GetPopCard() : new List<byte>(), ReraiseResponse);
    }

    private void OnSurrender()
    {
        QueryAssmbly.C2S_Surrender(PlayerInfo.roomData.RoomCode, OnSurrenderResponse);
    }

    private void OnSurrenderResponse(Message msg)
    {
        S2C_Response_Surrender message = msg as S2C_Response_Surrender;
        switch ((Surrender_Result)message.Result)
        {
            case Surrender_Result.Surrender_Result_Success:
                // The seat is found by role instead of using mySampleInfo directly; both point to
                // the local player's view unless the lookup misses.
                inGamePlayers[GetGamePosByRoleID(mySampleInfo.RoleID)].SetTimeDownActive(false);
                break;
        }
    }

    private void ReraiseResponse(Message msg)
    {
        S2C_Response_Player_Reraise message = msg as S2C_Response_Player_Reraise;
        switch ((Reraise_Result)message.Result)
        {
            case Reraise_Result.Reraise_Result_Success:
                ResetReraiseState();
                break;
        }
    }

    /// <summary>
    /// Makes every hand card clickable again and lowers any that were raised. It also stops the
    /// local countdown and hides the three reveal-phase buttons.
    /// </summary>
    private void ResetReraiseState()
    {
        foreach (CardRedThreeSampleInfo cardInfo in handCards)
        {
            cardInfo.SetCanOutCardState(new List<byte>(),true);
        }
        inGamePlayers[GetGamePosByRoleID(mySampleInfo.RoleID)].SetTimeDownActive(false);
        showThree.SetActive(false);
        notShowThree.SetActive(false);

        surrender.SetActive(false);
    }

    private void OtherPlayerReraiseNotify(Message msg)
    {
        S2C_Notify_Other_Reraise message = msg as S2C_Notify_Other_Reraise;
        OtherPlayerReraiseNotify(message.ReraiseInfo);
    }

    private void OtherPlayerReraiseNotify(ReraiseInfoWithRoleID info, bool playSound = true)
    {
        // The local player's own reveal also resets the reveal controls here, so the screen is
        // correct even on rejoin, where no response arrives.
        if(info.RoleID == PlayerInfo.RoleID)
        {
            ResetReraiseState();
        }
        byte gamePos = GetGamePosByRoleID(info.RoleID);
        //隐藏出牌时间
        inGamePlayers[gamePos].SetTimeDownActive(false);

        // An empty reveal only stops the countdown. A non-empty one adds the cards to the seat,
        // and the sound plays only for live notifications, not for rejoin replays.
        if (info.ReraiseCards.Count > 0)
        {
            foreach(byte cardIndex in info.ReraiseCards)
            {
                inGamePlayers[gamePos].AddReraiseCards(CardRedThree.AllCards[cardIndex]);
            }
            if (playSound)
            {
                string sex = UGUIUtils.GetSexByType(inGamePlayers[gamePos].Gender);
                string clip = string.Format(AudioClipPathManager.PReraise, sex);
                AudioController.PlaySound(clip);
            }
        }
    }

    #endregion

    #region 出牌处理

    #region 出牌通知
    /// <summary>
    /// A live turn notice first updates the table heaps and then arms the out-card state.
    /// </summary>
    private void PlayerOutCardNotify(Message msg)
    {
        S2C_Notify_Play_Card message = msg as S2C_Notify_Play_Card;
        SetOutCardHeap(message.RoleID, message.IsWind, message.IsFirstPlay);
        PlayerOutCardNotify(message.RoleID, message.IsWind, message.IsFirstPlay);
    }

    /// <summary>
    /// Stores whether this is the opening lead and arms STATE_OUT_CARD_INIT; the turn seat must
    /// already be in curOperaterGamePos.
    /// </summary>
    private void PlayerOutCardNotify(uint RoleID,bool IsWind, bool isFirstPlay)
    {
        isFirstOutCard = isFirstPlay;
        gameState = GameState.STATE_OUT_CARD_INIT;
    }

    /// <summary>
    /// The turn coming back to the last player who played, or a wind flag, ends the trick. All
    /// heaps are cleared and lastOutCardPlayer is reset, so the next play is a free lead.
    /// </summary>
    private void SetOutCardHeap(uint RoleID, bool IsWind, bool isFirstPlay)
    {
        if((lastOutCardPlayer!=null && lastOutCardPlayer.RoleID == RoleID) || IsWind)
        {
            lastOutCardPlayer = null;
            foreach(PlayerSampleInfo player in inGamePlayers)
            {
                player.ClearCardHeap();
            }
        }

        // Walks backward from the seat before the new turn to the previous turn seat, destroying
        // the heaps of the seats in between. For example, a previous seat 1 and current seat 3
        // clears only seat 2. From seat 0 the walk wraps to seat 4.
        int lastOutCardPos = (int)curOperaterGamePos;

        curOperaterGamePos = GetGamePosByRoleID(RoleID);
        //清理上一个
        int posShow = (int)curOperaterGamePos - 1;
        if (posShow < 0)
        {
            posShow = 4;
        }
        while (posShow != lastOutCardPos)
        {
            inGamePlayers[posShow].ClearCardHeap(true);
            posShow--;
            if (posShow < 0)
            {
                posShow = 4;
            }
        }

        Debug.Log("Out Card Notify : Role ID :" + RoleID + "     Role Positon  : " + curOperaterGamePos + "______________________________________________________");
    }

    #endregion

    #region 出牌处理
    /// <summary>
    /// Prepares the local turn: every card is reset, then the cards allowed to be played and
    /// whether Tip and Pass apply are computed. The player is then either shown controls and a
    /// countdown or has a card played automatically. Another seat's turn only shows their timer. In
    /// every case the acting seat's old heap is hidden.
    /// </summary>
    private void OutCardInit()
    {
        if (curOperaterGamePos == PlayerInfo.roomData.MyGamePosition)
        {
            foreach (CardRedThreeSampleInfo cardInfo in handCards)
            {
                cardInfo.SetCanOutCardState(new List<byte>(), true);
            }
            tipIndex = 0;
            //我的出牌状态
            List<byte> canPlayCards = new List<byte>();
            bool needTipBtn = false;
            if (isFirstOutCard)
            {//首出
                // The opening lead may only use the fixed FirstCanOut set, and neither Tip nor
                // Pass is offered.
                canPlayCards = CardRedThree.FirstCanOut;
                needTipBtn = false;
            }
            else
            {
                List<byte> remainCards = new List<byte>();
                handCards.ForEach(delegate (CardRedThreeSampleInfo var) { remainCards.Add(var.Card.Index); });
                if (lastOutCardPlayer != null)
                {
                    //需要压过上家的牌或者自己先出，则自己已经没有牌可以出，必须选择Pass
                    canPlayCards = RedThreeLogic.GetPlayCardsWithTwo(remainCards, lastOutCardPlayer.PlayCards, PlayerInfo.roomData.PlayerNum);
                    TipOutCards = RedThreeLogic.GetCanPlayCardsFormat(canPlayCards, lastOutCardPlayer.PlayCards, PlayerInfo.roomData.PlayerNum);
                    needTipBtn = true;
                }
                else
                {
                    //自己先出
                    canPlayCards = remainCards;
                    needTipBtn = false;
                }
            }

            if (!isAutoOutCard)
            {
                //状态初始化
                outCardTips.SetActive(needTipBtn);
                pass.SetActive(needTipBtn);
                outCard.SetActive(true);

                // Gold rooms get a timed countdown. When it ends, autoplay turns on and the turn
                // controls are cleared, leaving the next turn to autoplay. Score rooms show only a
                // whose-turn label with no time limit.
                mySampleInfo.ShowTimeDown(delegate
                {
                    SetAutoOutCardActive(true);
                    ResetOutCardState();
                }, true, !PlayerInfo.roomData.IsScore);
                foreach (CardRedThreeSampleInfo cardInfo in handCards)
                {
                    cardInfo.SetCanOutCardState(canPlayCards);
                }
                CardRedThreeSampleInfo.PopStateChangeCallBack = delegate
                {
                    gameState = GameState.STATE_OUT_CARD;
                };
                //提示牌
                OutCardTip(true);
            }
            else
            {
                //自动出牌
                if (needTipBtn)
                {
                    // Autoplay follows with the first suggestion or passes when there is none.
                    if (TipOutCards.Count > 0)
                    {
                        QueryAssmbly.C2S_Play_Card(PlayerInfo.roomData.RoomCode, PlayerInfo.RoleID, TipOutCards[0],OutCardResponse);
                    }
                    else
                    {
                        OnPass();
                    }

                }
                else
                {
                    List<byte> outCard = new List<byte>();
                    // Autoplay leads with the last allowed card. On a free lead that is the last
                    // card in handCards, which by the deal-time sort is the lowest-weight card.
                    outCard.Add(canPlayCards[canPlayCards.Count - 1]);
                    QueryAssmbly.C2S_Play_Card(PlayerInfo.roomData.RoomCode, PlayerInfo.RoleID, outCard,OutCardResponse);
                }
            }
        }
        else
        {
            inGamePlayers[curOperaterGamePos].ShowTimeDown(null, true, !PlayerInfo.roomData.IsScore);
        }
        // Hides the current player's previous heap without destroying it, so those images can be
        // reused for the next play.
        inGamePlayers[curOperaterGamePos].ClearCardHeap(false);
    }

    private void OutCardIng()
    {
        // Re-checks the raised cards after each toggle. An opening lead is checked against the
        // hand, a follow must both beat the last play and form a valid play, and a free lead only
        // needs to be valid.
        if (curOperaterGamePos == PlayerInfo.roomData.MyGamePosition)
        {
            bool canPlay = false;
            if (isFirstOutCard)
            {//首出
                canPlay = RedThreeLogic.CanFirstOutCard(PlayerInfo.roomData.HandCards, GetPopCard());
            }else if(lastOutCardPlayer != null)
            {
                canPlay = RedThreeLogic.CanPlayCardsWithTwo(GetPopCard(), lastOutCardPlayer.PlayCards, PlayerInfo.roomData.PlayerNum) && RedThreeLogic.CanPlayCards(GetPopCard());
            }
            else
            {
                canPlay = RedThreeLogic.CanPlayCards(GetPopCard());
            }
            UGUIUtils.SetGray(outCard, !canPlay);
            UGUIUtils.SetObjClickEnable(outCard, canPlay);
            UGUIUtils.SetButtonInterable(outCard, canPlay);
        }
    }

    private void OnOutCardTip()
    {
        OutCardTip(false);
    }

    /// <summary>
    /// Raises the suggestion at tipIndex and lowers every other card, then moves to the next
    /// suggestion. With three suggestions, repeated presses go 0, 1, 2, 0. Pressing Tip with
    /// nothing that beats the last play passes, and auto tips do nothing.
    /// </summary>
    private void OutCardTip(bool autoTip)
    {
        if (lastOutCardPlayer != null)
        {
            if (TipOutCards.Count > 0)
            {
                foreach (CardRedThreeSampleInfo cardInfo in handCards)
                {
                    cardInfo.PopCard(TipOutCards[tipIndex]);
                }

                tipIndex++;
                if (tipIndex >= TipOutCards.Count)
                {
                    tipIndex = 0;
                }
            }
            else
            {
                if (autoTip)
                {
                    return;
                }
                OnPass();
            }

        }
    }

    /// <summary>
    /// The on-screen control can only switch autoplay off; only the timeout switches it on.
    /// </summary>
    private void OnAutoOutCard()
    {
        SetAutoOutCardActive(false);
    }

    private void SetAutoOutCardActive(bool active)
    {
        grayMask.SetActive(active);
        isAutoOutCard = active;
    }
    private void OnOutCard()
    {
        // Sends the raised cards in hand order. An empty selection goes out the same way as a
        // pass.
        QueryAssmbly.C2S_Play_Card(PlayerInfo.roomData.RoomCode, PlayerInfo.RoleID, GetPopCard(),OutCardResponse);
    }

    private void OnPass()
    {
        QueryAssmbly.C2S_Play_Card(PlayerInfo.roomData.RoomCode, PlayerInfo.RoleID, new List<byte>(), OutCardResponse);
    }

    private void OutCardResponse(Message msg)
    {
        S2C_Response_Play_Card message = msg as S2C_Response_Play_Card;
        switch ((PlayCard_Result)message.Result)
        {
            case PlayCard_Result.PlayCard_Result_Success:
                ResetOutCardState();
                break;
            // Every other result shows its numeric code in the error text.
            default:
                MessageBox.ShowText("请求出错！" + message.Result.ToString());
                break;
        }
    }

    /// <summary>
    /// Stops the local countdown, hides the three play buttons and makes all cards clickable with
    /// any raised ones lowered.
    /// </summary>
    private void ResetOutCardState()
    {
        mySampleInfo.SetTimeDownActive(false);
        outCard.SetActive(false);
        pass.SetActive(false);
        outCardTips.SetActive(false);
        foreach (CardRedThreeSampleInfo cardInfo in handCards)
        {
            cardInfo.SetCanOutCardState(new List<byte>(), true);
        }
    }
    #endregion

    /// <summary>
    /// The most recent non-empty play in the current trick. Null means nobody has played yet, so
    /// the next player leads freely, and OutCardTip does nothing.
    /// </summary>
    private PlayCard_Info lastOutCardPlayer = null;//最后一个出牌玩家

    private void OtherPlayerOutCardNotify(Message msg)
    {
        // The bomb count is read from the room data, so it is refreshed on every play.
        bombNum.text = "炸弹数: " + PlayerInfo.roomData.BombNum.ToString();
        S2C_Notify_Other_Play_Card message = msg as S2C_Notify_Other_Play_Card;
        OtherPlayerOutCardNotify(message.PlayCardInfo);
    }

    private void OtherPlayerOutCardNotify(PlayCard_Info PlayCardInfo)
    {
        // The static callback is cleared so card toggles stop re-validating a turn that has ended.
        CardRedThreeSampleInfo.PopStateChangeCallBack = null;
        if (PlayCardInfo.RoleID == PlayerInfo.RoleID)
        {
            ResetOutCardState();
        }
        byte gamePos = GetGamePosByRoleID(PlayCardInfo.RoleID);
        //隐藏出牌时间
        inGamePlayers[gamePos].SetTimeDownActive(false);

        if (PlayCardInfo.PlayCards.Count > 0)
        {
            if (PlayCardInfo.RoleID == PlayerInfo.RoleID)
            {
                //移除已经出过掉的牌
                List<CardRedThreeSampleInfo> findCards = handCards.FindAll(delegate (CardRedThreeSampleInfo handCard)
                {
                    foreach (byte playCard in PlayCardInfo.PlayCards)
                    {
                        if (handCard.Card.Index == playCard) return true;
                    }
                    return false;
                });
                foreach (CardRedThreeSampleInfo cardInfo in findCards)
                {
                    cardInfo.DeleteCard();
                    handCards.Remove(cardInfo);
                }
            }


            inGamePlayers[gamePos].AddOutCards(PlayCardInfo.PlayCards);

            // The first flag is computed before lastOutCardPlayer is updated, so it is true for
            // the first play of a trick.
            PlayOutCardSound(PlayCardInfo.PlayCards, lastOutCardPlayer == null, inGamePlayers[gamePos].Gender);
            AudioController.PlaySound(AudioClipPathManager.POutCard);
            lastOutCardPlayer = PlayCardInfo;

        }
        else
        {
            string sex = UGUIUtils.GetSexByType(inGamePlayers[gamePos].Gender);
            // Passing picks one of three clips, since Random.Range with integers excludes the
            // upper bound and yields 1, 2 or 3.
            string clip = string.Format(AudioClipPathManager.PPassCard, sex, sex, UnityEngine.Random.Range(1,4));
            inGamePlayers[gamePos].PlayPassAnim(clip);
        }

    }

    /// <summary>
    /// Builds the sound path from the gender-formatted base. A bomb adds "_bomb" and plays the bomb
    /// animation and sound. Otherwise, one time in three when not leading a trick, a random "beats
    /// it" line plays. Failing that, a first card with CardNum 0 uses its Index, and any other play
    /// appends each card's CardNum joined by underscores. For example, cards numbered 3 and 3 add
    /// "3_3".
    /// </summary>
    private void PlayOutCardSound(List<byte> cards,bool first,byte gender)
    {
        string sex = UGUIUtils.GetSexByType(gender);
        string path = string.Format(AudioClipPathManager.PCard,sex,sex);
        if (RedThreeLogic.IsBombCards(cards))
        {
            bombAnim.Play("bomb",0,0);
            AudioController.PlaySound(AudioClipPathManager.PBomb);
            path += "_bomb";
        }
        else
        {
            int random = UnityEngine.Random.Range(0, 3);
            if (random == 1 && !first)
            {//管牌出牌
                path = string.Format(AudioClipPathManager.PBiggerCard, sex, sex, UnityEngine.Random.Range(1,4));
            }
            else if (CardRedThree.AllCards[cards[0]].CardNum == 0)
            {//除了红三只有一种出牌牌型
                path = path + CardRedThree.AllCards[cards[0]].Index;
            }
            else
            {
                //红三多种出牌模式
                for(int i = 0; i < cards.Count; i++)
                {
                    path = path + CardRedThree.AllCards[cards[i]].CardNum;
                    if (i + 1 < cards.Count)
                    {
                        path += "_";
                    }
                }
            }
        }
        AudioController.PlaySound(path);
    }

    private void OtherPlayerOutHeartCardNotify(Message msg)
    {
        S2C_Notify_Heart_3_Out message = msg as S2C_Notify_Heart_3_Out;

        byte gamePos = GetGamePosByRoleID(message.RoleID);
        // Adds card 8 to the reveal row of the seat that sent this notice.
        inGamePlayers[gamePos].AddReraiseCards(CardRedThree.AllCards[8]);
    }

    private void WithOutHandCardNotify(Message msg)
    {
        S2C_Notify_Player_Without_Hand_Card message = msg as S2C_Notify_Player_Without_Hand_Card;
        WithOutHandCardNotify(message.RoleID, message.Ranking);
    }

    /// <summary>
    /// Shows the finishing rank on the seat and plays the gender's no-cards sound. When the local
    /// player finishes, the share button appears and autoplay is switched off.
    /// </summary>
    private void WithOutHandCardNotify(uint RoleID,int Ranking)
    {
        byte gamePos = GetGamePosByRoleID(RoleID);
        inGamePlayers[gamePos].ShowRank(true, Ranking);

        if (RoleID == PlayerInfo.RoleID)
        {
            immediatelyShare.SetActive(true);
            SetAutoOutCardActive(false);
        }
        //单局结束播报

        string sex = UGUIUtils.GetSexByType(inGamePlayers[gamePos].Gender);
        string clip = string.Format(AudioClipPathManager.PNoCard, sex);
        AudioController.PlaySound(clip);
    }
    #endregion
    /// <summary>
    /// Kept after a game so RoomEndNotify can attach the room totals to it before the final result
    /// screen opens.
    /// </summary>
    private S2C_Send_Game_Result gameResult;//记录上局游戏的结果
    private void GameEndNotify(Message msg)
    {
        S2C_Send_Game_Result message = msg as S2C_Send_Game_Result;
        gameResult = message;
        // The last game of a score room skips the per-game result screen and waits for
        // RoomEndNotify instead. Gold rooms always show it.
        if (PlayerInfo.roomData.CurGameNum < PlayerInfo.roomData.GameNum || !PlayerInfo.roomData.IsScore)
        {
            gameState = GameState.STATE_GAME_END;
        }
    }

    /// <summary>
    /// Copies each player's room-wide money and score change onto the stored last-game rows,
    /// matched by role. GameEndNotify must run first, and every role in those rows must appear in
    /// the room results, or the dictionary lookup throws.
    /// </summary>
    private void RoomEndNotify(Message msg)
    {
        S2C_Send_Room_End message = msg as S2C_Send_Room_End;

        List<GameRedThree_Result> results = gameResult.GameResult;

        Dictionary<uint,RoomResult> resultHash = new Dictionary<uint, RoomResult>();

        foreach(RoomResult result in message.Results)
        {
            resultHash[result.RoleID] = result;
        }

        foreach(GameRedThree_Result result in results)
        {
            result.MoneyChange = resultHash[result.RoleID].MoneyChange;
            result.ScoreChange = resultHash[result.RoleID].ScoreChange;
        }

        gameState = GameState.STATE_ROOM_END;
    }

    private void ShowGameEndResult()
    {
        GameResult.Open(gameResult,PlayerInfo.roomData.CurGameNum,this.transform);
        // The round counter stops at the final game. Otherwise it moves forward and the label
        // updates, for example "3/8" becomes "4/8".
        if (PlayerInfo.roomData.CurGameNum >= PlayerInfo.roomData.GameNum)
        {//房间结束返回大厅
            return;
        }
        PlayerInfo.roomData.CurGameNum++;
        round.text = string.Format("局数: {0}/{1}", PlayerInfo.roomData.CurGameNum, PlayerInfo.roomData.GameNum);
    }

    private void ShowRoomEndResult()
    {
        GameResult.Open(gameResult,PlayerInfo.roomData.CurGameNum,this.transform);
    }

    /// <summary>
    /// The speaker's seat comes from the role. A role with no matching seat maps to seat 0.
    /// </summary>
    private void PlayerChatNotify(Message msg)
    {
        S2C_Notify_Chat message = msg as S2C_Notify_Chat;
        PlayerSampleInfo player = inGamePlayers[GetGamePosByRoleID(message.RoleID)];
        player.ShowChatContent(message.ChatType, message.ChatID, message.TextContent, message.VoiceContent, UGUIUtils.GetSexByType(player.Gender));
    }

    /// <summary>
    /// Puts the table back to the waiting layout and clears each seat, the hand and the room data.
    /// The trick and result state are reset too, and a ready request is sent for the next game. The
    /// NONE assigned here is replaced by STATE_WAIT as soon as Update returns from this call.
    /// </summary>
    private void ResetUI()
    {
        inviteFriend.SetActive(true);
        waitAnimation.SetActive(true);
        prepareState.SetActive(true);
        alreadyPrepare.SetActive(false);
        startGame.SetActive(false);
        immediatelyShare.SetActive(false);
        outCard.SetActive(false);
        pass.SetActive(false);
        outCardTips.SetActive(false);
        showThree.SetActive(false);
        notShowThree.SetActive(false);
        surrender.SetActive(false);
        SetAutoOutCardActive(false);
        foreach (PlayerSampleInfo player in inGamePlayers)
        {
            if (player != null)
            {
                player.ResetData(true);
            }
        }
        foreach (CardRedThreeSampleInfo cardInfo in handCards)
        {
            cardInfo.DeleteCard();
        }
        PlayerInfo.roomData.ClearRoomData();
        handCards.Clear();
        gameState = GameState.NONE;
        lastOutCardPlayer = null;
        gameResult = null;
        curOperaterGamePos = 0;
        bombNum.text = "炸弹数: " + PlayerInfo.roomData.BombNum.ToString();
        OnPrepareState();
    }

    private void DismissRoomVote(Message msg)
    {
        S2C_Send_Dismiss_Room_Vote message = msg as S2C_Send_Dismiss_Room_Vote;
        // Each vote message opens the vote panel for the sending role and shows the current vote
        // state.
        VotePanel votePanel = VotePanel.Open(message.RoleID, this.transform);
        votePanel.Refresh(message.VoteState);
    }

    /// <summary>
    /// Collects the Index of every raised card in hand order; the result is empty when nothing is
    /// raised.
    /// </summary>
    private List<byte> GetPopCard()
    {
        List<byte> cards = new List<byte>();
        handCards.ForEach(delegate (CardRedThreeSampleInfo var)
        {
            if (var.Pop)
            {
                cards.Add(var.Card.Index);
            }
        });
        return cards;
    }

    /// <summary>
    /// Linear search over the seats. When no seat matches, it returns 0, which cannot be told apart
    /// from a real seat 0.
    /// </summary>
    private byte GetGamePosByRoleID(uint role_id)
    {
        for (int i = 0; i < inGamePlayers.Length; i++)
        {
            if (inGamePlayers[i] != null && inGamePlayers[i].RoleID == role_id)
            {
                return (byte)i;
            }
        }
        return 0;
    }

    #region 方法
    /// <summary>
    /// Draws one seat, showing avatar, name, score or gold, ready and offline marks, reveal cards,
    /// the current heap, rank, countdown, remaining cards and chat. The coroutine handles kept here
    /// are stopped in Close or replaced when the same effect restarts.
    /// </summary>
    private class PlayerSampleInfo
    {

        private GameObject model,ready,homeOwner,offline,showCard,playerInfoBG;
        private GameObject scoreBg,goldBg;
        Transform panel;
        private Image headIcon,outCardSmall,passAnim;
        private Text yytime,nickName, score, timeDown, runNum, remainCardNum,chatText;
        private Animator chatImg,leaveAnim;

        private GameObject chatyy;
        private Room_Player_Info playerInfo;
        private List<Image> outCards = new List<Image>();
        private List<byte> showCards = new List<byte>();
        private List<GameObject> showCardsObj = new List<GameObject>();


        public PlayerSampleInfo(GameObject obj,Transform panel_)
        {
            this.model = obj;
            this.panel = panel_;
            UGUIUtils.Attach(this.model, this);
            UGUIUtils.AddListenClick(headIcon.gameObject, () =>
            {
                PlayerInfoPanel.Open(playerInfo.NickName, playerInfo.RoleID, playerInfo.IpAddr, playerInfo.HeadURL, playerInfo.Gender,panel);
            },true);
            model.SetActive(true);
            showCard.SetActive(false);
            chatyy.SetActive(false);
        }

        public uint RoleID { get { return playerInfo.RoleID; } }
        public bool IsReady { get { return playerInfo.IsReady; } }

        public byte Gender { get { return playerInfo.Gender; } }

        public bool IsTimeDownShow { get { return isTimeDownShow; } }
        /// <summary>
        /// Stops every coroutine the seat may still be running, so none of them touch objects after
        /// the scene is left.
        /// </summary>
        public void Close()
        {
            if(timeDownCort != null)
            {
                GenericHelp.StopCor(timeDownCort);
            }
            if(chatImgCort != null)
            {
                GenericHelp.StopCor(chatImgCort);
            }
            if(chatTexCort != null)
            {
                GenericHelp.StopCor(chatTexCort);
            }
            if(chatYYCort != null)
            {
                GenericHelp.StopCor(chatYYCort);
            }
            if(showRankCort != null)
            {
                GenericHelp.StopCor(showRankCort);
            }
        }

        #region 基本信息
        /// <summary>
        /// Passing null redraws from the stored player info. Score rooms show the score and gold
        /// rooms show money. The owner badge is hidden when the creator made the room for others.
        /// </summary>
        public void Refresh(Room_Player_Info player_info = null)
        {
            if (player_info != null)
            {
                playerInfo = player_info;
            }
            if (playerInfoBG != null)
            {
                playerInfoBG.SetActive(true);
            }
      
            ready.SetActive(playerInfo.IsReady);
            offline.SetActive(!playerInfo.IsOnline);
            UGUIUtils.SetGray(headIcon, !playerInfo.IsOnline);

            homeOwner.SetActive(playerInfo.RoleID == PlayerInfo.roomData.CreateRoleID && !PlayerInfo.roomData.IsCreateForOthers);
            UGUIUtils.GetPlayerIcon(playerInfo.RoleID, playerInfo.HeadURL, playerInfo.Gender, (Sprite var) => 
            {
                headIcon.sprite = var;
            });
            nickName.text = UGUIUtils.GetNickNameByGender(playerInfo.NickName, playerInfo.Gender);
            scoreBg.SetActive(PlayerInfo.roomData.IsScore);
            goldBg.SetActive(!PlayerInfo.roomData.IsScore);
            score.text = PlayerInfo.roomData.IsScore ? playerInfo.Score.ToString() : playerInfo.Money.ToString();
        }

        public void RefreshReady()
        {
            ready.SetActive(playerInfo.IsReady);
        }

        public void RefreshOffline()
        {
            offline.SetActive(!playerInfo.IsOnline);
            UGUIUtils.SetGray(headIcon, !playerInfo.IsOnline);
        }

        public void HideReady()
        {
            ready.SetActive(false);
        }

        /// <summary>
        /// Plays the leave animation and hides the info panel if present, then clears the seat's
        /// cards, rank, timer and count without redrawing.
        /// </summary>
        public void Leave()
        {
            if (playerInfoBG != null)
            {
                leaveAnim.Play("leaveRoomAnim",0,0);
                playerInfoBG.SetActive(false);
            }
            ResetData(false);
            AudioController.PlaySound(AudioClipPathManager.PUserLeave);
        }


        /// <summary>
        /// refresh true also redraws the profile from the stored info, which ResetUI uses between
        /// games.
        /// </summary>
        public void ResetData(bool refresh)
        {
            if (refresh)
            {
                Refresh(null);
            }
            ClearReraiseCards();
            ClearCardHeap();
            ShowRank(false, 0);
            SetTimeDownActive(false);
            SetRemainCardNum(0);
        }
        #endregion

        #region 亮牌处理
        /// <summary>
        /// Ignores a card already shown, so repeated notices and rejoin replays do not draw
        /// duplicates. The number is drawn in black when the suit value is 5 or more and in red
        /// otherwise.
        /// </summary>
        public void AddReraiseCards(CardRedThree card)
        {
            if (showCards.Contains(card.Index)) return;
            GameObject cardObj = GameObject.Instantiate(showCard.gameObject, showCard.transform.parent, false);
            cardObj.SetActive(true);
            Image cardImg = cardObj.GetComponent<Image>();
            Text cardText = cardObj.GetComponentInChildren<Text>();
            cardImg.sprite = UGUIUtils.Load<Sprite>("Image/Play/RedThree/" + (int)card.CardSuit);
            cardText.text = card.CardNum.ToString();
            cardText.color = (int)card.CardSuit >= 5 ? Color.black : Color.red;
            showCards.Add(card.Index);
            showCardsObj.Add(cardObj);
        }

        public void ClearReraiseCards()
        {
            foreach(GameObject showCardObj in showCardsObj)
            {
                GameObject.Destroy(showCardObj);
            }
            showCardsObj.Clear();
            showCards.Clear();
        }

        #endregion

        #region 出牌处理
        /// <summary>
        /// destory true destroys the images and empties the pool. false only hides them, so
        /// AddOutCards can reuse them.
        /// </summary>
        public void ClearCardHeap(bool destory = false)
        {
            foreach(Image cardObj in outCards)
            {
                if (destory)
                    GameObject.Destroy(cardObj.gameObject);
                else
                    cardObj.gameObject.SetActive(false);
            }
            if (destory)
            {
                outCards.Clear();
            }
        }

        /// <summary>
        /// Reuses pooled images in order and creates new ones only when the play has more cards
        /// than the pool. Images beyond this play's count are not touched, so they stay hidden only
        /// if the heap was cleared earlier. The heap then pops from 1.3x back to full size over 0.2
        /// s.
        /// </summary>
        public void AddOutCards(List<byte> cards)
        {
            //重置剩余牌数
            SetRemainCardNum(PlayerInfo.roomData.GetCardRemainNumByRoleID(playerInfo.RoleID));
            int outCardCount = 0;
            foreach(byte card in cards)
            {
                GameObject outModel = null;
                Image outImage = null;
                if (outCardCount < outCards.Count)
                { 
                    outModel = outCards[outCardCount].gameObject;
                    outImage = outCards[outCardCount];
                }
                else
                {
                    outModel = GameObject.Instantiate(outCardSmall.gameObject, outCardSmall.transform.parent, false);
                    outImage = outModel.GetComponent<Image>();
                    outCards.Add(outImage);
                }
                outModel.SetActive(true);
                outImage.sprite = UGUIUtils.Load<Sprite>("Image/Play/Common/Card/" + card);
                outCardCount++;
            }
            Transform cardsTran = outCardSmall.transform.parent;
            cardsTran.localScale = new Vector3(1.3f, 1.3f, 1.0f);
            cardsTran.DOScale(Vector3.one,0.2f);
        }

        public void PlayPassAnim(string path)
        {
            AudioController.PlaySound(path);
            passAnim.gameObject.SetActive(true);
            // Shows the pass image, then after 1 s fades it out over 0.5 s. When hidden, alpha is
            // set back to 1 so the next pass is visible.
            passAnim.DOFade(0, 0.5f).SetDelay(1.0f).onComplete = delegate
            {
                passAnim.gameObject.SetActive(false);
                passAnim.DOFade(1, 0);
            };
        }
        #endregion

        #region 排行
        private Coroutine showRankCort;
        /// <summary>
        /// Hiding stops any pending show, so a rank scheduled before a reset cannot appear
        /// afterwards.
        /// </summary>
        public void ShowRank(bool show, int rank = 0)
        {
            if (show)
            {
                runNum.text = UGUIUtils.GetRankStr(rank);
                showRankCort = GenericHelp.StartCor(ShowRank());
            }
            else
            {
                if (showRankCort != null)
                {
                    GenericHelp.StopCor(showRankCort);
                    showRankCort = null;
                }

                runNum.transform.parent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Another player's rank waits until their heap images are destroyed, because hiding a heap
        /// leaves outCards non-empty. The local player's rank appears at once.
        /// </summary>
        IEnumerator ShowRank()
        {
            if (playerInfo.RoleID != PlayerInfo.RoleID)
            {
                while (outCards.Count > 0)
                {
                    yield return null;
                }
            }
            runNum.transform.parent.gameObject.SetActive(true);
        }
        #endregion

        #region 
        public void ShowRemainCardNum(bool playAnim)
        {
            remainCardNum.transform.parent.gameObject.SetActive(PlayerInfo.roomData.ShowOtherHandCardNum);
            if (playAnim)
            {
                GenericHelp.StartCor(RemainCardNumAnim(PlayerInfo.roomData.GetCardRemainNumByRoleID(playerInfo.RoleID)));
            }
            else
            {
                SetRemainCardNum(PlayerInfo.roomData.GetCardRemainNumByRoleID(playerInfo.RoleID));
            }
        }

        private void SetRemainCardNum(int num)
        {
            remainCardNum.text = num.ToString();
        }
        /// <summary>
        /// Counts up to num over about 2 s; for example, num 20 rises by 10 per second. The final
        /// frame sets the exact value.
        /// </summary>
        IEnumerator RemainCardNumAnim(float num)
        {
            float cardNum = 0;
            float cardAnimTime = 2f;
            while (true)
            {
                cardNum += Time.deltaTime * (num / cardAnimTime);
                if (cardNum >= num)
                {
                    SetRemainCardNum((int)num);
                    break;
                }
                else
                {
                    yield return null;
                    SetRemainCardNum((int)cardNum);
                }
            }
        }

        #endregion
        #region 时间处理
        private Coroutine timeDownCort = null;//时间处理协程

        private bool isTimeDownShow = false;
        /// <summary>
        /// A one-time override used by the next countdown and then reset to -1; zero or negative
        /// values mean the default from game data.
        /// </summary>
        private float remainTime = -1;//指定剩余时间，小于0表示使用默认
        public void SetRemainTime(float remainTime)
        {
            if (remainTime <= 0)
            {
                this.remainTime = -1;
            }
            else
            {
                this.remainTime = remainTime;
            }
        }
        /// <summary>
        /// SetTimeDownActive(true) first stops any countdown still running, so only one runs per
        /// seat. Without a time limit only a whose-turn label is shown. For other players, Gender 1
        /// selects one wording and any other value the alternative.
        /// </summary>
        public void ShowTimeDown(System.Action callback,bool inOutcard, bool havaTimeLimit = true)
        {
            SetTimeDownActive(true);
            if (havaTimeLimit)
            {
                timeDownCort = GenericHelp.StartCor(ShowTimeDown(callback, inOutcard));
            }
            else if (playerInfo.RoleID == PlayerInfo.RoleID)
            {
                timeDown.text = "该我出牌";
            }
            else if (playerInfo.Gender == 1)
            {
                timeDown.text = "该他出牌";
            }
            else
            {
                timeDown.text = "该她出牌";
            }
        }

        /// <summary>
        /// The start time is the rejoin override if set, otherwise PlayTime or ReraiseTime from the
        /// game data. The full value is shown for 1 s before counting down. During a play turn, a
        /// tick sounds each second once the remaining whole seconds are at or below CountTime. At
        /// the end, the callback runs and the timer hides 3 s later.
        /// </summary>
        private IEnumerator ShowTimeDown(System.Action callback, bool inOutCard)
        {
            GeneralData data = RootData.GeneralDataDic[(Game_Type)PlayerInfo.roomData.GameType];
            float time = 0;
            if (remainTime >= 0)
            {
                time = remainTime;
                remainTime = -1;
            }
            else
            {
                time = inOutCard ? data.PlayTime : data.ReraiseTime;
            }
            timeDown.text = time.ToString();
            int lastTime = 0;

            yield return new WaitForSeconds(1f);
            float i = time;
            while (i >= 0)
            {
                i -= Time.deltaTime;
                if (lastTime != (int)i)
                {
                    timeDown.text = ((int)i).ToString();
                    lastTime = (int)i;
                    if (inOutCard && (int)i <= data.CountTime)
                    {
                        AudioController.PlaySound(AudioClipPathManager.PTimeup);
                    }
                }
                yield return null;
            }
            if (callback != null)
            {
                callback();
            }
            yield return new WaitForSeconds(3f);
            SetTimeDownActive(false);
        }

        /// <summary>
        /// Turning the timer on or off always stops the running countdown, so a timer hidden early
        /// never fires its timeout callback.
        /// </summary>
        public void SetTimeDownActive(bool active)
        {
            isTimeDownShow = active;
            timeDown.transform.parent.gameObject.SetActive(active);
            if (timeDownCort != null)
            {
                GenericHelp.StopCor(timeDownCort);
                timeDownCort = null;
            }
        }

        #endregion

        #region 聊天
        private Coroutine chatImgCort;
        private Coroutine chatTexCort;
        private Coroutine chatYYCort;
        /// <summary>
        /// Each chat type restarts its own hide coroutine, so a new message replaces the old one
        /// instead of being cut short by the earlier timer. Text presets play a matching voice
        /// line, and typed text stays for 2 s.
        /// </summary>
        public void ShowChatContent(byte chat_type, byte id, string content,List<byte> audio, string sex)
        {
            switch ((ChatType)chat_type)
            {
                case ChatType.Chat_Image:
                    ChatData data = RootData.ChatDataDic[ChatType.Chat_Image][id];
                    chatImg.gameObject.SetActive(true);
                    //计算速度
                    chatImg.speed = 1.0f / ((60f / data.Turn) / data.FrameCount);
                    if (chatImgCort != null)
                    {
                        GenericHelp.StopCor(chatImgCort);
                        chatImgCort = null;
                    }
                    chatImgCort = GenericHelp.StartCor(StopChatAnim(id.ToString(), data.Turn));
                    break;
                case ChatType.Chat_Text:
                    ChatData textData = RootData.ChatDataDic[ChatType.Chat_Text][id];
                    chatText.transform.parent.gameObject.SetActive(true);
                    chatText.text = textData.ChatStr;
                    if (chatTexCort != null)
                    {
                        GenericHelp.StopCor(chatTexCort);
                        chatTexCort = null;
                    }
                    AudioController.PlaySound(string.Format(AudioClipPathManager.PChatyy,sex,sex,id));
                    chatTexCort = GenericHelp.StartCor(StopChatTextAnim(textData.ShowTime));
                    break;
                case ChatType.Chat_Edit_Text:
                    chatText.transform.parent.gameObject.SetActive(true);
                    chatText.text = content;
                    if (chatTexCort != null)
                    {
                        GenericHelp.StopCor(chatTexCort);
                        chatTexCort = null;
                    }
                    chatTexCort = GenericHelp.StartCor(StopChatTextAnim(2));
                    break;
                case ChatType.Chat_Voice:
                    AudioController.SetPauseBGM(true);
                    // The voice bytes are decompressed and each pair is read as an Int16 with
                    // BitConverter. Dividing by short.MaxValue maps samples to about -1 to 1. A
                    // trailing odd byte is dropped. At 8000 mono samples per second, 16000 bytes
                    // make 8000 samples, shown as 1''.
                    byte[] voiceData = audio.ToArray();
                    //先解压缩
                    voiceData = CodeCompress.Decompress(voiceData);
                    int scalingFactor = short.MaxValue;
                    float[] floatData = new float[voiceData.Length / 2];
                    byte[] temp = new byte[2];
                    for (int j = 0; j < floatData.Length; j++)
                    {
                        temp[0] = voiceData[j * 2];
                        temp[1] = voiceData[j * 2 + 1];
                        float currentValue = System.BitConverter.ToInt16(temp, 0);
                        floatData[j] = currentValue / scalingFactor;
                    }
                    AudioClip clip = AudioClip.Create("talk", floatData.Length, 1, 8000, false);
                    clip.SetData(floatData, 0);
                    AudioController.PlaySound(clip);
                    //播放动画
                    chatyy.SetActive(true);
                    yytime.text = (int)(clip.length) + "''";
                    // An earlier voice message still playing has its timer stopped and the music
                    // unpaused before the new hide timer starts.
                    if (chatYYCort != null)
                    {
                        AudioController.SetPauseBGM(false);
                        GenericHelp.StopCor(chatYYCort);
                        chatYYCort = null;
                    }
                    chatYYCort = GenericHelp.StartCor(StopChatYYAnim(clip.length));
                    break;
            }
        }

        IEnumerator StopChatYYAnim(float time)
        {
            yield return new WaitForSeconds(time);
            chatyy.SetActive(false);
            chatYYCort = null;
            AudioController.SetPauseBGM(false, true);
        }

        IEnumerator StopChatTextAnim(float time)
        {
            yield return new WaitForSeconds(time);
            chatTexCort = null;
            chatText.transform.parent.gameObject.SetActive(false);
        }
        /// <summary>
        /// Replays the named state each time its normalized time passes 1, until it has completed
        /// count times, then hides the image.
        /// </summary>
        IEnumerator StopChatAnim(string name, uint count)
        {
            chatImg.Play(name, 0, 0);
            int countNum = 0;
            while (true)
            {
                AnimatorStateInfo animatorInfo = chatImg.GetCurrentAnimatorStateInfo(0);
                if (animatorInfo.normalizedTime > 1 && animatorInfo.IsName(name))//检测动作名称
                {
                    countNum += 1;
                    if (countNum >= count)
                    {
                        break;
                    }
                    chatImg.Play(name, 0, 0);
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    yield return new WaitForEndOfFrame();
                }
            }
            chatImg.gameObject.SetActive(false);
            chatImgCort = null;
        }
        #endregion

    }

    /// <summary>
    /// One card in the local hand. It keeps whether the card is raised, whether it may be chosen
    /// now and whether the current drag passed over it. A single tween slides the card up 20 units
    /// and back.
    /// </summary>
    private class CardRedThreeSampleInfo
    {
        private GameObject cardModel;
        private Image cardImg;
        private Button cardbtn;
        private bool pop;
        /// <summary>
        /// Set when the pointer enters the card during a drag. While set, the button is disabled so
        /// the press is not also counted as a click, and the release in Update resolves it.
        /// </summary>
        private bool select;//是否经历了 pop down
        private Tweener moveTweener;

        private bool canOutCard = false;
        /// <summary>
        /// Shared by every card and set by the room for the current phase, so any raise or lower
        /// triggers one re-check of the action buttons. It is null between turns.
        /// </summary>
        public static Action PopStateChangeCallBack = null;

        private CardRedThree card;
        public CardRedThreeSampleInfo(CardRedThree c,GameObject card_model)
        {
            cardModel = card_model;
            cardModel.SetActive(true);
            UGUIUtils.Attach(cardModel, this);
            UGUIUtils.AddListenClick(cardImg.gameObject, OnClickCard,false);
            UGUIUtils.AddListenEnter(cardImg.gameObject, OnEnter);
            card = c;
            cardImg.sprite = UGUIUtils.Load<Sprite>("Image/Play/Common/Card/" + card.Index);
            cardbtn = cardImg.GetComponent<Button>();
        }

        public bool Pop { get { return pop; } }
        public CardRedThree Card { get { return card; } }

        public void DeleteCard()
        {
            GameObject.Destroy(cardModel);
        }
        /// <summary>
        /// A card that cannot be chosen drops its drag mark without moving. Otherwise a marked card
        /// toggles once and becomes clickable again.
        /// </summary>
        public void RefrenshSelect()
        {
            if (!canOutCard)//如果没有出牌权则取消选中状态
            {
                select = false;
            }

            if (select)
            {
                PlayerAnim();
                cardbtn.interactable = true;
                select = false;
            }
        }

        /// <summary>
        /// reset true enables the card regardless of the list and lowers it if raised. Otherwise it
        /// is enabled only when its Index is in canOutCards, and a raised card outside the list is
        /// lowered.
        /// </summary>
        public void SetCanOutCardState(List<byte> canOutCards,bool reset = false)
        {
            bool canOutState = reset;
            if (!canOutState)
            {
                foreach (byte canOut in canOutCards)
                {
                    if (card.Index == canOut)
                    {
                        canOutState = true;
                        break;
                    }
                }
            }
            this.canOutCard = canOutState;
            if ((!canOutState && pop)||(reset && pop))
            {
                PlayerAnim();
            }
            cardbtn.interactable = canOutState;
            UGUIUtils.SetObjClickEnable(cardImg.gameObject,canOutState);
            UGUIUtils.SetObjEnterEnable(cardImg.gameObject,canOutState);

        }

        /// <summary>
        /// The matching card is forced up by setting pop false before toggling. Every other card is
        /// forced down, but only if its tween exists, since without one the toggle would create a
        /// tween that raises it.
        /// </summary>
        public void PopCard(List<byte> popCards)
        {
            foreach(byte popCard in popCards)
            {
                if(popCard == card.Index)
                {
                    pop = false;
                    PlayerAnim();
                    return;
                }
            }
            if (moveTweener != null)
            {   //游戏中首次 PlayerAnim 函数可能不会被调用 导致 moveTweener 为空，避免报空
                pop = true;
                PlayerAnim();
            }
        }

        private void OnEnter()
        {
            if (!select)
            {
                select = true;
                cardbtn.interactable = false;
                AudioController.PlaySound(AudioClipPathManager.PCardClick);
            }
        }

        /// <summary>
        /// Ignores clicks on a card already marked by a drag, since the release will toggle it.
        /// </summary>
        private void OnClickCard()
        {
            if (select)
            {
                return;
            }
            AudioController.PlaySound(AudioClipPathManager.PCardClick);
            PlayerAnim();
        }

        /// <summary>
        /// The first toggle builds the tween, which plays toward y = 20 at once and is kept alive
        /// for reuse. Later toggles play it forward or backward to match pop. Each toggle then
        /// fires the shared callback so the room re-checks the buttons.
        /// </summary>
        private void PlayerAnim()
        {
            pop = !pop;
            if(moveTweener == null)
            {
                moveTweener = cardImg.rectTransform.DOAnchorPosY(20, 0.1f).SetAutoKill(false);
            }
            else if (pop)
            {
                moveTweener.PlayForward();
            }
            else
            {
                moveTweener.PlayBackwards();
            }

            if (PopStateChangeCallBack != null)
            {
                PopStateChangeCallBack();
            }
        }

    }
    #endregion
}
