// Stand-in for the Unity engine (UnityEngine): ParticleSystem; nothing is drawn, Play is recorded.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public int playCount { get; private set; }

        public void Play() { Play(true); }
        public void Play(bool withChildren) { playCount++; }
    }
}
