/*
 * Collects a six-digit room number from an on-screen keypad and sends a join request once the last
 * digit is in. index points at the slot the next key fills; OnBackSpace and OnReset move it back,
 * and OnPushKey sends the number as soon as the sixth slot is filled. The join reply only reports
 * failures. Entering the game is driven by the room-players push registered in Start, which loads
 * the play scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


// 加入房间界面
public class JoinRoomPanel : PlaneBase
{
    private static string PrefabPath = "Prefab/Main/joinRoomPanel";
    private static JoinRoomPanel instance = null;
    // 位数  
    private List<Text> nums = new List<Text>();

    // 房间号
    private Text num1;
    private Text num2;
    private Text num3;
    private Text num4;
    private Text num5;
    private Text num6;

    // 位数下标
    private int index = 0;


    private GameObject panelClose;

    // 重置
    private GameObject reset;
    // 退格
    private GameObject backspace;

    // 数字0-9
    private GameObject key0;
    private GameObject key1;
    private GameObject key2;
    private GameObject key3;
    private GameObject key4;
    private GameObject key5;
    private GameObject key6;
    private GameObject key7;
    private GameObject key8;
    private GameObject key9;


    public static JoinRoomPanel Open(Transform parent = null)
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

    void Start()
    {
		UGUIUtils.Attach(this.gameObject, this);

		UGUIUtils.AddListenClick(panelClose, Close);

		UGUIUtils.AddListenClick(reset, OnReset);
        UGUIUtils.AddListenClick(backspace, OnBackSpace);

		UGUIUtils.AddListenClick(key0, () => { OnPushKey("0"); });
        UGUIUtils.AddListenClick(key1, () => { OnPushKey("1"); });
        UGUIUtils.AddListenClick(key2, () => { OnPushKey("2"); });
        UGUIUtils.AddListenClick(key3, () => { OnPushKey("3"); });
        UGUIUtils.AddListenClick(key4, () => { OnPushKey("4"); });
        UGUIUtils.AddListenClick(key5, () => { OnPushKey("5"); });
        UGUIUtils.AddListenClick(key6, () => { OnPushKey("6"); });
        UGUIUtils.AddListenClick(key7, () => { OnPushKey("7"); });
        UGUIUtils.AddListenClick(key8, () => { OnPushKey("8"); });
        UGUIUtils.AddListenClick(key9, () => { OnPushKey("9"); });

        // The order of this list sets the digit order: num1 takes the first key and the most
        // significant digit.
        nums = new List<Text> {num1, num2, num3, num4, num5, num6 };

        AddRegistNotifyUpdateUICallback(GameNetwork.Msg_ID.S2C_SEND_ROOM_PLAYERS_ID, EnterScene);
    }

    void Close()
    {
        this.Disable();
    }

    void OnReset()
    {
        foreach (Text item in nums)
        {
            item.text = string.Empty;
        }

        index = 0;
    }

    void OnBackSpace()
    {
        // At index 0 nothing is cleared. Otherwise the cursor steps back first, because index
        // points at the empty slot after the last digit.
        if (index > 0)
        {
            index--;
            nums[index].text = string.Empty;  
        }
    }

    void OnPushKey(string key)
    {
        nums[index].text = key;

        // After the sixth digit, index stays at 5 instead of advancing, so nums[index] stays in
        // range. The slots are joined and parsed, e.g. keys 0,1,2,3,4,5 give "012345" and room
        // number 12345.
        if (index >= nums.Count - 1)
        {
            uint roomnum = 0;
            string numStr = string.Empty;

            foreach (Text item in nums)
            {
                numStr += item.text;
            }
            roomnum = uint.Parse(numStr);

            // The slots are cleared before the request goes out, so the keypad is empty whatever
            // the reply.
            OnReset();
            // 加入房间
            QueryAssmbly.C2S_Join_Room(roomnum, (var) =>
            {
                GameNetwork.S2C_Response_Join_Room recvMsg = var as GameNetwork.S2C_Response_Join_Room;

                switch ((GameNetwork.Join_Room_Result)recvMsg.Result)
                {
                // Success needs nothing here; the scene change comes from the room-players push
                // handled by EnterScene.
                case GameNetwork.Join_Room_Result.Join_Room_Result_Success:
                    break;
                case GameNetwork.Join_Room_Result.Join_Room_Result_Fail_Full:
                    MessageBox.ShowText("加入失败！房间人数已满");
                    break;
                case GameNetwork.Join_Room_Result.Join_Room_Result_Fail_Not_Exist:
                    MessageBox.ShowText("加入失败！房间号不存在");
                    break;
                case GameNetwork.Join_Room_Result.Join_Room_Result_Fail_Have_In:
                    MessageBox.ShowText("加入失败！ 已在该房间内");
                    break;
                default:
                    MessageBox.ShowText("加入失败！");
                    break;
                }
            });
        }
        else
        {
            index++;
        }
    }

    void EnterScene(GameNetwork.Message message)
    {
        // Covers the screen with the mask before loading the play scene; the mask object is kept
        // across scene loads.
        MaskAnim.ShowMask(false, 0, () => { UGUIUtils.LoadScene(Scene.SCENE_PLAY); });
    }
}
