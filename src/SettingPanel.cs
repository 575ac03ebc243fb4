/*
 * Settings panel that shows the player's name and icon, a pair of sound on/off buttons, a
 * background music volume slider and a logout button behind a confirmation box. The controls are
 * bound in Start, and each change goes straight to AudioController.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : PlaneBase
{
  private static SettingPanel instance;
  private static string PrefabPath = "Prefab/Main/settingPanel";
  private Image playerIcon2;
  private Text playerName2;
  private GameObject panelClose;
  private GameObject logout;
  private Slider musicBar;
  private Button openSound;
  private Button closeSound;

  public static SettingPanel Open(Transform parent = null)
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
  private void Awake()
  {
    instance = this;
  }

  // Use this for initialization
  void Start()
  {
    UGUIUtils.Attach(this.gameObject, this);
    UGUIUtils.AddListenClick(panelClose, Close);
    UGUIUtils.AddListenClick(logout, OnLogout);
    // 音效开关
    if (AudioController.PauseSound)
    {
      // Runs before the listeners below are registered, so it reflects the paused state without
      // calling OnSetSound.
      openSound.onClick.Invoke();
    }
    // 背景音乐音量
    musicBar.value = AudioController.BackMusicVolume;
    musicBar.onValueChanged.AddListener(OnSetBackMusic);

    // openSound passes pause = true and closeSound passes false.
    UGUIUtils.AddListenClick(openSound.gameObject, () => { OnSetSound(true); });
    UGUIUtils.AddListenClick(closeSound.gameObject, () => { OnSetSound(false); });
    RefreshInfo();
  }
  private void RefreshInfo()
  {
    playerName2.text = UGUIUtils.GetNickNameByGender(PlayerInfo.NickName, PlayerInfo.Gender);
    UGUIUtils.GetPlayerIcon(PlayerInfo.RoleID, PlayerInfo.MyHeadIconUrl, PlayerInfo.Gender, (sprite) =>
    {
      playerIcon2.sprite = sprite;
    });
  }
  void Close()
  {
    Disable();
  }
  private void OnSetSound(bool pause)
  {
    AudioController.SetPauseSound(pause);
  }
  private void OnSetBackMusic(float volume)
  {
    AudioController.SetBGMVolume(volume);
  }
  private void OnLogout()
  {
    MessageBox.ShowBox("您确定要注销当前账号吗？\n(不会清除游戏数据)", () =>
      {
        WXSdkManager.Instance.Logout();
      });
  }
}
