/*
 * Forwards a vibration pattern to a Java helper on Android by fetching its instance for the given
 * object name and calling SetVibrator; on every other platform the call does nothing.
 */
using UnityEngine;

public class GameExtensions : MonoBehaviour
{
    public static void SetVibratorAndroid(string objName, long[] pattern, int index = -1)
    {

        if (Application.platform == RuntimePlatform.Android)
        {

            Debug.LogError("~~~~~~~~~~~~~SetVibratorAndroid 1111");

            // Both Java references are released when this block ends.
            using AndroidJavaClass tJavaClass = new AndroidJavaClass("zalvivia.com.gameextensions.UnityGameExtensions");
            using AndroidJavaObject tInstance = tJavaClass.CallStatic<AndroidJavaObject>("GetInstance", objName);
            tInstance.Call("SetVibrator", pattern, index);
        }

    }

}
