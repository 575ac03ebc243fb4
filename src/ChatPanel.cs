/*
 * Chat panel for the current room. Open loads the prefab once and later just reactivates the
 * instance that Awake stored. Start clones the hidden image and text templates once for each
 * preset entry in RootData.ChatDataDic. Each clone, the send button and the recorder release end
 * by closing the panel after sending or stopping.
 */
using GameNetwork;
using UnityEngine;
using UnityEngine.UI;

public class ChatPanel : PlaneBase
{
    static ChatPanel instance;
    GameObject panelClose;
    GameObject chatTextModel;

    GameObject chatImageModel;
    GameObject sendText;
    GameObject recoder;
    InputField inputText;

    static string PrefabPath = "Prefab/Play/chatPanel";

    public static ChatPanel Open(Transform parent = null)
    {
        if (!instance)
        {
            UGUIUtils.LoadPrefab(PrefabPath, parent);
        }
        else
            instance.gameObject.SetActive(true);

        return instance;
    }
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        UGUIUtils.Attach(gameObject, this);
        UGUIUtils.AddListenClick(panelClose, Close);
        UGUIUtils.AddListenClick(sendText, OnSendMyText);
        UGUIUtils.AddListenPointDown(recoder, OnRecoder);
        UGUIUtils.AddListenPointUp(recoder, OnStopRecoder);

        // Templates are hidden so only the clones show, and each clone is switched on after it is
        // copied.
        chatImageModel.SetActive(false);
        chatTextModel.SetActive(false);

        InitChatContent();
    }


    void InitChatContent()
    {
        var dataDic = RootData.ChatDataDic;

        foreach (var dataType in dataDic)
        {
            switch (dataType.Key)
            {
                case ChatType.Chat_Image:
                    {
                        foreach (var chatImg in dataType.Value)
                        {
                            var img = UGUIUtils.Load<Sprite>("Image/Common/Chat/" + chatImg.Value.ChatStr);
                            var model = Instantiate(chatImageModel.gameObject, chatImageModel.transform.parent, false);
                            model.GetComponent<Image>().sprite = img;
                            model.SetActive(true);
                            // Each foreach iteration captures its own chatImg, so every clone
                            // sends its own ChatID with empty text and no audio.
                            UGUIUtils.AddListenClick(model, (() => { SendChatMsg(ChatType.Chat_Image, chatImg.Value.ChatID, string.Empty, new byte[0]); }));
                        }
                    }
                    break;
                case ChatType.Chat_Text:
                    {
                        foreach (var chatTxt in dataType.Value)
                        {
                            var model = Instantiate(chatTextModel.gameObject, chatTextModel.transform.parent, false);
                            model.SetActive(true);
                            model.GetComponentInChildren<Text>().text = chatTxt.Value.ChatStr;
                            UGUIUtils.AddListenClick(model, ()=> { SendChatMsg(ChatType.Chat_Text, chatTxt.Value.ChatID, string.Empty, new byte[0]); });
                        }
                    }
                    break;

                // Other chat types get no preset buttons.
                default:
                    break;
            }
        }
    }


    /// <summary>
    /// Sends to the room code in PlayerInfo.roomData with no reply callback and closes the panel
    /// without waiting.
    /// </summary>
    void SendChatMsg(ChatType type, byte id, string content, byte[] audio)
    {
            QueryAssmbly.C2S_Chat(PlayerInfo.roomData.RoomCode, type ,id, content, audio,null);
        Close();
    }

    void OnSendMyText()
    {
        if (string.IsNullOrEmpty(inputText.text))
        {
            MessageBox.ShowText("聊天内容不能为空！");
            return;
        }
        // The text is copied before the field is cleared, and typed messages always use ChatID 0.
        var str = inputText.text;
        inputText.text = string.Empty;
        SendChatMsg(ChatType.Chat_Edit_Text, 0, str, new byte[0]);
    }

    void Close()
    {
        Disable();
    }

    /// <summary>
    /// Pressing the recorder starts recording under this panel, and releasing it stops recording
    /// and closes the panel.
    /// </summary>
    void OnRecoder()
    {
        RecoderPanel.StartRecoder(transform, null);
    }
    void OnStopRecoder()
    {
        RecoderPanel.StopRecoder();
        Close();
    }
}
