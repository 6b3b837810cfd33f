/*
 * Plays named sounds through one AudioSource per Sound entry, all kept on a persistent manager.
 * Awake keeps the first manager as the static instance and gives every Sound its own source. Play
 * and Stop only flip a Sound's isPlaying flag. Update then calls each Sound's Tick every frame,
 * which either holds the configured volume or fades the source out at audioFallOffSpeed and stops
 * it at zero.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class Sound {

    public string name;

    public AudioClip clip;

    public AudioMixerGroup mixerBus;

    [Range(0.0f, 1.0f)]
    public float volume = 1.0f;
    
    [Range(0.1f, 2.0f)]
    public float pitch = 1.0f;


    [HideInInspector]
    public AudioSource source;

    public bool loop;
    public bool fadeOut;
    public float fadeSpeed;

    bool _isPlaying;
    /// <summary>
    /// Setting true starts the source only if it is not already sounding, so calling Play during a
    /// fade-out resumes the same playback at full volume. Setting false does nothing to the source
    /// and leaves the fade to Tick.
    /// </summary>
    public bool isPlaying
    {
        get
        {
            return _isPlaying;
        }
        set
        {
            if(_isPlaying != value)
            {
                _isPlaying = value;

                if(_isPlaying && source.isPlaying == false)
                {
                    source.Play();
                }
            }
        }
    }


    public void Tick(float deltaTime)
    {
        if (!isPlaying)
        {
            // The fade is linear: with audioFallOffSpeed 0.5, a source at volume 1 reaches zero
            // after 2 seconds.
            source.volume -= AudioManager.instance.audioFallOffSpeed * deltaTime;
            if(source.volume <= 0)
            {
                source.Stop();
            }
        }
        else
        {
            source.volume = volume;
            if(source.isPlaying == false)
            {
                // A non-looping clip that ended by itself clears the flag, so a later Play starts
                // it again.
                isPlaying = false;
            }
        }
    }
}

public class AudioManager : MonoBehaviour {

    public Sound[] sounds;

    public static AudioManager instance;

    public float audioFallOffSpeed;

    public bool resetValues;
    
    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            // Returning skips source creation on the duplicate being destroyed.
            return;
        }
        DontDestroyOnLoad(gameObject);

        foreach(Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
            s.source.outputAudioMixerGroup = s.mixerBus;
        }
    }

    void Start()
    {
        instance.Play("ambience");
    }

    private void Update()
    {
        if (resetValues == true)
        {
            ResetValues();
            resetValues = false;
        }
        for (int i = 0; i < sounds.Length; i++)
        {
            sounds[i].Tick(Time.deltaTime);
        }
    }

    public void Play(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!"); return;
        }

        s.isPlaying = true;
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!"); return;
        }
        
        s.isPlaying = false;
    }

    [ContextMenu("Player Call received")]
    public void PlayCall()
    {
        Play("light_turn_on");
    }
    
    /// <summary>
    /// Copies clip, volume, pitch and loop from each Sound onto its source again. The mixer bus is
    /// not reassigned here.
    /// </summary>
    void ResetValues()
    {
        foreach (Sound s in sounds)
        {
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    public void playRandomConvo()
    {
        // The integer overload excludes its upper bound, so this picks conversation_1 through
        // conversation_4.
        int conversationIndex = UnityEngine.Random.Range(1, 5);
        string convoToPlay = "conversation_" + conversationIndex;

        Play(convoToPlay);
    }
}
