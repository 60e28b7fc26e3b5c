// Part of the Unity engine stand-in: sound, played by printing the clip's name; nothing is heard.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0 };
        }
    }

    public class AudioSource : Behaviour
    {
        double endTime;
        bool playing;
        public AudioClip clip;
        public float pitch = 1, volume = 1, time, spatialBlend, maxDistance = 500;
        public AudioMixerGroup outputAudioMixerGroup;
        public bool loop, playOnAwake = true, mute;
        public double ScheduledEndTime { get; private set; } = -1;
        public bool isPlaying { get { return playing && isActiveAndEnabled && (loop || AudioSettings.dspTime < endTime); } }

        public void Play()
        {
            if (!Audible()) return;
            double now = AudioSettings.dspTime;
            playing = true;
            endTime = now + (clip == null ? 0 : (clip.length - time) / (pitch == 0 ? 1 : System.Math.Abs(pitch)));
            if (ScheduledEndTime > now && ScheduledEndTime < endTime) endTime = ScheduledEndTime;
            if (clip != null) Host.Print("sound: " + clip.name);
        }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (clip != null && Audible()) Host.Print("sound: " + clip.name);
        }
        public void Stop() { playing = false; }
        public void SetScheduledEndTime(double time)
        {
            ScheduledEndTime = time;
            if (playing && time < endTime) endTime = time;
        }
        bool Audible()
        {
            if (isActiveAndEnabled) return true;
            Debug.LogWarning("Can not play a disabled audio source");
            return false;
        }
        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() { playing = false; }
    }

    public static class AudioSettings
    {
        /// <summary>
        /// Follows the host's real time, which grows a fixed 1/60 s per frame, instead of Unity's
        /// audio-system clock.
        /// </summary>
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { }

    public class AudioMixerSnapshot : Object
    {
        public static AudioMixerSnapshot Current { get; private set; }
        public void TransitionTo(float timeToReach)
        {
            // Switches at once and ignores timeToReach, whereas Unity blends over that many
            // seconds.
            Current = this;
            Host.Print("mixer: " + name);
        }
    }
}
