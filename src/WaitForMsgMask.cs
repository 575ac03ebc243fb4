/*
 * Mask kept as one instance under the scene's RootCanvas. Open loads the prefab the first time,
 * and the prefab's Awake stores the instance; later calls show it again. Close hides it if it
 * exists.
 */
using GameNetwork;
using UnityEngine;

public class WaitForMsgMask : MonoBehaviour
{
  private static WaitForMsgMask instance;
  private static string PrefabPath = "Prefab/Common/waitForMsgMask";

  public static WaitForMsgMask Instance
  {
    get
    {
      return instance;
    }
  }

  public static void Open()
  {
    if (!instance)
    {
      UGUIUtils.LoadPrefab(PrefabPath, GameObject.Find( "RootCanvas").transform);
    }
    else
    {
      instance.SetActive(true);
    }
  }
  public static void Close()
  {
    if (instance != null)
    {
      instance.SetActive(false);
    }
  }

  private void Awake()
  {
    instance = this;
  }
  private void SetActive(bool active)
  {
    this.gameObject.SetActive(active);
  }
}
