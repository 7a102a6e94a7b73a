/*
 * Plays sound clips loaded from Resources by name in three categories chosen by an int: 1 is
 * looping background music on one reused source, 2 is player effects and 3 is other effects, each
 * drawn from a pool of cloned sources. Every source is a copy of the child "sourceAudio" template
 * found in Awake, so Awake must run before any play call. A pooled source counts as free while
 * disabled; PlaySound enables it and a coroutine disables it again after the clip's length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundHelper : MonoBehaviour
{
    public SoundHelper()
    { }
    //声音相关
    private AudioSource sourceAudio;
    private AudioSource backSource;
    private bool backSoundEnable = true;//背景音乐是否开启
    private bool playerSoundEnable = true;//角色  是否开启
    private bool otherSoundEnable = true; //其它  是否开启
    /// <summary>
    /// The first instance to wake becomes the shared one; later instances leave it unchanged.
    /// </summary>
    private static SoundHelper _instance = null;
    public static SoundHelper Instance
    {
        get { return _instance;}
    }
    /// <summary>
    /// Pool for type 2 sounds; sources are only ever added, and a disabled entry is free for reuse.
    /// </summary>
    List<AudioSource> playerAudio = new List<AudioSource>();
    List<AudioSource> otherAudio = new List<AudioSource>();

    void Awake()
    {
        sourceAudio = transform.Find("sourceAudio").GetComponent<AudioSource>();
        if (_instance == null)
        {
            _instance = this;
        }
        if (backSource!=null)
        {
            backSource.enabled = false;
        }
        foreach (AudioSource t in playerAudio)
        {
            t.enabled = false;
        }
        foreach (AudioSource t in otherAudio)
        {
            t.enabled = false;
        }
    }

    /// <summary>
    /// These switches only gate later play calls; sounds already playing keep playing.
    /// </summary>
    public bool BackSoundEnable
    {
        set { backSoundEnable = value; }
    }

    public bool PlayerSoundEnable
    {
        set { playerSoundEnable = value; }
    }

    public bool OtherSoundEnable
    {
        set { otherSoundEnable = value; }
    }
    public float SoundValBack
    {
        set
        {
            soundValBack = value;
            if (backSource != null)
            {
                backSource.volume = soundValBack;
            }
        }
    }

    public void SmoothBackSound(float val, float time)
    {
    }

    public float SoundValPlayer
    {
        set
        {
            soundValPlayer = value;
            foreach (AudioSource t in playerAudio)
            {
                t.volume = soundValPlayer;
            }

        } 
    } 
    public float SoundValOther
    {
        set
        {
            soundValOther = value;
            foreach (AudioSource t in otherAudio)
            {
                t.volume = soundValOther;
            }
        }

    }
    /// <summary>
    /// Past the switch checks only type 1 is acted on: an enabled background source already holding
    /// a clip of this name goes to SmoothBackSound with the given volume and time, and every other
    /// case goes to PlaySound.
    /// </summary>
    public void RePlaySound(string name, int type, float soundval = 1.0f , float overtime = 0.5f)
    {
        if (type == 1 && !backSoundEnable) return;
        if (type == 2 && !playerSoundEnable) return;
        if (type == 3 && !otherSoundEnable) return;
        if (type == 1)
        {
            //先拿到背景音乐 如果没有创建新的背景音乐 否则对比名字
            if (backSource != null)
            {
                if (backSource.clip.name.Equals(name))
                {
                    if (backSource.enabled)
                    {
                        SmoothBackSound(soundval, overtime);
                    }
                    else
                    {
                        PlaySound(name, type, soundval);
                    }
                }
                else
                {
                    PlaySound(name, type, soundval);
                }
            }
            else
            {
                PlaySound(name, type, soundval);
            }
        }
    }

    //播放声音
    public void PlaySound(string name, int type, float soundval = 1.0f)
    {
        AudioClip audio = null;
        if (type == 1 && !backSoundEnable) return;
        if (type == 2 && !playerSoundEnable) return;
        if (type == 3 && !otherSoundEnable) return;
        // Starting a player sound pauses every player source, so at most one is heard; paused
        // sources stay enabled and are not reused until their timer disables them.
        if (type == 2)
        {
            for (int i = 0; i < playerAudio.Count; i++)
            {
                playerAudio[i].Pause();
            }
        }
        if (type == 1)
        {//先拿到背景音乐 如果没有创建新的背景音乐 否则对比名字
            // Asking for the clip already on the background source returns at once, so the track
            // neither restarts nor changes.
            if (backSource != null && backSource.clip.name == name)
            {
                return;
            }
            audio = LoadSound(name);
            if (backSource == null)
            {
                backSource = GameObject.Instantiate(sourceAudio);
                backSource.transform.parent = transform;
            }
            backSource.enabled = true;
            backSource.clip = audio;
            backSource.Play();
            backSource.loop = true;
            backSource.volume = soundval == 1.0f ? soundValBack : soundval;
        }
        else
        {
            List<AudioSource> listAudioSource = playerAudio;
            // Player sounds always use the category volume and ignore soundval.
            float playSoundVal = soundValPlayer;
            if (type == 3)
            {
                listAudioSource = otherAudio;
                // The default 1.0 means "use the category volume": soundval 0.5 plays at 0.5,
                // while soundval 1.0 plays at soundValOther.
                playSoundVal = soundval == 1.0f ? soundValOther :soundval;
            }
            audio = LoadSound(name);
            // LoadSound gives null when no AudioClip exists at Sound/name, and then nothing plays
            // and no source is taken.
            if (audio != null)
            {
                AudioSource source = null;
                foreach (AudioSource t in listAudioSource)
                {
                    if (!t.enabled)//获取一个可以播放的音效的audiosource
                    {
                        source = t;
                        break;
                    }
                }

                // No free source is in the pool, so a new clone is made and kept in the list for
                // later reuse.
                if (source == null)
                {
                    source = GameObject.Instantiate(sourceAudio);
                    source.transform.parent = transform;
                    listAudioSource.Add(source);
                }
                if (source != null)
                {
                    source.enabled = true;
                    source.clip = audio;
                    source.Play();
                    source.loop = false;
                    source.volume = playSoundVal;
                    // Disables the source 0.1 s after the clip's length, which marks it free for
                    // the next PlaySound of its category.
                    StartCoroutine(DisableSource(source, audio.length+0.1f));
                }
            }
        }
    }

    /// <summary>
    /// Pauses rather than stops and leaves sources enabled, so pooled effects remain busy until
    /// their timers run out.
    /// </summary>
    public void StopAllSound()
    {
        if (backSource != null)
        {
            backSource.Pause();
        }
        for (int i = 0; i < playerAudio.Count; i++)
        {
            playerAudio[i].Pause();
        }

        for (int i = 0; i < otherAudio.Count; i++)
        {
            otherAudio[i].Pause();
        }
    }

    public void StopBackSound()
    {
        if (backSource != null)
        {
            backSource.Pause();
        }
    }

    public void PlayBackSound()
    {
        if (backSource != null)
        {
            backSource.Play();
        }
    }
    IEnumerator DisableSource(AudioSource ad, float time)
    {
        yield return new WaitForSeconds(time);
        ad.enabled = false;
    }

    private float soundValBack = 1.0f;
    private float soundValPlayer = 1.0f;
    private float soundValOther = 1.0f;
    /// <summary>
    /// Loads from the Resources folder under "Sound/"; returns null when nothing, or an asset that
    /// is not a clip, is found there.
    /// </summary>
    public AudioClip LoadSound(string name)
    {
        return Resources.Load("Sound/" + name) as AudioClip;
    }

}
