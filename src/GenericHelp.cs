/*
 * Lets code without its own MonoBehaviour start and stop coroutines by running them on one
 * persistent GenericHelp object. Awake stores the instance and keeps its GameObject across scene
 * loads, so the coroutines survive scene changes. The static helpers need that Awake to have run
 * first.
 */
using UnityEngine;
using System.Collections.Generic;
using GameNetwork;

public class GenericHelp : MonoBehaviour
{
    private static GenericHelp Instance = null;

    private List<string> serverNotifictions = new List<string>();

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 可通过静态变量调用startcoroutine
    /// </summary>
    /// <param name="routine"></param>
    /// <returns></returns>
    public static Coroutine StartCor(System.Collections.IEnumerator routine)
    {
        // Runs on the stored instance, so the coroutine lives as long as that object does, not as
        // long as the caller.
        return Instance.StartCoroutine(routine);
    }

    /// <summary>
    /// 可通过静态变量调用StopCoroutine
    /// </summary>
    /// <param name="routine"></param>
    /// <returns></returns>
    public static void StopCor(Coroutine routine)
    {
        // Takes the Coroutine handle that StartCor returned.
        Instance.StopCoroutine(routine);
    }

}
