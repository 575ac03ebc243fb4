/*
 * Records up to 20 seconds of microphone audio and sends it as a voice chat message to the current
 * room, showing elapsed time, remaining time and a volume icon while it records. StartRecoder
 * loads the panel once and begins recording in StartRecord, which starts the CheckTime coroutine.
 * That loop ends when the microphone stops and calls _StopRecord(true); StopRecoder stops early
 * through _StopRecord(false). Both paths turn the clip into 16-bit samples in GetClipData and pass
 * them to SendQuest, which compresses them on a background thread and sends once that finishes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameNetwork;
using System.Threading;
using DG.Tweening;
public class RecoderPanel : PlaneBase
{
  private static RecoderPanel instance;
  private static string PrefabPath = "Prefab/Play/recoderPanel";
  private System.Action recoderCompleteCallback;
  private GameObject recoderBg;
  private Text recoderTime;
  private Slider timeLine;
  private Image volume;
  private AudioSource audio;
  // 固定录制20秒
  int frequency = 8000;
  float maxTime = 20f;
  private string deviceName = string.Empty;
  /// <summary>
  /// Filled with the volume level from 0 to 5 that CheckTime picks.
  /// </summary>
  string talkingSpritePathFormat = "Image/Common/Chat/talking_{0}";

  public static void StartRecoder(Transform parent = null, System.Action complete_callback = null)
  {
    if (!instance)
    {
      instance = UGUIUtils.LoadPrefab<RecoderPanel>(PrefabPath, parent);
    }
    instance.OnRecoder(complete_callback);
  }
  private  void  OnRecoder(System.Action complete_callback)
  {
    recoderCompleteCallback = complete_callback;
    // Fails when no microphone is listed; the panel then closes without recording and the
    // completion callback is not called.
    if (!InitRecoder())
    {
      MessageBox.ShowText("未找到录音设备！");
      Close();
      return;
    }
    this.gameObject.SetActive(true);
    StartRecord();
  }
  public static void StopRecoder()
  {
    if (instance != null)
    {
      instance.OnStopRecoder();
    }
  }
  private void Close()
  {
    Disable();
  }
  private void Awake()
  {
    instance = this;
    audio = this.gameObject.AddComponent<AudioSource>();
    UGUIUtils.Attach(this.gameObject, this);
    timeLine.minValue = 0;
    timeLine.maxValue = maxTime;
    // The slider shows remaining time, so it starts full at maxTime.
    ResetMacPhone("0", maxTime, 0);
  }
  IEnumerator CheckTime()
  {
    while (Microphone.IsRecording(deviceName))
    {
      yield return new WaitForEndOfFrame();
      // Volume is the recent peak scaled to 0..99; e.g. a peak sample of 0.5 gives 49.5, which
      // falls in the 49 band and selects index 3.
      float volume = Volume;
      int index = 0;
      if (volume >= 82f)
      {
        index = 5;
      }
      else if (volume >= 66f)
      {
        index = 4;
      }
      else if (volume >= 49f)
      {
        index = 3;
      }
      else if (volume >= 33f)
      {
        index = 2;
      }
      else if (volume >= 15f)
      {
        index = 1;
      }
      else
      {
        index = 0;
      }
      // Elapsed seconds come from the microphone position; after 40000 samples at 8000 Hz this is
      // 5, so the label shows 5 and the slider 15.
      float time = GetTime();
      ResetMacPhone( ((int)time).ToString(), maxTime - time, index);
    }
    // Reached when the microphone stops on its own, since the clip does not loop and ends after
    // maxTime. A manual stop halts this coroutine first, so this line is not reached then.
    _StopRecord(true);
  }
  private void ResetMacPhone(string recoder_time, float remain_time, int index )
  {
    recoderTime.text = recoder_time;
    timeLine.value =   remain_time;
    volume.sprite = UGUIUtils.Load<Sprite>(string.Format(talkingSpritePathFormat, index));
  }
  private void OnStopRecoder()
  {
    _StopRecord(false);
  }
  bool InitRecoder()
  {
    string[] devices = Microphone.devices;
    if (devices.Length == 0)
    {
      return false;
    }
    // The first listed device is the one used.
    deviceName = devices[0];
    return true;
  }
  private void StartRecord()
  {
    AudioController.SetPauseBGM(true);
    // Ends any recording still running on the device before a new clip starts.
    Microphone.End(deviceName);
    audio.Stop();
    audio.loop = false;
    // Muted so the microphone input being played back is not heard.
    audio.mute = true;

    audio.clip = Microphone.Start(deviceName, false, (int)maxTime, frequency);
    // Spins until the microphone has written its first sample, so playback and the position-based
    // timing start with data in the clip.
    while (!(Microphone.GetPosition(deviceName) > 0)) { }
    audio.Play();

    checkTimeCor = StartCoroutine(CheckTime());
    recoderBg.SetActive(true);
    recoderTime.text = "0";
  }
  float Volume
  {
    get
    {
      if (Microphone.IsRecording(deviceName))
      {
        int length = 128;
        float[] clipSamples = new float[length];
        // Start of the 128-sample window just behind the write position; near the start of a
        // recording this is not positive, and the volume reads 0.
        int position = Microphone.GetPosition(deviceName) - (length + 1);
        if (position <= 0)
        {
          return 0f;
        }
        audio.clip.GetData(clipSamples, position);
        float maximum = 0f;
        for(int i = 0; i < length; i ++)
        {
          float sample_i = clipSamples[i];
          if (maximum < sample_i)
            maximum = sample_i;
        }
        return maximum * 99;
      }
      return 0f;
    }
  }

  private Coroutine checkTimeCor;
  /// <summary>
  /// reachedMaxTime is true when the clip filled up and the coroutine ended by itself; false on a
  /// manual stop, which also stops the coroutine.
  /// </summary>
  private void _StopRecord(bool reachedMaxTime)
  {
    Close();
    AudioController.SetPauseBGM(false);
    recoderBg.SetActive(false);

    if (!reachedMaxTime)
    {
      StopCoroutine(checkTimeCor);
      if (!Microphone.IsRecording(deviceName))
      {
        return;
      }
    }

    audio.Stop();
    // A full clip uses every sample (160000 at 8000 Hz); a manual stop keeps only what has been
    // written so far.
    int sampleCount = reachedMaxTime ? audio.clip.samples : Microphone.GetPosition(deviceName);
    Microphone.End(null);
    byte[] data = GetClipData(sampleCount);
    if (data == null || data.Length <= 0)
    {
      return;
    }
    GenericHelp.StartCor(SendQuest(data));
  }
  /// <summary>
  /// The completion callback fires before compression. The coroutine then polls each frame until
  /// the background thread has stored a non-empty result, and sends that as a voice message to the
  /// current room.
  /// </summary>
  IEnumerator SendQuest(byte[] btdata)
  {
    if (recoderCompleteCallback != null)
    {
      recoderCompleteCallback();
    }
    byte[] audioData = new byte[0];
    Thread compressThread = new Thread(delegate (object var)
    {
      audioData = CodeCompress.Compress((byte[])var);
    });
    compressThread.IsBackground = true;
    compressThread.Start(btdata);

    // 等待音频压缩完成
    while (audioData.Length <= 0)
    {
      yield return null;
    }

    QueryAssmbly.C2S_Chat(PlayerInfo.roomData.RoomCode, ChatType.Chat_Voice, 0, string.Empty, audioData);
    yield return null;
  }
  private float GetTime()
  {
    int caret = Microphone.GetPosition(deviceName);
    return caret * 1.0f / frequency;
  }
  private byte[] GetClipData(int len)
  {
    // Clips under half a second (fewer than 4000 samples at 8000 Hz) are dropped, so nothing is
    // sent.
    if (audio.clip == null || len < (frequency/2.0f))
    {
      return null;
    }
    float[] soundata = new float[len];
    audio.clip.GetData(soundata, 0);

    byte[] bytData = new byte[soundata.Length * 2];
    int rescaleFactor = short.MaxValue;//转换成short的最大值
    for (int i = 0; i < soundata.Length; i++)
    {
      // Scales floats in -1..1 to 16-bit values; a sample of 0.5 becomes 16383 and is stored as
      // two bytes in the platform's byte order.
      short tempshort = (short)(soundata[i] * rescaleFactor);
      byte[] tempData = System.BitConverter.GetBytes(tempshort);
      bytData[i * 2] = tempData[0];
      bytData[i * 2 + 1] = tempData[1];
    }
    if (bytData == null || bytData.Length <= 0)
    {
      Debug.Log("GetClipData intData is null");
      return null;
    }
    return bytData;
  }
}
