/*
 * Shows the end-of-round results panel for a card-game room, with one row per player giving the
 * change amount, rank, red-three markers, a marker for the local player, an avatar and the
 * leftover cards. Open stores the server result and round number in static fields. It then either
 * loads the prefab, whose Awake sets instance and whose Start binds fields and calls
 * RefreshResult, or reactivates the existing instance and refreshes it. RefreshResult orders
 * players by seat, finds the largest change and fills reused or cloned rows. The continue and
 * leave buttons drive the room's state machine, and Leave destroys the cloned card images before
 * calling Disable.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
//红三小结算
public class GameResult : PlaneBase
{
    static string PrefabPath = "Prefab/Play/RedThree/gameResult";
    /// <summary>
    /// These are static so Open can set them before any instance exists, and Start can still read
    /// them later.
    /// </summary>
    static GameNetwork.S2C_Send_Game_Result gameResult;
    static ushort roundResult;
    public class ResultSample
    {
        private Text resultChangeNum, resultPlayerName, resultRankNum;
        private Image resultPlayerIcon, remainHandCardModel;

        private GameObject model, resultGold, redThree1, redThree2,
            redThreeTem, myIdentify, winMax;
        private Text resultScoreText;
        private GameRedThree_Result result;
        List<GameObject> remainCards = new List<GameObject>();
        /// <summary>
        /// Attach fills the private fields from the model's children before they are used, and the
        /// template card is hidden so only its clones are visible.
        /// </summary>
        public ResultSample(GameObject model)
        {
            UGUIUtils.Attach(model, this);
            remainHandCardModel.gameObject.SetActive(false);
            model.SetActive(true);
            redThreeTem.SetActive(false);
            this.model = model;
        }
        /// <summary>
        /// maxNum is the round's highest change, so on the last round the winMax badge marks each
        /// row equal to it, unless it is zero. For example, changes 30, -10 and -20 give maxNum 30,
        /// and only the 30 row shows the badge; tied rows would all show it.
        /// </summary>
        public void RefreshResult(GameRedThree_Result result, bool isScore, bool isLastRound, uint heart3RoleID, uint diamondRoleID, int maxNum)
        {
            this.result = result;
            resultGold.SetActive(!isScore);
            resultScoreText.transform.parent.gameObject.SetActive(isScore);
            resultScoreText.text = isLastRound ? "总" : "分";
            int changeNum = isScore ? result.ScoreChange : result.MoneyChange;
            winMax.SetActive(changeNum >= maxNum && maxNum != 0 && isLastRound);
            // Positive values get a "+" prefix, and zero prints as "0" in green because only
            // negative values turn red.
            resultChangeNum.text = changeNum > 0 ? "+" + changeNum : changeNum.ToString();
            resultChangeNum.color = changeNum < 0 ? Color.red : Color.green;
            if (result.RoleID == PlayerInfo.RoleID)
                AudioController.PlaySound(changeNum < 0 ? AudioClipPathManager.PFail : AudioClipPathManager.PWin);
            Room_Player_Info info = PlayerInfo.roomData.GetPlayerInfoByRoleID(result.RoleID);
            resultPlayerName.text = info.NickName;
            resultRankNum.text = UGUIUtils.GetRankStr(result.Ranking);

            string nick = UGUIUtils.GetNickNameByGender(info.NickName, info.Gender);

            //红桃3
            redThree1.SetActive(heart3RoleID == result.RoleID);
            //方块3
            redThree2.SetActive(diamondRoleID == result.RoleID);

            redThreeTem.SetActive(redThree1.activeSelf || redThree2.activeSelf);
            //自己
            myIdentify.SetActive(result.RoleID == PlayerInfo.RoleID);


            // The sprite is set inside the callback, so it may appear after the rest of the row.
            UGUIUtils.GetPlayerIcon(info.RoleID, info.HeadURL, info.Gender, (t) =>
            {
                resultPlayerIcon.sprite = t;
            });
            // Card clones are appended without clearing, so Leave must run between refreshes or
            // the cards pile up.
            RefreshRemainCard();
        }
        public void Leave()
        {
            foreach (var item in remainCards)
            {
                GameObject.Destroy(item);
            }
            remainCards.Clear();
        }
        /// <summary>
        /// Makes one clone of the hidden template per byte in RemainHandCars, and the byte's value
        /// becomes the sprite's file name.
        /// </summary>
        void RefreshRemainCard()
        {
            foreach (byte item in result.RemainHandCars)
            {
                GameObject cardObj = GameObject.Instantiate(remainHandCardModel.gameObject, remainHandCardModel.transform.parent, false);
                cardObj.SetActive(true);

                cardObj.GetComponent<Image>().sprite = UGUIUtils.Load<Sprite>("Image/Play/Common/Card/" + item);
                remainCards.Add(cardObj);
            }
        }
    }
    public static GameResult instance;
    GameObject resultModel;
    GameObject resultShare, resultCoutinue, resultLeave;
    Text resultroundNum, resulTitle, resultbombNum,
        rateNum;

    List<ResultSample> resultSample = new List<ResultSample>();

    bool isLastRound;

    /// <summary>
    /// On the first call, RefreshResult is left to Start; afterwards it runs immediately on the
    /// kept instance.
    /// </summary>
    public static GameResult Open(GameNetwork.S2C_Send_Game_Result game_result, ushort round_result, Transform parent)
    {
        gameResult = game_result;
        roundResult = round_result;
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
        {
            instance.gameObject.SetActive(true);
            instance.RefreshResult();

        }
        return instance;
    }

    void Awake()
    {
        instance = this;
    }
    void Start()
    {
        UGUIUtils.Attach(gameObject, this);


        UGUIUtils.AddListenClick(resultShare, OnShare, true);

        UGUIUtils.AddListenClick(resultCoutinue, OnCoutinue, true);

        UGUIUtils.AddListenClick(resultLeave, OnLeave, true);

        resultModel.SetActive(false);
        RefreshResult();
    }
    void RefreshResult()
    {
        // The last round is the one whose number equals the room's GameNum.
        isLastRound = roundResult == PlayerInfo.roomData.GameNum;
        // Continue is hidden only for a score room on its last round, while Leave appears only on
        // the last round.
        resultCoutinue.SetActive((PlayerInfo.roomData.IsScore && !isLastRound) ||
            (!PlayerInfo.roomData.IsScore));
        resultLeave.SetActive(isLastRound);
        // The bomb count shows for money rooms, and for score rooms only when bomb doubling is on.
        resultbombNum.gameObject.SetActive((PlayerInfo.roomData.IsScore && PlayerInfo.roomData.IsBombDouble) ||
            (!PlayerInfo.roomData.IsScore));
        rateNum.gameObject.SetActive(!PlayerInfo.roomData.IsScore);
        resultbombNum.text = "炸弹数：" + PlayerInfo.roomData.BombNum;
        rateNum.text = "底分扣除：-" + PlayerInfo.roomData.Rate;

        resulTitle.text = isLastRound ? "最终结算" :
            string.Format("<size=48>局数 ({0}/{1})</size>", roundResult, PlayerInfo.roomData.GameNum);
        resultroundNum.text = string.Format("<size=48>局数 ({0}/{1})</size>",
            roundResult, PlayerInfo.roomData.GameNum);
        //排序
        byte lpos, rpos = 0;
        // Sorts a copy so the server's list keeps its order.
        var results = new List<GameRedThree_Result>(gameResult.GameResult);
        // Sorts ascending by seat, so rows appear in seating order.
        results.Sort((l, r) =>
        {
            lpos = PlayerInfo.roomData.GetPlayerInfoByRoleID(l.RoleID).GamePosition;
            rpos = PlayerInfo.roomData.GetPlayerInfoByRoleID(r.RoleID).GamePosition;
            if (lpos > rpos) return 1;
            else if (lpos < rpos) return -1;
            return 0;
        });
        ResultSample rs = null;

        // Sorting the changes in descending order puts the largest at index 0, which becomes
        // maxNum for every row.
        List<int> list = new List<int>();
        foreach (var item in results)
        {
            if (PlayerInfo.roomData.IsScore)
                list.Add(item.ScoreChange);
            else
                list.Add(item.MoneyChange);
        }
        list.Sort((l, r) =>
        {
            if (l > r) return -1;
            else if (l < r) return 1;
            return 0;
        });
        int changeNum = list[0];
        int num = 0;
        //刷新结算
        foreach (var item in results)
        {
            // Rows are reused by index, and a new row is cloned from the template only when the
            // existing ones run out. Rows beyond the current result count are left untouched.
            if (num < resultSample.Count)
            {
                rs = resultSample[num];
            }
            else
            {
                rs = new ResultSample(GameObject.Instantiate(resultModel, resultModel.transform.parent, false));
                resultSample.Add(rs);
            }
            rs.RefreshResult(item, PlayerInfo.roomData.IsScore, isLastRound, gameResult.Heart3RoleID,
                gameResult.Diamond3RoleID, changeNum);
            num++;
        }
    }

    void OnShare()
    {
        StartCoroutine(WXSdkManager.Instance.SharePic(WXSdkManager.WXSceneSession));
    }

    /// <summary>
    /// In a money room, the open-room entry for this game type whose rate matches the room's rate
    /// sets the required money. If the player has less, a store prompt appears and the round is not
    /// restarted.
    /// </summary>
    void OnCoutinue()
    {
        //金币桌
        if (!PlayerInfo.roomData.IsScore)
        {
            //判断花费
            var info = RootData.GoldOpenRoomDic[(GameNetwork.Game_Type)PlayerInfo.roomData.GameType].Find(var =>
            {
                if (var.rate == PlayerInfo.roomData.Rate) return true;
                return false;
            });
            if (PlayerInfo.Money < info.condition)
            {
                MessageBox.ShowBox("金币不足，是否需要购买?", () =>
                 {

                     UGUIUtils.OpenGameStore(transform);
                 });
                return;
            }
        }
        // The room state moves to reset before this panel clears its cards.
        RedThreeRoom.Instance.GState = RedThreeRoom.GameState.STATE_RESET_GAME;

        Leave();
    }

    void OnLeave()
    {
        // A score room leaves straight through the state machine, while a money room first asks
        // for confirmation and then sends a leave request.
        if (PlayerInfo.roomData.IsScore)
        {
            RedThreeRoom.Instance.GState = RedThreeRoom.GameState.STATE_LEAVE_ROOM;
            return;
        }
        MessageBox.ShowBox("您确定要退出房间吗?", () =>
        {
            QueryAssmbly.C2S_Leave_Room(PlayerInfo.roomData.RoomCode, GameNetwork.Leave_Room_Reason.Leave_Room_Reason_Leave, LeaveRoomResponse);
        });
    }

    void LeaveRoomResponse(GameNetwork.Message message)
    {
        // Only a success result changes state, so any other result leaves the panel as it is.
        var info = message as GameNetwork.S2C_Response_Leave_Room;
        GameNetwork.Leave_Room_Result result = (GameNetwork.Leave_Room_Result)info.Result;
        if (result == GameNetwork.Leave_Room_Result.Leave_Room_Result_Success)
            RedThreeRoom.Instance.GState = RedThreeRoom.GameState.STATE_LEAVE_ROOM;
    }
    /// <summary>
    /// Each row destroys its card clones before Disable is called.
    /// </summary>
    void Leave()
    {
        resultSample.ForEach(var =>
        {
            var.Leave();
        });
        Disable();
    }
}
