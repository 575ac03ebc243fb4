/*
 * Manages a reconnect mask and a wait-for-message mask from one prefab under RootCanvas. The
 * reconnect mask takes precedence: opening it hides the wait mask and sets isReconnect, which
 * blocks wait masks until Close(MaskType.Reconnect) clears the flag. The static calls load the
 * prefab on first use, and OnDestroy clears the instance so the next call loads it again.
 */
using DG.Tweening;
using GameNetwork;
using UnityEngine;
using UnityEngine.UI;

public class WaitRelevant : MonoBehaviour
{
  public enum MaskType
  {
    None,
    Reconnect,
    WaitMsg,
  }
  private static WaitRelevant instance;
  private static string PrefabPath = "Prefab/Common/waitRelevant";

  public static WaitRelevant Instance
  {
    get
    {
      return instance;
    }
  }
  private bool isReconnect = false;
  private Text retips;
  private Image reconnectBlackImg;
  private GameObject reConnectBg;
  private GameObject waiMsgBg;
  private Image waitMsgBlackImg;
  private Text waiTips;

  public static void WaitReconnect(string text)
  {
    if (instance == null)
    {
      instance = UGUIUtils.LoadPrefab<WaitRelevant>(PrefabPath, GameObject.Find("RootCanvas").transform);
    }
    instance.OpenReconnectMask(text);
  }
  public static void WaitMsg(string text, bool raycastTarget = true)
  {
    if (instance == null)
    {
      instance = UGUIUtils.LoadPrefab<WaitRelevant>(PrefabPath, GameObject.Find("RootCanvas").transform);
    }
    instance.OpenWaitMsgMask(text, raycastTarget);
  }

  public static void Close(MaskType type = MaskType.WaitMsg)
  {
    if (instance != null)
    {
      instance.CloseMask(type);
    }
  }

  void OpenReconnectMask(string text)
  {
    CloseMask(MaskType.WaitMsg);
    isReconnect = true;
    retips.text = text;
    reConnectBg.SetActive(true);
  }

  void OpenWaitMsgMask(string text, bool raycastTarget)
  {
    if (isReconnect)
    {
      return;
    }
    // With raycastTarget false the dark image lets clicks through, so the wait mask does not block
    // input.
    waitMsgBlackImg.raycastTarget = raycastTarget;
    waiTips.text = text;
    waiMsgBg.SetActive(true);
  }
  private void CloseMask(MaskType type)
  {
    switch (type)
    {
      case MaskType.Reconnect:
        reConnectBg.SetActive(false);
        isReconnect = false;
        break;
      case MaskType.WaitMsg:
        waiMsgBg.SetActive(false);
        break;
      // MaskType.None closes nothing.
      default:
        break;
    }
  }

  private void Awake()
  {
    instance = this;
    UGUIUtils.Attach(this.gameObject, this);
    reconnectBlackImg = reConnectBg.GetComponent<Image>();
    waitMsgBlackImg = waiMsgBg.GetComponent<Image>();
    reConnectBg.SetActive(false);
    waiMsgBg.SetActive(false);
  }
  void OnDestroy()
  {
    instance = null;
  }
}
