/*
 * Keeps one shared AudioSource behind a lazily created singleton so that callers can play, pause
 * or stop a single clip. Neither the source nor the listener is created here. Something else must
 * assign audioSource before any playback call, or each call logs an error and returns.
 */
using UnityEngine;

public class AudioManager
{
    private static AudioManager _instance = null;
    public static AudioManager Instance
    {
        get
        {
            // The instance is created on first access. The class declares no constructor, so its
            // default public one still lets other code build separate instances.
            if (_instance == null)
            {
                _instance = new AudioManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// 音源
    /// </summary>
    private AudioSource mAudioSource;

    /// <summary>
    /// 收听者
    /// </summary>
    private AudioListener mAudioListener;

    public AudioSource audioSource
    {
        get { return mAudioSource; }
        set { mAudioSource = value; }
    }
    /// <summary>
    /// 收听器
    /// </summary>
    public AudioListener audioListener
    {
        get { return mAudioListener; }
        set { mAudioListener = value; }
    }

    /// <summary>
    /// 播放
    /// </summary>
    /// <param name="clip">音效</param>
    public void Play(AudioClip clip)
    {
        if (audioSource == null)
        {
            Debug.LogError("该音乐播放器不存在");
            return;
        }
        // Assigning the clip replaces the one already loaded, so Play starts the new clip on the
        // same source instead of layering sounds.
        audioSource.clip = clip;
        audioSource.Play();
    }
    /// <summary>
    /// 暫停
    /// </summary>
    public void Pause()
    {
        if (audioSource == null)
        {
            Debug.LogError("该音乐播放器不存在");
            return;
        }
        audioSource.Pause();
    }
    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        if (audioSource == null)
        {
            Debug.LogError("该音乐播放器不存在");
            return;
        }
        audioSource.Stop();
    }
}
