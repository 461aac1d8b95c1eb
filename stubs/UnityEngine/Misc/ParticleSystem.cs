// Stand-in for the Unity engine (UnityEngine): ParticleSystem; nothing is drawn, Play and Stop are recorded.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { isPlaying = true; playCount++; }
        public void Stop() { Stop(true); }
        public void Stop(bool withChildren) { isPlaying = false; }
        public void Clear() { }
    }
}
