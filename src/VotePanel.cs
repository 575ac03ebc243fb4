/*
 * Shows a vote on dismissing the current room: who started it, a countdown bar, agree and deny
 * buttons, and one colored marker plus one name/status row per player. Open creates the panel
 * once; its Awake builds the per-player rows and registers VoteFanalResult for the final-result
 * message, and ResetData then starts the countdown. Refresh redraws markers and rows from the
 * server's vote list and tallies the votes. VoteFanalResult stops the countdown, reports the
 * tally, and either leaves the room or closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using GameNetwork;

public class VotePanel : PlaneBase
{
  public static VotePanel instance;
  private static string PrefabPath = "Prefab/Play/votePanel";
  private Image sliderImg;
  private Text initiator;
  private Slider timeDown;
  private Button agree;
  private Button deny;
  private GameObject votemodel;             // 投票进度选项
  private GameObject voteInfoModel;             // 投票进度选项

  private Coroutine timeDownCor;
  List<Image> votes = new List<Image>();
  List<VoteInfo> voteInfo = new List<VoteInfo>();
  /// <summary>
  /// Cleared when a vote starts and set again only by the final result, so calling Open during a
  /// running vote does not reset it.
  /// </summary>
  private bool canReset = true;

  int agreeNum;
  int denyNum;

  public static VotePanel Open(uint role_id, Transform parent = null)
  {
    if (!instance)
    {
      instance = UGUIUtils.LoadPrefab<VotePanel>(PrefabPath, parent);
    }
    instance.ResetData(role_id);
    return instance;
  }

  private void Awake()
  {
    instance = this;
    UGUIUtils.Attach(this.gameObject, this);
    UGUIUtils.AddListenClick(agree.gameObject, OnAgree);
    UGUIUtils.AddListenClick(deny.gameObject, OnDeny);

    AddRegistNotifyUpdateUICallback(Msg_ID.S2C_DISMISS_ROOM_VOTE_FANAL_RESULT_ID, VoteFanalResult);
    InitData();
  }
  private void InitData()
  {
    votemodel.SetActive(false);
    voteInfoModel.SetActive(false);
    // Markers and rows are built once, for the player count at Awake. Refresh indexes them by
    // position, so the vote list must not be longer than this count.
    for (int i = 0; i < PlayerInfo.roomData.PlayerNum; i++)
    {
      GameObject obj = GameObject.Instantiate(votemodel, votemodel.transform.parent, false);
      obj.SetActive(true);
      Image img = obj.GetComponent<Image>();
      img.color = GetColorByResult((byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_None);
      votes.Add(img);

      GameObject info = GameObject.Instantiate(voteInfoModel, voteInfoModel.transform.parent, false);
      info.SetActive(true);
      VoteInfo vote = new VoteInfo(info);
      voteInfo.Add(vote);
    }

    timeDown.minValue = 0f;
    // The countdown length comes from the per-game-type config, so the bar spans 0 to
    // DismissVoteTime.
    timeDown.maxValue = RootData.GeneralDataDic[(Game_Type)PlayerInfo.roomData.GameType].DismissVoteTime;
    timeDown.value = timeDown.maxValue;
    sliderImg = timeDown.fillRect.GetComponent<Image>();
  }

  private void ResetData(uint role_id)
  {
    if (!canReset)
    {
      return;
    }
    SetBtnState(true);
    canReset = false;
    Room_Player_Info info = PlayerInfo.roomData.GetPlayerInfoByRoleID(role_id);
    initiator.text = "玩家: " + UGUIUtils.GetNickNameByGender(info.NickName, info.Gender) + " 发起了解散房间的投票";
    timeDown.value = timeDown.maxValue;
    this.gameObject.SetActive(true);
    timeDownCor = StartCoroutine(TimeDown());
    sliderImg.color = Color.green;
  }

  IEnumerator TimeDown()
  {
    while (timeDown.value > 0)
    {
      // The fraction remaining picks the color, green when full and red when empty; e.g. 15 of 30
      // seconds left gives the halfway color.
      sliderImg.color = Color.Lerp(Color.red, Color.green, timeDown.value / timeDown.maxValue);
      timeDown.value -= Time.deltaTime;
      yield return null;
    }
    timeDown.value = 0;
    timeDownCor = null;
  }
  public void Refresh(List<RoomRoleDismissVote> voteState)
  {
    agreeNum = 0;
    denyNum = 0;
    RoomRoleDismissVote[] states = voteState.ToArray();
    for (int i = 0; i < states.Length; i++)
    {
      // Once the local player's agree vote is on the server list, the buttons stay disabled.
      if (states[i].RoleID == PlayerInfo.RoleID && states[i].Result == (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree)
      {
        // 投票成功（没有拒绝）按钮禁用
        SetBtnState(false);
      }
      if (states[i].Result == (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree)
      {
        agreeNum++;
      }
      else
      {
        // Every result other than Agree, including None, is counted here.
        denyNum++;
      }
      votes[i].color = GetColorByResult(states[i].Result);
      voteInfo[i].Refresh(states[i]);
    }
 }

  Color GetColorByResult(byte result)
  {
    switch ((Room_Dismiss_Vote_State)result)
    {
      case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_None:
        return Color.gray;
      case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree:
        return Color.green;
      case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Deny:
        return Color.red;
      default:
        return Color.gray;
    }
  }

  void OnAgree()
  {
    QueryAssmbly.C2S_Dismiss_Room_Vote_Result(PlayerInfo.roomData.RoomCode, (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree);
    SetBtnState(false);
  }

  void OnDeny()
  {
    QueryAssmbly.C2S_Dismiss_Room_Vote_Result(PlayerInfo.roomData.RoomCode, (byte)Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Deny);
    SetBtnState(false);
  }
  void SetBtnState(bool interable)
  {
    agree.interactable = interable;
    deny.interactable = interable;
    UGUIUtils.SetObjClickEnable(agree.gameObject, interable);
    UGUIUtils.SetObjClickEnable(deny.gameObject, interable);
  }

  void VoteFanalResult(Message msg)
  {
    // Stops the countdown so the next vote starts it afresh.
    if (timeDownCor != null)
      StopCoroutine(timeDownCor);
    canReset = true;
    S2C_Dismiss_Room_Vote_Fanal_Result response = msg as S2C_Dismiss_Room_Vote_Fanal_Result;
    // Rich-text tally in agree/deny form, e.g. 3/1, using the counts from the last Refresh.
    string result = "<color=green>{0}</color>/<color=red>{1}</color>";
    if (response.Dismiss)
    {
      MessageBox.ShowText(string.Format(result, agreeNum, denyNum) + "  玩家同意解散房间!");
      MessageBox.ShowBox("房间已解散，马上退出房间！", () =>
      {
        // Confirming the box sets the room's GState to STATE_LEAVE_ROOM.
        RedThreeRoom.Instance.GState = RedThreeRoom.GameState.STATE_LEAVE_ROOM;
      }, null, false);
      Close();
    }
    else
    {
      // Invoke finds Close by name, so renaming Close breaks this delayed close; the panel stays
      // up for 2 seconds to show the result.
      Invoke("Close", 2f);
      MessageBox.ShowText(string.Format(result, agreeNum, denyNum) + "  玩家拒绝解散!");
    }
  }

  void Close()
  {
    Disable();
  }

  public class VoteInfo
  {
    // 投票进度
    GameObject obj;
    Text playerName;
    Text voteState;
    public VoteInfo(GameObject obj)
    {
      this.obj = obj;
      UGUIUtils.Attach(obj, this);
    }
    public void Refresh( RoomRoleDismissVote vote )
    {
      Room_Player_Info info = PlayerInfo.roomData.GetPlayerInfoByRoleID(vote.RoleID);
      playerName.text = UGUIUtils.GetNickNameByGender(info.NickName, info.Gender);
      voteState.text = GetVoteStateStr(vote.Result);
    }
    /// <summary>
    /// Unknown states show the same voting-in-progress text as None.
    /// </summary>
    string GetVoteStateStr(byte state)
    {
      switch ((Room_Dismiss_Vote_State)state)
      {
        case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_None:
          return "<color=orange>投票中</color>";
        case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Agree:
          return "<color=green>同意</color>";
        case Room_Dismiss_Vote_State.Room_Dismiss_Vote_State_Deny:
          return "<color=red>拒绝</color>";
        default:
          return "<color=orange>投票中</color>";
      }
    }
  }
}
