// Stand-in for the Unity engine (UnityEngine): Sprite, a named image (a blank placeholder when the art is missing).
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }

        public Rect rect => texture != null ? new Rect(0, 0, texture.width, texture.height) : new Rect(0, 0, 0, 0);
    }
}
