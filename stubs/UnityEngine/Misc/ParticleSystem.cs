// Stand-in for the Unity engine (UnityEngine): ParticleSystem; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public void Play() { }
    }
}
