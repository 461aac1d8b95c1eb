// Stand-in for the Unity engine (UnityEngine): Sprite, a named image (a blank placeholder when the art is missing).
namespace UnityEngine
{
    public class Sprite : Object { }
}
