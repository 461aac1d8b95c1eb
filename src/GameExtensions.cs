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

            // Both Java references are released when this block ends.
            using AndroidJavaClass jc = new AndroidJavaClass("zalvivia.com.gameextensions.UnityGameExtensions");
            using AndroidJavaObject tInstance = jc.CallStatic<AndroidJavaObject>("GetInstance", objName);
            tInstance.Call("SetVibrator", ls, index);
        }

    }

}
