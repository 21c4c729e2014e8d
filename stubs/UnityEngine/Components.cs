// Stand-in for the Unity engine's audio, sprite, physics-trigger, particle and canvas components: they
// hold the values the scripts set and read; nothing is drawn and no sound is made.
namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f, dopplerLevel = 1f, minDistance = 1f, maxDistance = 500f;
        public bool loop, playOnAwake = true;
        public AudioRolloffMode rolloffMode;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// This only sets isPlaying, which stays true until Pause is called. In Unity the clip
        /// actually plays, and isPlaying turns false by itself when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }

        public void Pause() { isPlaying = false; }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class ParticleSystem : Component
    {
        public int particleCount;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
    }

    public class CanvasRenderer : Component
    {
        private float _alpha = 1f;

        public void SetAlpha(float alpha) { _alpha = alpha; }

        public float GetAlpha() { return _alpha; }
    }
}
