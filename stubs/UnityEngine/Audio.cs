// Stand-in for the Unity engine's audio: no sound device; AudioSource keeps its state and the
// engine reports each sound that starts (Engine.SoundPlayed).
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        bool playing;
        bool paused;

        public bool isPlaying { get { return playing && !paused; } }

        public void Play()
        {
            playing = true;
            paused = false;
            Engine.OnSound(this, clip, loop);
        }

        public void Stop() { playing = paused = false; }

        public void Pause() { paused = true; }

        public void UnPause() { paused = false; }

        public void PlayOneShot(AudioClip oneShot) { Engine.OnSound(this, oneShot, false); }
    }
}
