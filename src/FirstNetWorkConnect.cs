/*
 * Bootstraps networking from one persistent object. Awake initializes player data, starts loading
 * the byte data and starts the coroutine that dispatches server messages on the main thread.
 * StartCheckNetwork then opens the socket and starts or stops the reconnect watcher. Quitting the
 * application closes the socket.
 */
using GameNetwork;
using UnityEngine;

public class FirstNetWorkConnect : MonoBehaviour {

    /// <summary>
    /// 静态对象实例
    /// </summary>
    private static FirstNetWorkConnect first_network_connect;
    private Coroutine checkNetWorkCor = null;

    /// <summary>
    /// 获取静态实例
    /// </summary>
    public static FirstNetWorkConnect Instance
    {
        get { return first_network_connect; }
    }

    private void Awake()
    {
        // Only the first instance is kept across scenes; a later one is destroyed before it starts
        // anything.
        if (first_network_connect == null)
        {
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        first_network_connect = this;
        // -1 asks for the platform's default frame rate, and the sleep timeout keeps the screen
        // from dimming.
        Application.targetFrameRate = -1;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        PlayerInfo.playerInfo.Init();
        StartCoroutine( RootData.rootData.LoadByteFile());
        StartCoroutine(GameNetwork.Network.Instance.HandlerMessage());        
    }

    private void OnApplicationQuit()   
    {
        GameNetwork.Network.Instance.Close();
    }

    public void StartCheckNetwork(bool check)
    {
        if (check)
        {
            // StartReceive creates a socket only when none exists. The CheckNetWork coroutine then
            // reacts to the success, fail and break states that the socket code sets.
            GameNetwork.Network.Instance.StartReceive();

            checkNetWorkCor = StartCoroutine(GameNetwork.Network.Instance.CheckNetWork());
        }
        else
        {
            if (checkNetWorkCor != null)
            {
                // Stopping the watcher leaves the socket and the heartbeat as they are.
                StopCoroutine(checkNetWorkCor);
            }
        }
    }
}
