using UnityEngine;

namespace Game
{
    public static class GameScreen
    {
        // Long side over short side for each ScreenRatio, in the enum's order.
        private static readonly float[] m_RatioValues = { 4f / 3f, 16f / 10f, 16f / 9f, 18f / 9f, 19.5f / 9f };

        /// <summary>
        /// The ScreenRatio nearest to the current screen's shape, e.g. 1080×1920 gives Ratio_16_9.
        /// </summary>
        public static ScreenRatio Ratio
        {
            get
            {
                float tShort = Mathf.Min(Screen.width, Screen.height);
                float tLong = Mathf.Max(Screen.width, Screen.height);
                float tAspect = tShort > 0 ? tLong / tShort : m_RatioValues[(int)ScreenRatio.Ratio_16_9];
                int tIndex = 0;
                for (int i = 1; i < m_RatioValues.Length; i++)
                {
                    if (Mathf.Abs(m_RatioValues[i] - tAspect) < Mathf.Abs(m_RatioValues[tIndex] - tAspect))
                    {
                        tIndex = i;
                    }
                }
                return (ScreenRatio)tIndex;
            }
        }
    }
}
