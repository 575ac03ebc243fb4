/*
 * Provides two shared popups from one prefab: a confirm box with sure and cancel callbacks, and a
 * short text toast that slides in and back out. Both static entry points load the prefab under
 * RootCanvas on first use and keep the returned component as Instance. A new ShowBox replaces the
 * stored callbacks of a box still open. Close clears them, so a second click cannot run a callback
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MessageBox : MonoBehaviour {

    private static MessageBox Instance;

    private static string PrefabPath = "Prefab/Common/messageBox";

    private enum MessageType
    {
        MessageBox,
        MessageText
    }

    // 回调函数
    private System.Action sureCallback;
    private System.Action cancelCallback;

    // 组件
    private Image grayMask;
    private Sequence seq;

    private GameObject sure;
    private GameObject cancel;
    
    // message UI组件
    private Text message;
    // messageBox组件
    private GameObject messageBoxbg;

    // text UI组件
    private Text messageText;
    // messageText组件
    private GameObject messageTextBg;

    // 弹出框
    public static void ShowBox(string text, System.Action sure_callback = null, System.Action cancel_callback = null, bool show_cancel_btn = true)
    {
        if (Instance == null)
        {
            Instance = UGUIUtils.LoadPrefab<MessageBox>(PrefabPath, GameObject.Find("RootCanvas").transform);
        }
        Instance.ShowBoxDialog(text, sure_callback, cancel_callback, show_cancel_btn);
    }

    void ShowBoxDialog(string tmessage, System.Action sure_callback, System.Action cancel_callback, bool show_cancel_btn)
    {
        // The gray mask on the root is shown only while a box is open and is disabled again in
        // Close.
        grayMask.enabled = true;
        messageBoxbg.SetActive(true);

        message.text = tmessage;

        sureCallback = sure_callback;
        cancelCallback = cancel_callback;

        // Passing false for show_cancel_btn leaves only the sure button, for notices that need a
        // single acknowledgement.
        cancel.SetActive(show_cancel_btn);


    }

    void OnSure()
    {
        // The box closes before the callback runs, so a callback may open a new box.
        System.Action callback = sureCallback;
        Close(MessageBox.MessageType.MessageBox);
        if (callback != null)
            callback();
    }

    void OnCancel()
    {
        System.Action callback = cancelCallback;
        Close(MessageBox.MessageType.MessageBox);
        if (callback != null)
            callback();
    }


    // 文本弹出
    public static void ShowText(string text)
    {
        if (Instance == null)
        {
            Instance = UGUIUtils.LoadPrefab<MessageBox>(PrefabPath, GameObject.Find("RootCanvas").transform);
        }
        Instance.ShowTextDialog(text);
    }

    void ShowTextDialog(string text)
    {        
        messageTextBg.SetActive(true);
        messageText.text = text;

        // 文本消失
        if (seq == null)
        {
            // The slide distance is the toast's height. With a height of 80 the toast moves by -80
            // over 0.5 s, holds, then from 3 s moves +80 back, ending at 3.5 s.
            float hideliftValue = (messageTextBg.transform as RectTransform).sizeDelta.y * -1;
            seq = DOTween.Sequence();
            seq.Append(messageTextBg.transform.DOBlendableLocalMoveBy(new Vector3(0, hideliftValue, 0), 0.5f)).Insert(3f,
                messageTextBg.transform.DOBlendableLocalMoveBy(new Vector3(0, hideliftValue * -1, 0), 0.5f));
            // Kept alive after it finishes so later calls can Restart the same sequence from its
            // start.
            seq.SetAutoKill(false);
        }
        else
        {
            seq.Restart();
        }
    }

    void Awake()
    {
        UGUIUtils.Attach(this.gameObject, this);
        UGUIUtils.AddListenClick(sure, OnSure);
        UGUIUtils.AddListenClick(cancel, OnCancel);

        // 组件设置
        grayMask = GetComponent<Image>();
        grayMask.enabled = false;
    }

    //关闭面板
    void Close(MessageType type)
    {
        // Only the box type has anything to hide here; the toast moves back through its own
        // sequence.
        switch (type)
        {
            case MessageType.MessageBox:
                sureCallback = null;
                cancelCallback = null;
                messageBoxbg.SetActive(false);
                grayMask.enabled = false;
                break;
            case MessageType.MessageText:

                break;
            default:
                break;
        }
    }
}
