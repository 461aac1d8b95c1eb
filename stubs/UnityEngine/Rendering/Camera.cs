// Stand-in for the Unity engine (UnityEngine): Camera (main camera, screen/world mapping of one pixel per unit, Render into a screen buffer).
using System;

namespace UnityEngine
{
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        // The last rendered screen, Screen.width * Screen.height colours, rows from the bottom.
        public static Color[] ScreenBuffer;

        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;

        // The active camera tagged MainCamera, else the first active camera.
        public static Camera main
        {
            get
            {
                Camera tFirst = null;
                foreach (GameObject tGo in EngineLoop.AllGameObjects)
                {
                    if (tGo == null || !tGo.activeInHierarchy) continue;
                    Camera tCam = tGo.GetComponent<Camera>();
                    if (tCam == null || !tCam.enabled) continue;
                    if (tGo.CompareTag("MainCamera")) return tCam;
                    if (tFirst == null) tFirst = tCam;
                }
                return tFirst;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 tPos = transform.position;
            return new Vector3(tPos.x + position.x - Screen.width / 2f, tPos.y + position.y - Screen.height / 2f, tPos.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 tPos = transform.position;
            return new Vector3(position.x - tPos.x + Screen.width / 2f, position.y - tPos.y + Screen.height / 2f, position.z - tPos.z);
        }

        public void Render()
        {
            int tSize = Screen.width * Screen.height;
            if (ScreenBuffer == null || ScreenBuffer.Length != tSize) ScreenBuffer = new Color[tSize];
            Array.Fill(ScreenBuffer, backgroundColor);
        }
    }
}
