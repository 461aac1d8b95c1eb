// Stand-in for the Unity engine (UnityEngine.Rendering): the namespace's shadow mode enum.
namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
}
