using UnityEngine;

public class GameExtensions : MonoBehaviour
{
    /// <summary>
    /// Only acts on Android; the pattern and index are passed unchanged to the Java plugin.
    /// </summary>
    public static void SetVibratorAndroid(string objName, long[] ls, int index = -1)
    {

        if (Application.platform == RuntimePlatform.Android)
        {

            Debug.LogError("~~~~~~~~~~~~~SetVibratorAndroid 1111");

            AndroidJavaClass jc = new AndroidJavaClass("zalvivia.com.gameextensions.UnityGameExtensions");
            jc.CallStatic<AndroidJavaObject>("GetInstance", objName).Call("SetVibrator", ls, index);
        }

    }

}
