/*
 * Records each message ID a scene registers a UI callback for with Network, once per ID, so that
 * OnDestroy can delete all of those callbacks.
 */
using System.Collections.Generic;
using GameNetwork;
using UnityEngine;

public class SceneBase : MonoBehaviour
{
    List<Msg_ID> notifyCallbackUIList = new List<Msg_ID>();

    /// <summary>
    /// Network registration happens on every call, even when the ID is already listed.
    /// </summary>
    public void AddRegistNotifyUpdateUICallback(Msg_ID msg_id, ReceiveMessageHandler handler)
    {
        Network.Instance.RegistNotifyUpdateUICallback(msg_id, handler);
        if (!notifyCallbackUIList.Contains(msg_id))
        {
            notifyCallbackUIList.Add(msg_id);
        }
    }

    public void RemoveRegistNotifyUpdateUICallback(Msg_ID msg_id)
    {
        Network.Instance.DeleteNotifyUpdateUICallback(msg_id);
        if (notifyCallbackUIList.Contains(msg_id))
        {
            notifyCallbackUIList.Remove(msg_id);
        }
    }

    /// <summary>
    /// Only IDs still listed are deleted; removed ones left the list already.
    /// </summary>
    public void OnDestroy()
    {
        foreach (var item in notifyCallbackUIList)
        {
            Network.Instance.DeleteNotifyUpdateUICallback(item);
        }
    }
}
