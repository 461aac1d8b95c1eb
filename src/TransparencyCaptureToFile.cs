/*
 * Pressing C starts a coroutine that waits for the end of the frame, then saves a transparent
 * capture of the assigned camera as capture.png.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class TransparencyCaptureToFile : MonoBehaviour
{
    [SerializeField]
    Camera m_camera;
    public IEnumerator capture()
    {
        yield return new WaitForEndOfFrame();
        zzTransparencyCapture.captureScreenshot("capture.png", m_camera);
    }

    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
        {
            StartCoroutine(capture());
        }
    }
}
