using UnityEngine;

/// <summary>
/// Creates prefabs from Resources under a parent.
/// </summary>
public static class GameLoadTool
{
    /// <summary>
    /// Non keeps the prefab's own local position, rotation and scale under the parent; Local resets
    /// them to zero, no rotation and scale one.
    /// </summary>
    public enum TransStayOption
    {
        Non,
        Local,
    }

    public static T Instantiate<T>(string path, Transform parent, TransStayOption option = TransStayOption.Non) where T : Component
    {
        T tPrefab = Resources.Load<T>(path);
        if (tPrefab == null)
        {
            Debug.LogError("GameLoadTool: no prefab " + typeof(T).Name + " at " + path);
            return null;
        }
        T tInst = Object.Instantiate(tPrefab, parent, false);
        SetTrans(tInst.transform, option);
        return tInst;
    }

    public static GameObject Instantiate(string path, Transform parent, TransStayOption option = TransStayOption.Non)
    {
        GameObject tPrefab = Resources.Load<GameObject>(path);
        if (tPrefab == null)
        {
            Debug.LogError("GameLoadTool: no prefab at " + path);
            return null;
        }
        GameObject tInst = Object.Instantiate(tPrefab, parent, false);
        SetTrans(tInst.transform, option);
        return tInst;
    }

    private static void SetTrans(Transform pTrans, TransStayOption pOption)
    {
        if (pOption == TransStayOption.Local)
        {
            pTrans.localPosition = Vector3.zero;
            pTrans.localRotation = Quaternion.identity;
            pTrans.localScale = Vector3.one;
        }
    }
}
