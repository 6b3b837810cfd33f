// Stand-in for the Unity engine (see README.md): renderers, materials, animators and sound, with no
// renderer and no sound card. They keep what the scripts set, for the start's text view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Placeholder art: a material is its name.</summary>
    public class Material : Object
    {
        public Material(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;

        public int positionCount
        {
            get => positions.Length;
            set => Array.Resize(ref positions, value);
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class Animator : Component
    {
        /// <summary>The flags set so far, for the start's view.</summary>
        public readonly SortedDictionary<string, bool> flags = new SortedDictionary<string, bool>();

        public bool GetBool(string flagName) => flags.TryGetValue(flagName, out bool v) && v;
        public void SetBool(string flagName, bool value) => flags[flagName] = value;
    }

    /// <summary>Placeholder art: a clip is a length of silence.</summary>
    public class AudioClip : Object
    {
        internal float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Component
    {
        float _volume = 1;
        float playedFor;

        public AudioClip clip;
        public float pitch = 1;
        public bool loop;
        public Audio.AudioMixerGroup outputAudioMixerGroup;
        public bool isPlaying { get; private set; }

        public float volume
        {
            get => _volume;
            set => _volume = Math.Clamp(value, 0, 1);
        }

        /// <summary>From the start.</summary>
        public void Play()
        {
            playedFor = 0;
            isPlaying = clip != null;
        }

        public void Stop() => isPlaying = false;

        /// <summary>A non-looping clip ends once its length has played, in unscaled time.</summary>
        internal void Advance(float seconds)
        {
            playedFor += seconds;
            if (isPlaying && !loop && playedFor >= clip.length) isPlaying = false;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    /// <summary>Keeps its exposed values in dB.</summary>
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
