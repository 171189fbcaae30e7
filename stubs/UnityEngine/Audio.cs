// Stand-in for the Unity engine: AudioClip and AudioSource (timed, silent playback) and ParticleSystem.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        /// <summary>A clip lengthSamples / frequency seconds long.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    /// <summary>Plays its clip for the clip's length in unscaled time (forever when loop); pausing holds it.</summary>
    public class AudioSource : Behaviour
    {
        float vol = 1f, elapsed;
        bool playing, paused;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get { return vol; } set { vol = Mathf.Clamp01(value); } }
        public bool isPlaying => playing && !paused;

        /// <summary>Starts the clip from its beginning; nothing without a clip or on an inactive object.</summary>
        public void Play()
        {
            if (!clip) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true;
            paused = false;
            elapsed = 0f;
        }

        public void Stop() { playing = paused = false; elapsed = 0f; }
        public void Pause() { if (playing) paused = true; }
        public void UnPause() => paused = false;

        internal void Step()
        {
            if (!playing || paused) return;
            elapsed += Time.unscaledDeltaTime;
            if (!clip || (!loop && elapsed + Time.Tolerance >= clip.length)) Stop();
        }

        internal override void OnEngineDeactivate() => Stop();
    }

    /// <summary>Plays for duration / playbackSpeed seconds of scaled time.</summary>
    public class ParticleSystem : Component
    {
        float elapsed;
        bool playing;

        public float playbackSpeed { get; set; } = 1f;
        public float duration { get; set; } = 1f;
        public bool isPlaying => playing;

        public void Play() { playing = true; elapsed = 0f; }
        public void Stop() => playing = false;

        internal void Step()
        {
            if (!playing) return;
            elapsed += Time.deltaTime;
            if (elapsed + Time.Tolerance >= duration / Mathf.Max(playbackSpeed, 0.0001f)) playing = false;
        }

        internal override void OnEngineDeactivate() => playing = false;
    }
}
