/*
 * Collects server announcement texts on a persistent object and loads the login scene when the
 * server reports the link closed. Awake registers both handlers on Network's data layer, replacing
 * any earlier data handlers for those IDs, and HandlerMessage runs them on the main thread.
 */
using GameNetwork;
using System.Collections.Generic;
using UnityEngine;
public class SystemNotify : MonoBehaviour
{
    static SystemNotify Instance = null;

    List<string> serverNotifictions = new List<string>();

    private void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        GameNetwork.Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.S2C_ANNOUNCEMENT_ID, AddNotifiction);
        GameNetwork.Network.Instance.RegistNotifyUpdateDataCallback(Msg_ID.SYSTEM_CLOSE_LINK_ID, SystemClose);
    }

    private void SystemClose(Message msg)
    {
        UGUIUtils.LoadScene(Scene.SCENE_LOGIN);
    }

    void AddNotifiction(Message msg)
    {
        S2C_Announcement serverRes = msg as S2C_Announcement;
        serverNotifictions.Add(serverRes.Content);
    }

    public static List<string> GetNotifiction()
    {
        // Returns a copy and clears the store, so each announcement is handed out once.
        List<string> notifictions = new List<string>(Instance.serverNotifictions);
        Instance.serverNotifictions.Clear();
        return notifictions;
    }

}
