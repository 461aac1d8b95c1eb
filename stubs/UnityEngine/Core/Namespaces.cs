// Stand-in for the Unity engine (UnityEngine): the Assertions and SocialPlatforms namespaces, which the game imports without using their members.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
