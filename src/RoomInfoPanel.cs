/*
 * Lists the rooms the local player created, with per-row buttons to share or dismiss each room,
 * and requests the list again every 60 seconds. Open loads the panel once, and RefreshData hides
 * the old rows. OnOpenComplete then shows a wait mask with raycasts off and requests the records,
 * with Refresh as the reply handler. Refresh starts InstantiateModel, which sorts the records,
 * fills a pool of MyCreateRoomInfo rows cloned from a hidden template one per frame, and restarts
 * the periodic refresh loop. Dismiss replies update a row's cached state locally and redraw it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using GameNetwork;
using DG.Tweening;
public class RoomInfoPanel : PlaneBase
{
  private static RoomInfoPanel instance;
  private static string PrefabPath = "Prefab/Main/RoomInfoPanel";
  private GameObject panelClose;
  private GameObject roomModel;
  private GameObject createRoomTip;
  private Coroutine refreshCor;
  /// <summary>
  /// Row pool. It only grows; rows beyond the current record count are hidden.
  /// </summary>
  List<MyCreateRoomInfo> createList = new List<MyCreateRoomInfo>();
  public static void Open(Transform parent = null)
  {
    if (!instance)
    {
      instance = UGUIUtils.LoadPrefab<RoomInfoPanel>(PrefabPath, parent);
    }
    instance.RefreshData();
  }
  private void Awake()
  {
    UGUIUtils.Attach(this.gameObject, this);
    UGUIUtils.AddListenClick(panelClose, Close);
    UGUIUtils.AddListenClick(createRoomTip, OpenCreateRoom);
    // The template row stays hidden; only its clones are shown.
    roomModel.SetActive(false);
  }

  void RefreshData()
  {
    this.gameObject.SetActive(true);
    foreach (var item in createList)
    {
      item.SetActive(false);
    }
    // The empty-list tip stays hidden until a reply shows whether there are any records.
    createRoomTip.SetActive(false);
  }

  void OpenCreateRoom()
  {
    Close();
    CreateRoomPanel.Open(this.transform.parent);
  }

  public override void OnOpenComplete()
  {
    base.OnOpenComplete();
    WaitRelevant.WaitMsg("刷新列表...", false);
    QueryAssmbly.C2S_Create_Room_Record(Refresh);
  }

  private void Refresh(Message msg)
  {
    var response = msg as S2C_Response_Create_Room_Record;
    // A reply that arrives after the panel is hidden is dropped.
    if (this.gameObject.activeInHierarchy)
    {
      StartCoroutine(InstantiateModel(response.CreateRoomRecords));
    }
  }

  private IEnumerator InstantiateModel(List<Room_Record_Info> createRoomRecords)
  {
    // Sorts ascending by RoomState, so lower state values come first. List.Sort is not stable, so
    // rows with the same state may change order between refreshes.
    createRoomRecords.Sort(delegate (Room_Record_Info l, Room_Record_Info r)
    {
      if (l.RoomState < r.RoomState)
      {
        return -1;
      }
      else if (l.RoomState > r.RoomState)
      {
        return 1;
      }
      return 0;
    });
    createRoomTip.SetActive(createRoomRecords.Count <= 0);
    WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
    int i = 0;
    foreach (var item in createRoomRecords)
    {
      MyCreateRoomInfo info = null;
      // Reuses an existing row when there is one, otherwise clones the hidden template; rows left
      // over from a longer list are hidden below.
      if (createList.Count > i)
      {
        info = createList[i];
      }
      else
      {
        GameObject row = GameObject.Instantiate(roomModel, roomModel.transform.parent, false);
        info = new MyCreateRoomInfo(row);
        createList.Add(info);
      }
      info.Refresh(item);
      info.SetActive(true);

      i++;
      // Filling one row per frame spreads the cost of cloning and filling rows.
      yield return null;
    }
    for (; i < createList.Count; i++)
    {
      createList[i].SetActive(false);
    }

    // Every reply ends here, including the ones the loop itself triggered, so stopping the
    // previous loop keeps a single 60-second timer running.
    if (refreshCor != null)
    {
      StopCoroutine(refreshCor);
    }
    refreshCor = StartCoroutine(RequestRefreshRoomData());
  }

  IEnumerator RequestRefreshRoomData()
  {
    while (true)
    {
      yield return new WaitForSeconds(60f);
      WaitRelevant.WaitMsg("刷新列表...", false);
      QueryAssmbly.C2S_Create_Room_Record(Refresh);
    }
  }

  void Close()
  {
    WaitRelevant.Close(WaitRelevant.MaskType.WaitMsg);
    Disable();
  }

  public class MyCreateRoomInfo
  {
    // 我创建的房间itemu
    private GameObject model;
    private Text roomCode;
    private Text gameType;
    private Text gameNum;
    private Text gamePlayerNum;
    private Text gameState;
    private Text showCardNum;
    private Button shareURL;
    private Button dissolveRoom;
    private Room_Record_Info info;
    public MyCreateRoomInfo(GameObject obj)
    {
      model = obj;
      UGUIUtils.Attach(obj, this);
      UGUIUtils.AddListenClick(shareURL.gameObject, OnShareURL);
      UGUIUtils.AddListenClick(dissolveRoom.gameObject, OnDissolve);
    }
    public void Refresh(Room_Record_Info info)
    {
      this.info = info;
      // D6 pads the room code to six digits, e.g. 4821 becomes 004821.
      roomCode.text = info.BaseInfo.RoomCode.ToString("D6");
      gameType.text = UGUIUtils.GetGameNameByType(info.BaseInfo.GameType);
      gameNum.text = info.BaseInfo.GameNum.ToString();
      gamePlayerNum.text = info.BaseInfo.PlayerNum.ToString();
      showCardNum.text = info.BaseInfo.ShowOtherHandCardNum ? "显示" : "不显示";
      gameState.text = UGUIUtils.GetRoomStateNameByType(info.RoomState);

      // Dismissing is allowed only in the None state; sharing is allowed in every state except
      // Dismissed.
      dissolveRoom.interactable = info.RoomState == (byte)Room_Record_State.Room_Record_State_None;
      UGUIUtils.SetObjClickEnable(dissolveRoom.gameObject, dissolveRoom.interactable);

      shareURL.interactable = info.RoomState != (byte)Room_Record_State.Room_Record_State_Dismissed;
      UGUIUtils.SetObjClickEnable(shareURL.gameObject, shareURL.interactable);
    }
    public void SetActive(bool active)
    {
      model.SetActive(active);
    }
    void OnDissolve()
    {
      MessageBox.ShowBox("您确定要解散房间吗?", () =>
      {
        QueryAssmbly.C2S_Dismiss_Room(Room_Dismiss_Reason.Room_Dismiss_Reason_Normal, info.BaseInfo.RoomCode, DismissRoomResponse);
      });
    }
    private void DismissRoomResponse(Message msg)
    {
      var response = msg as S2C_Response_Dismiss_Room;
      // The cached state is changed locally and the row redrawn. For example, Using marks the room
      // as Gaming, which disables dismissing but keeps sharing. Unknown results leave the state as
      // it was.
      switch ((Room_Dismiss_Result)response.Result)
      {
        case Room_Dismiss_Result.Room_Dismiss_Result_Closed:
          MessageBox.ShowText("房间已关闭");
          info.RoomState = (byte)Room_Record_State.Room_Record_State_Dismissed;
          break;
        case Room_Dismiss_Result.Room_Dismiss_Result_Success_Back_Diamond:
        case Room_Dismiss_Result.Room_Dismiss_Result_Success_Without_Diamond:
          MessageBox.ShowText("房间已解散完成");
          info.RoomState = (byte)Room_Record_State.Room_Record_State_Dismissed;
          break;
        case Room_Dismiss_Result.Room_Dismiss_Result_Using:
          MessageBox.ShowText("房间正在使用中，无法解散!");
          info.RoomState = (byte)Room_Record_State.Room_Record_State_Gaming;
          break;
        default:
          MessageBox.ShowText("请求出错");
          break;
      }
      Refresh(info);
    }
    void OnShareURL()
    {
      // The share text holds the padded room code, the game count and whether other players'
      // remaining cards are shown.
      string text = string.Format(" 房号【{0}】\n {1}局/{2}", info.BaseInfo.RoomCode.ToString("D6"), info.BaseInfo.GameNum.ToString(), info.BaseInfo.ShowOtherHandCardNum ? "显示玩家剩余手牌" : "不显示玩家剩余手牌");
      WXSdkManager.Instance.ShareURL(text, OnShareURLCallback);
    }
    void OnShareURLCallback(bool success)
    {
      if (success)
      {
        MessageBox.ShowText("分享成功");
      }
      else
      {
        MessageBox.ShowText("分享失败");
      }
    }
  }
}
