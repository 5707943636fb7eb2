/*
 * Plays looping music on one child AudioSource and effects on a pool of eight child sources. Awake
 * loads the clips, keyed by name, from the Resources Audios folder, and reads the volumes from
 * PlayerPrefs. MusicOn and SfxOn gate playback. An effect source counts as idle while its clip is
 * null, and a coroutine clears the clip after the sound ends, which returns the source to the
 * pool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

/// <summary>
/// 声音管理器
/// 负责游戏中 背景音乐 效果音符的管理
/// </summary>
public class SoundManager : PersistentSingleton<SoundManager>
{
    /// <summary>
    /// 是否开启背景音乐
    /// </summary>
    public bool MusicOn = true;

    /// <summary>
    /// 是否开启音效
    /// </summary>
    public bool SfxOn = true;

    /// <summary>
    /// 背景音乐的音量
    /// </summary>
    [Range(0, 1)] public float MusicVolume = 0.3f;

    //音效的音量
    [Range(0, 1)] public float SfxVolume = 1f;

    protected AudioSource _backgroundMusic;
    protected GameObject _bgMusicHost;
    /// <summary>
    /// The pool has a fixed size of eight, and when none is idle, the source furthest into its clip
    /// is reused.
    /// </summary>
    private AudioSource[] audiosForEffect = new AudioSource[8];
    private AudioSource _audioSourceEffect;

    /// <summary>
    /// 音频缓存
    /// </summary>
    private Dictionary<string, AudioClip> _soundDictionary;


    void Awake()
    {
        for (int i = 0; i < audiosForEffect.Length; i++)
        {
            var obj = new GameObject("effectAudioSource");
            obj.transform.parent = transform;
            audiosForEffect[i] = obj.AddComponent<AudioSource>();
        }

        // Loading in Awake means the dictionary and music source exist before any Start calls
        // Play.
        InitLoad();
    }

    AudioSource GetIdleAudioSource()
    {
        for (int i = 0; i < audiosForEffect.Length; i++)
        {
            if (audiosForEffect[i].clip == null)
            {
                return audiosForEffect[i];
            }
        }

        // Every source holds a clip here, so the one with the largest playback time is taken,
        // cutting it off. For example, times 0.2, 1.5 and 0.9 pick the 1.5 source.
        var max = audiosForEffect[0].time;
        var maxIndex = 0;
        for (int i = 1; i < audiosForEffect.Length; i++)
        {
            if (audiosForEffect[i].time > max)
            {
                max = audiosForEffect[i].time;
                maxIndex = i;
            }
        }

        return audiosForEffect[maxIndex];
    }

    public void InitLoad()
    {
        _soundDictionary = new Dictionary<string, AudioClip>();
        AudioClip[] clips = Resources.LoadAll<AudioClip>("Audios");

        //读取声音设置
        MusicVolume = PlayerPrefs.GetFloat("MusicVolume", 0.5f);
        // Both volumes fall back to 0.5 when nothing is stored, and they replace the inspector
        // values. The effect volume is read from the key SoundVolume.
        SfxVolume = PlayerPrefs.GetFloat("SoundVolume", 0.5f);

        //创建背景音效播放器
        _bgMusicHost = new GameObject("TempBgMusic");
        _bgMusicHost.transform.parent = transform;
        _backgroundMusic = _bgMusicHost.AddComponent<AudioSource>();

        foreach (var clip in clips)
        {
            // Add throws if two clips under Audios share a name.
            _soundDictionary.Add(clip.name, clip);
        }
    }

    public void Start()
    {
        // With the edit UI open, music and effects are muted, and nothing in this class turns them
        // back on.
        if (PersistentSingleton<GameManager>.Instance.OpenEditUI)
        {
            MusicOn = false;
            SfxOn = false;
        }
    }

    /// <summary>
    /// 设置后背景音乐的音效
    /// </summary>
    /// <param name="volume"></param>
    public void SetBackgroundMusicVolume(float volume)
    {
        MusicVolume = volume;
        if (_backgroundMusic != null)
        {
            // Applies to the playing music at once, and the next PlayBackgroundMusic reapplies
            // MusicVolume.
            _backgroundMusic.volume = volume;
        }
    }

    /// <summary>
    /// 设置音效的音量
    /// </summary>
    /// <param name="volume"></param>
    public void SetSoundVolume(float volume)
    {
        // Affects only sounds started afterwards.
        SfxVolume = volume;
    }

    /// <summary>
    /// 播放后台音乐
    /// </summary>
    /// <param name="bg"></param>
    public virtual void PlayBackgroundMusic(AudioClip bg)
    {
        if (MusicOn == false)
        {
            return;
        }

        //播放同名的背景音效，则直接忽略
        if (_backgroundMusic.isPlaying && _backgroundMusic.clip.name == bg.name)
        {
            return;
        }

        // A different clip, or the same clip while stopped or paused, restarts from the beginning.
        _backgroundMusic.Stop();
        _backgroundMusic.clip = bg;
        _backgroundMusic.volume = MusicVolume;
        _backgroundMusic.loop = true;
        _backgroundMusic.Play();
    }

    public virtual void PlayBackgroundMusic(string audioName)
    {
        if (_soundDictionary.ContainsKey(audioName))
        {
            PlayBackgroundMusic(_soundDictionary[audioName]);
        }
    }

    public virtual void PlaySceneBackgroundMusic()
    {
        // For example, a skin ID of 3 asks for the clip named BG-W3, and an unknown name is
        // ignored.
        string musicName = "BG-W" + LevelManager.Instance.CurSceneSkinID;
        PlayBackgroundMusic(musicName);
    }

    /// <summary>
    /// 暂停背景音乐
    /// </summary>
    public virtual void PauseBackgroundMusic()
    {
        if (_backgroundMusic)
        {
            _backgroundMusic.Pause();
        }
    }

    /// <summary>
    /// 继续播放后台音效
    /// </summary>
    public virtual void ResumeBackgroundMusic()
    {
        // Resuming does nothing while music is off, but pausing is always allowed.
        if (MusicOn == false)
            return;

        if (_backgroundMusic)
        {
            _backgroundMusic.Play();
        }
    }

    /// <summary>
    /// 停止后台音效
    /// </summary>
    public virtual void StopBackgroundMusic()
    {
        if (_backgroundMusic)
        {
            _backgroundMusic.Stop();
        }
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="Sfx"></param>
    public virtual AudioSource PlaySound(AudioClip Sfx)
    {
        // Returns null when effects are off or the name is unknown, so callers must check the
        // result.
        if (SfxOn == false)
            return null;
        var audioSource = GetIdleAudioSource();
        if (audioSource == null)
        {
            return null;
        }

        audioSource.clip = Sfx;
        audioSource.volume = SfxVolume;
        audioSource.Play();
        // Sfx must not be null because its length is read here, and the clip is cleared one second
        // after that length.
        StartCoroutine(ClipSetNull(audioSource, Sfx.length));
        return audioSource;
    }

    IEnumerator ClipSetNull(AudioSource source, float time)
    {
        yield return new WaitForSeconds(time + 1);
        // A source reused for a newer sound that still plays is left to that sound's own call.
        if (!source.isPlaying)
            source.clip = null;
    }

    public virtual AudioSource PlaySound(string audioEffectName)
    {
        if (_soundDictionary.ContainsKey(audioEffectName))
        {
            return PlaySound(_soundDictionary[audioEffectName]);
        }

        return null;
    }

    //暂停所有音效播放
    public void SoundAllPause()
    {
        // Pauses every AudioSource in the scene, not only this manager's.
        AudioSource[] aus = FindObjectsOfType<AudioSource>();
        if (aus != null && aus.Length > 0)
        {
            for (int i = 0; i < aus.Length; i++)
            {
                aus[i].Pause();
            }
        }
    }

    public void StopSoundEffectWithName(string name)
    {
        // Finds only a direct child with this name, and destroying it removes any AudioSource on
        // it.
        Transform sound = transform.Find(name);
        if (sound != null)
        {
            Destroy(sound.gameObject);
        }
    }
}
