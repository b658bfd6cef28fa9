/*
 * Keeps one persistent sound player. The first instance survives scene loads and adds one looping
 * BGM AudioSource and se_source_num SE sources to its object; later copies destroy themselves.
 * Play calls look clips up by name in the inspector lists. An SE request reuses a source already
 * holding that clip, or else takes the first idle one. Every frame Update reapplies the mute flags
 * or each list entry's volume to the source holding its clip, so volume changes take effect
 * without replaying.
 */
using UnityEngine;

public class SoundManager : Singleton<SoundManager>
{
    public bool bgm_mute;
    public bool se_mute;

    [SerializeField] private BGM[] bgm_list;
    [SerializeField] private SE[] se_list;

    private AudioSource bgm_source;
    private AudioSource[] se_source;

    /// <summary>
    /// Read only in Awake, so changing it later does not add or remove SE sources.
    /// </summary>
    public int se_source_num = 5;

    void Awake()
    {
        // A duplicate manager brought in by a new scene removes its whole GameObject before adding
        // any AudioSource.
        if (this != Instance)
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);
        bgm_source = gameObject.AddComponent<AudioSource>();
        bgm_source.loop = true;

        se_source = new AudioSource[se_source_num];
        for (int i = 0; i < se_source.Length; i++)
        {
            se_source[i] = gameObject.AddComponent<AudioSource>();
        }
    }

    void Update()
    {
        if(bgm_mute)
        {
            bgm_source.volume = 0.0f;
        }
        else
        {
            foreach (BGM bgm in bgm_list)
            {
                // The first BGM entry whose clip matches sets the volume; a clip not in the list
                // keeps its last volume.
                if(bgm_source.clip == bgm.Clip)
                {
                    bgm_source.volume = bgm.volume;
                    break;
                }
            }
        }

        if(se_mute)
        {
            foreach (AudioSource se in se_source)
            {
                se.volume = 0.0f;
            }
        }
        else
        {
            foreach (SE se in se_list)
            {
                foreach (AudioSource source in se_source)
                {
                    if (source.clip == se.Clip)
                    {
                        source.volume = se.volume;
                    }
                }
            }
        }
    }
    public void PlayBGM(string arg_name, bool arg_loop = true)
    {
        // Asking for the track that is already playing does nothing, so it is not restarted.
        if(bgm_source.clip != null && bgm_source.clip.name == arg_name && bgm_source.isPlaying)
        {
            return;
        }
        foreach (BGM bgm in bgm_list)
        {
            if (bgm.Clip.name == arg_name)
            {
                bgm_source.Stop();
                bgm_source.loop = arg_loop;
                bgm_source.clip = bgm.Clip;
                bgm_source.Play();
                return;
            }
        }

        Debug.LogWarning("BGMName \"" + arg_name + "\" Not Found");
        return;
    }

    public void PauseBGM()
    {
        bgm_source.Pause();
    }

    public void StopBGM()
    {
        bgm_source.Stop();
    }

    public void PlaySE(string arg_name)
    {
        foreach (AudioSource source in se_source)
        {
            // A source already holding this clip is restarted even while playing, which cuts off
            // its earlier play.
            if (source.clip != null && source.clip.name == arg_name)
            {
                source.Play();
                return;
            }
        }
        foreach (AudioSource source in se_source)
        {
            // Only idle sources take a new clip; if all are busy, or no entry matches, the warning
            // is logged and the sound is dropped.
            if(!source.isPlaying)
            {
                foreach (SE se in se_list)
                {
                    if (se.Clip.name == arg_name)
                    {
                        source.clip = se.Clip;
                        source.Play();
                        return;
                    }
                }
            }
        }
        Debug.LogWarning("SEName \"" + arg_name + "\" Not Found");
        return;
    }

    public bool IsPlaySE(string arg_name)
    {
        foreach (AudioSource source in se_source)
        {
            if (source.clip != null && source.clip.name == arg_name)
            {
                // Reports only the first source that holds the clip.
                return source.isPlaying;
            }
        }
        return false;
    }

    public void StopSE(string arg_name)
    {
        foreach (AudioSource source in se_source)
        {
            if (source.clip != null && source.clip.name == arg_name)
            {
                source.Stop();
            }
        }
    }

    public void StopAllSE()
    {
        foreach (AudioSource source in se_source)
        {
            source.Stop();
        }
    }
}
