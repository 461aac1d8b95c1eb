// Stand-in for the Unity engine (UnityEngine): RenderSettings (scene fog).
namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = new Color(0.5f, 0.5f, 0.5f, 1f);
    }
}
