/*
 * Audio player that persists across scenes, with a looping background source and an effect source,
 * both added in Start. Clips load from Resources under optional folder prefixes. On the first
 * Start of a run it also loads scene 1 and starts music1. The volume and mute members are driven
 * by NGUI controls.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Sound : MonoBehaviour
{

    public static Sound _instance = null;
    AudioSource bg;
    AudioSource effect;
    public string bgPath;
    public string effectPath;
    /// <summary>
    /// Static, so it stays set across scene loads and a later Sound instance skips the first-run
    /// scene load.
    /// </summary>
    static bool isStart = false;
    private void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);
    }

    // Use this for initialization
    void Start()
    {
        bg = gameObject.AddComponent<AudioSource>();
        effect = gameObject.AddComponent<AudioSource>();
        bg.playOnAwake = false;
        bg.loop = true;
        if (isStart == false)
        {
            // LoadScene replaces the current scene, and this object survives it through
            // DontDestroyOnLoad.
            SceneManager.LoadScene(1);
            PlayBG("music1");
            isStart = true;
        }

    }

    /// <summary>
    /// 背景音乐大小
    /// </summary>
    public float BGVolum
    {
        get { return bg.volume; }
        set { bg.volume = value; }
    }

    /// <summary>
    /// 音效大小
    /// </summary>
    public float EffectVolum
    {
        get { return effect.volume; }
        set { effect.volume = value; }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="name"></param>
    public void PlayBG(string name)
    {
        string currentName;
        if (bg.clip == null)
        {
            currentName = string.Empty;
        }
        else
        {
            currentName = bg.clip.name;
        }
        // The check compares against the loaded clip's name, so asking for the track already
        // playing does not restart it. Example: bgPath "Music" and name "bg" load "Music/bg",
        // whose clip name is "bg".
        if (currentName != name)
        {
            string path;
            if (string.IsNullOrEmpty(bgPath))
            {
                path = name;
            }
            else
            {
                path = bgPath + "/" + name;
            }
            AudioClip audio = Resources.Load<AudioClip>(path);
            bg.clip = audio;
            bg.Play();
        }
    }

    public void PlayEffect(string name)
    {
        string path;
        if (string.IsNullOrEmpty(effectPath))
        {
            path = name;
        }
        else
        {
            path = effectPath + "/" + name;
        }
        AudioClip clip = Resources.Load<AudioClip>(path);
        // PlayOneShot lets effects overlap without changing effect.clip.
        effect.PlayOneShot(clip);
    }

    public void BGMute()
    {
        // UIToggle.current is the toggle whose change triggered this call, so this method must be
        // called from a toggle's event.
        bg.mute = UIToggle.current.value;
    }

    public void EffectMute()
    {
        effect.mute = UIToggle.current.value;
    }
}
