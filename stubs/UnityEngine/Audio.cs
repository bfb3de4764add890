// Stand-in for the Unity engine: AudioClip and AudioSource. No sound is made: a source's time runs
// with the frames (times its pitch) and it stops at the clip's end unless it loops. Not Unity's code;
// only the members this project calls.
namespace UnityEngine {
    public enum AudioRolloffMode { Logarithmic, Linear }

    public sealed class AudioClip : Object {
        public int samples { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
            AudioClip clip = new AudioClip();
            clip.name = name;
            clip.samples = lengthSamples;
            clip.frequency = frequency;
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour {
        private bool playing;
        private bool paused;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public AudioRolloffMode rolloffMode = AudioRolloffMode.Logarithmic;
        public float minDistance = 1f;
        public float maxDistance = 500f;
        public float dopplerLevel = 1f;
        public float spread;
        public float time;

        public bool isPlaying { get { return playing; } }

        /// <summary>Resumes a paused source; otherwise starts the clip from its beginning.</summary>
        public void Play() {
            if (clip == null) {
                Debug.LogWarning("AudioSource: no audio clip to play");
                return;
            }
            if (!paused) {
                time = 0f;
            }
            paused = false;
            playing = true;
        }
        public void Pause() {
            if (playing) {
                playing = false;
                paused = true;
            }
        }
        public void Stop() {
            playing = false;
            paused = false;
            time = 0f;
        }

        internal void Advance(float seconds) {
            if (!playing || clip == null) {
                return;
            }
            time += seconds * pitch;
            if (time >= clip.length) {
                if (loop && clip.length > 0f) {
                    time %= clip.length;
                }
                else {
                    playing = false;
                    time = 0f;
                }
            }
        }
    }
}
