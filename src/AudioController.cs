/*
 * Plays the game's background music and sound effects from Unity Resources, and keeps the player's
 * audio settings in PlayerPrefs. Awake sets one instance and keeps it across scene loads; static
 * entry points forward to private instance methods, so an AudioController must be awake before any
 * of them is called. Music uses one dedicated AudioSource, and pausing or resuming it fades the
 * volume with DOTween. Each effect borrows a pooled AudioSource, or adds a new one, and a
 * coroutine returns it to the pool when the clip ends. Clips are cached by path, so each path goes
 * to Resources once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AudioController : MonoBehaviour {
    /// <summary>
    /// Set in Awake; every static method dereferences it.
    /// </summary>
    public static AudioController Instance;

    /// <summary>
    /// Mirrors the saved music volume so that PlayBGM and the fade-in on unpause restore the same
    /// level.
    /// </summary>
    public static float BackMusicVolume = 1;
    /// <summary>
    /// When true, PlayS(string, ...) returns before taking a source or loading a clip.
    /// </summary>
    public static bool PauseSound;

    private AudioSource BGMSource;
    Tweener fadeOut;
    /// <summary>
    /// Holds one entry per path ever requested, including paths whose load returned null.
    /// </summary>
    private Dictionary<string, AudioClip> audioClipCache = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Idle effect sources ready for reuse; they are taken from the front and added back at the
    /// end.
    /// </summary>
    private List<AudioSource> canUsedAudioScCache = new List<AudioSource>();
    private string BGMPath = "Sound/Common/";
    private string BackMusicKey = "@BackMusic@";
    /// <summary>
    /// PlayerPrefs key for the mute flag, stored as 1 for muted and 0 otherwise.
    /// </summary>
    private string SoundKey = "@Sound@";

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this.gameObject);
        BGMSource = gameObject.AddComponent<AudioSource>();
        // A missing key reads as 0, so effects start unmuted.
        PauseSound = PlayerPrefs.GetInt(SoundKey) == 1 ? true : false;
        BackMusicVolume = GetBackMusicVolume();
    }

    float GetBackMusicVolume()
    {
        // Defaults to full volume 1.0 when nothing has been saved.
        return PlayerPrefs.GetFloat(BackMusicKey, 1.0f);
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="name"> 背景音乐名称  </param>
    /// <param name="volume"> 背景音乐音量   </param>
    public static void PlayBGMSound(string name,float volume=1)
    {
        Instance.PlayBGM(name, volume);
    }

    void PlayBGM(string name, float volume = 1)
    {
        BGMSource.loop = true;
        // The saved music volume is used for the level, and the clip name is appended to BGMPath
        // to form the path.
        BGMSource.volume = BackMusicVolume;
        BGMSource.clip = GetClip(BGMPath + name);
        BGMSource.Play();
    }

    public static void StopBGMSound()
    {
        Instance.StopBGM();
    }

    void StopBGM()
    {
        BGMSource.Stop();
    }

    /// <summary>
    /// 设置背景音乐音量 
    /// </summary>
    /// <param name="volume"> 新的背景音量 </param>
    public static void SetBGMVolume(float volume)
    {
        Instance._SetBGMVolume(volume);
    }

    void _SetBGMVolume(float volume)
    {
        // The volume is saved before it is applied, so it survives a restart.
        PlayerPrefs.SetFloat(BackMusicKey, volume);
        BackMusicVolume = volume;
        BGMSource.volume = volume;
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    /// <param name="Pause"> 暂停与否 </param>
    /// <param name="immediately">立即暂停与否</param>
    public static void SetPauseBGM(bool Pause,bool immediately=true)
    {
        Instance._SetPauseBGM(Pause, immediately);
    }

    void _SetPauseBGM(bool pause,bool immediately)
    {
        // Zero seconds makes DOFade finish at once; otherwise the fade lasts one second.
        float Seconds = immediately ? 0 : 1;

        if(pause)
        {
            // Fades the source volume to 0, and only then pauses it. The tween is kept so that a
            // resume can cancel it.
            fadeOut = BGMSource.DOFade(0, Seconds);
            fadeOut.onComplete = () =>
            {
                BGMSource.Pause();

                fadeOut = null;
            };
        }
        else
        {
            // A resume during a pause fade kills that tween. Passing false means onComplete does
            // not run, so the late Pause cannot stop the music that has just resumed.
            if(fadeOut!=null)
            {
                fadeOut.Kill(false);

                fadeOut = null;

            }


            BGMSource.UnPause();

            // Fades from whatever volume the source had reached back up to BackMusicVolume.
            BGMSource.DOFade(BackMusicVolume, Seconds);
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="path"> 音效路径 </param>
    /// <param name="volume"> 效果音量大小</param>
    /// <param name="loop"> 循环播放标识 </param>
    public static void PlaySound(string path, float volume=1, bool loop=false)
    {
        Instance.PlayS(path, volume, loop);
    }

    public static void PlaySound(AudioClip clip)
    {
        Instance.PlayS(clip);
    }

    public static void SetPauseSound(bool pause)
    {
        Instance._SetPauseSound(pause);
    }

    void _SetPauseSound(bool pause)
    {
        PauseSound = pause;

        // Saved as 1 or 0, which Awake reads back into PauseSound.
        PlayerPrefs.SetInt(SoundKey, pause ? 1 : 0);
    }

    void PlayS(AudioClip clip)
    {
        // Takes a pooled source if one is idle, or else adds a new AudioSource to this GameObject.
        AudioSource ase = null;

        if (canUsedAudioScCache.Count > 0)
        {
            ase = canUsedAudioScCache[0];

            canUsedAudioScCache.RemoveAt(0);
        }
        else
        {
            ase = gameObject.AddComponent<AudioSource>();
        }
        ase.loop = false;

        ase.volume =1;

        ase.clip = clip;

        // PlayOneShot plays the clip at full volume, and the coroutine below puts the source back
        // in the pool when it ends.
        ase.PlayOneShot(clip);



        StartCoroutine(CheckAudioPlayState(ase, string.Empty));
    }

    /// <summary>
    /// Plays a clip found by path on a pooled source. The clip comes from GetClip, and a null clip
    /// is handled in CheckAudioPlayState.
    /// </summary>
    void PlayS(string path, float volume=1, bool loop=false)
    {
        if (PauseSound)
        {
            return;
        }

        AudioSource ase = null;

        if (canUsedAudioScCache.Count > 0)
        {
            ase = canUsedAudioScCache[0];

            canUsedAudioScCache.RemoveAt(0);
        }
        else
        {
            ase = gameObject.AddComponent<AudioSource>();
        }
        ase.loop = loop;

        ase.volume =volume;

        ase.clip = GetClip(path);


        // Play, unlike PlayOneShot, keeps to the loop flag.
        ase.Play();



        // A looping source plays on, so it is not put back in the pool.
        if (!loop)
            StartCoroutine(CheckAudioPlayState(ase, path));
    }

    /// <summary>
    /// Loads on first request and returns the cached entry afterwards. A path that does not load is
    /// cached as null, so later calls return null without another Resources.Load.
    /// </summary>
    AudioClip GetClip(string path)
    {
        if(audioClipCache.ContainsKey(path))
        {
            return audioClipCache[path];
        }

        audioClipCache[path]= Resources.Load(path) as AudioClip;

        return audioClipCache[path];
    }

    /// <summary>
    /// Returns a one-shot source to the pool once its clip has had time to finish.
    /// </summary>
    IEnumerator CheckAudioPlayState(AudioSource ase,string path)
    {
        // A source whose clip failed to load goes straight back to the pool.
        if (ase.clip == null)
        {
            Debug.Log("load clip  error  Paht :"+path);
            canUsedAudioScCache.Add(ase);
            yield break;
        }

        // WaitForSeconds counts scaled time, so the length is multiplied by timeScale to match
        // real playback time. For example, a 2-second clip at timeScale 0.5 waits 1 scaled second,
        // which takes 2 real seconds.
        yield return new WaitForSeconds(ase.clip.length*Time.timeScale);

        // The clip reference is cleared before the source is pooled, so an idle source holds no
        // clip.
        ase.clip = null;

        canUsedAudioScCache.Add(ase);

    }
}
