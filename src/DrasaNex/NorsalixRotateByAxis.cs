/*
 * Spins the object in local space using unscaled time, so it keeps turning when Time.timeScale is
 * 0. With the default up axis and speed 120, it makes one full turn every 3 seconds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DrasaNex
{
    /// <summary>
    /// 绕轴旋转
    /// </summary>
    public class NorsalixRotateByAxis : MonoBehaviour
    {
        public Vector3 rotateAxis = Vector3.up;
        public float rotateSpeed = 120;

        #region 启动
        void Start()
        {
        }
        #endregion

        #region 每帧检查
        void Update()
        {
            transform.Rotate(rotateAxis * Time.unscaledDeltaTime * rotateSpeed, Space.Self);
        }
        #endregion

    }
}
