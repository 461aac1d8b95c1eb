// Stand-in for the Unity engine (UnityEngine): the Assertions and SocialPlatforms namespaces, which the game imports without using their members.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.LogError("Assertion failed: " + message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Debug.LogError("Assertion failed: " + message); }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform { }
}
