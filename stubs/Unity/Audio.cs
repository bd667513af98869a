// Stand-in for Unity's UnityEngine.AudioSource and AudioClip: nothing sounds; the source keeps its settings and the clip last played.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public AudioClip()
        {
        }
    }

    public class AudioSource : Behaviour
    {
        private float volumeValue = 1f;
        private bool playing;
        private string lastPlayed = "";

        public AudioClip clip;
        public bool loop;

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = System.Math.Clamp(value, 0f, 1f); }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Host: the name of the clip last played through Play or PlayOneShot, "" before any.</summary>
        public string LastPlayed
        {
            get { return lastPlayed; }
        }

        public void Play()
        {
            playing = clip != null;
            if (clip != null)
            {
                lastPlayed = clip.name;
            }
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                lastPlayed = clip.name;
            }
        }
    }
}
